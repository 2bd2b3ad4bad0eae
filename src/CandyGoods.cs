/*
 * Parses one candy exchange goods entry from XML child nodes; fields whose tags are absent stay
 * null or zero, and several values are also written to the Unity log as they are read.
 */
using UnityEngine;
using System.Xml;

public class CandyGoods
{
   	public string m_index;          
	public int m_price;             
	public string m_imgURL;        
	public int m_imgCrc;
	public string m_desc;
	public int m_sortSeq;
    public string m_successMsg;
    public int m_seq;
    public int m_rmb;
	public string m_alipayid;
    public string m_date;
    public int m_state;
    
	/// <summary>
	/// Unknown tag names fall through the switch with no effect, and a repeated tag overwrites the
	/// earlier value.
	/// </summary>
	public CandyGoods(XmlNodeList nodes)
	{
        
		foreach(XmlNode node in nodes){
			switch(node.Name) {
			case "gifticon_no":
				// Kept as a string, unlike the numeric sequence fields.
				m_index = Tools.GetStringVal(node);
				break;
			case "gifticon_seq_no":
				// The sort key read by CandyGoodsListSort.
				m_sortSeq = Tools.GetIntVal(node, 0);
				break;      
			case "gifticon_price":
				m_price = Tools.GetIntVal(node, 0);
				break;           
			case "gifticon_memo":
				m_desc = Tools.GetStringVal(node);
				break; 
			case "image_url":
				m_imgURL = Tools.GetStringVal(node);
				break;    
			case "crc_value":        
				m_imgCrc = Tools.GetIntVal(node, 0);
				break;  
            case "result_message":
				m_successMsg = Tools.GetStringVal(node);
                Debug.Log(m_successMsg);
				break;    
             case "seq_no":        
				m_seq = Tools.GetIntVal(node, 0);
                Debug.Log(m_seq);
				break;       
             case "exchange_rmb":        
				m_rmb = Tools.GetIntVal(node, 0);
                Debug.Log(m_rmb);
				break;       
             case "alipay_id":
                 // Every '%' in the incoming id is turned into '@' before it is stored.
                 m_alipayid = Tools.GetStringVal(node).Replace("%", "@");
                Debug.Log(m_alipayid);
				break;      
             case "update_time":
				m_date = Tools.GetStringVal(node);
                Debug.Log(m_date);
				break;      
             case "state":        
				m_state = Tools.GetIntVal(node, 0);
                Debug.Log(m_state);
				break;       
			}
		}
	}

}
