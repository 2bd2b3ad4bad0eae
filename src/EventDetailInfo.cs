/*
 * Reads event totals from XML; only the tags present overwrite fields, the rest keep earlier
 * values, and unknown tags are ignored.
 */
using UnityEngine;
using System.Xml;

public class EventDetailInfo {
	public int	m_totalCount;
	public int	m_subscriptCount;
	public int	m_remainCount;
	
		public EventDetailInfo(){}

	public void Set( XmlNodeList nodes )
	{
		foreach(XmlNode node in nodes){
			switch(node.Name){
			case "header_count":
				m_totalCount = Tools.GetIntVal(node, 0);
				break;
			case "total_subscript_count":
				m_subscriptCount = Tools.GetIntVal(node, 0);
				break;	
			case "remain_count":
				m_remainCount = Tools.GetIntVal(node, 0);
				break;
			}
		}
	}
}
