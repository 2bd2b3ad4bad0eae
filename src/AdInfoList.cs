/*
 * Holds the advertisement banners parsed from XML, rebuilding the whole list on each Set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class AdInfoList {
	
	public List<ADInfo> m_list = new List<ADInfo>();
	
	public AdInfoList(){}
	
	public ADInfo GetAt( int seq )
	{
		// Out-of-range indexes give null instead of throwing.
		if(seq < 0 || seq >= m_list.Count) return null;
		return m_list[seq];
	}
	
	public int GetCount()
	{
		return m_list.Count;
	}

	public void Set( XmlNodeList nodes )
	{
		m_list.Clear();

		foreach(XmlNode node in nodes){
			switch(node.Name){
			// Children with other names are skipped.
			case "ADVERTISEMENT_BANNER_INFO":
				ADInfo obj = new ADInfo(node.ChildNodes);
				m_list.Add(obj);
				break;
			}
		}
	}
}
