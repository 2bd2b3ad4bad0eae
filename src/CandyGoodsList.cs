/*
 * Collects candy goods from GIFTICON_INFO nodes; Set appends without clearing, so call Clear
 * before reloading or the entries repeat.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class CandyGoodsList {
		
	public List<CandyGoods> m_list = new List<CandyGoods>();
	CandyGoodsListSort m_sort = new CandyGoodsListSort();
	
	public CandyGoodsList(){}

	public int Count
	{
		get	{ return m_list.Count; }
	}

	public void Clear() {
		m_list.Clear();	
	}
	
	public CandyGoods GetAt( int seq )
	{
		// No bounds check; an invalid index throws ArgumentOutOfRangeException from the list.
		return m_list[seq];
	}
	
	public void Set( XmlNodeList nodes )
	{
		foreach(XmlNode node in nodes){
			switch(node.Name){
			case "GIFTICON_INFO":
				// 사탕 정보
				CandyGoods obj = new CandyGoods(node.ChildNodes);
				m_list.Add(obj);
				
				break;
			}
		}
	}
}
