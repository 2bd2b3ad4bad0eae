/*
 * Holds one event subscription record parsed from XML; the node-list constructor just runs Set, so
 * both constructors can produce the same state.
 */
using UnityEngine;
using System.Xml;
public class EventSubscriptInfo {
	public int	m_key;
	public int	m_needCount;
	public int	m_subscriptCount;			
	
	public EventSubscriptInfo(){}
	public EventSubscriptInfo(XmlNodeList nodes){Set(nodes);}

	public void Set( XmlNodeList nodes )
	{
		foreach(XmlNode node in nodes){
			switch(node.Name){
			case "event_seq_no":
				m_key = Tools.GetIntVal(node, 0);
				break;
			case "subscript_need_count":
				m_needCount = Tools.GetIntVal(node, 0);
				break;
			case "subscript_count":
				m_subscriptCount = Tools.GetIntVal(node, 0);
				break;
			}
		}
	}
}
