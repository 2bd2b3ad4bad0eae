/*
 * Keeps the ordered banner list; Set discards the old entries and adds one BannerInfo per
 * BANNER_IMAGE_INFO child, ignoring other node names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
public class BannerInfoList {
	
	private List<BannerInfo> m_list = new List<BannerInfo>();
	
	public BannerInfoList(){}

	public void Clear() {
		m_list.Clear();	
	}
	
	public void Add(BannerInfo obj)
	{
		m_list.Add(obj);		
	}

	public void Set( XmlNodeList nodes )
	{
		m_list.Clear();

		foreach(XmlNode node in nodes){
			switch(node.Name){
			case "BANNER_IMAGE_INFO":
				BannerInfo obj = new BannerInfo();
				obj.Set(node.ChildNodes);
				Add(obj);
				break;
			}
		}
	}

	public BannerInfo GetAt( int seq )
	{
		// Out-of-range indexes return null, so callers can loop up to GetCount without extra
		// checks.
		if(seq < 0 || seq >= m_list.Count) return null;
		return m_list[seq];
	}
	
	public int GetCount()
	{
		return m_list.Count;
	}
}
