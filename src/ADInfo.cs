/*
 * Builds one advertisement banner record from the children of a banner XML element and decides
 * whether its image file on disk must be downloaded again.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class ADInfo
{
	public const int MAX_AD_BANNER_COUNT = 1;
	
	public int m_index = 0;		// 이미지 일련번호
	public int m_crc = 0;		// 이미지 CRC 값
	public string m_imageServerPath = null; // 이미지 다운로드 URL
	public string m_imageFileName = null;
	public string m_linkURL = null; // 하이퍼랭크
	
	CRCTool m_objCrc = null;
	
	public ADInfo(XmlNodeList nodes)
    {
		foreach(XmlNode node in nodes){

			switch(node.Name){
			case "image_seq_no":
				m_index = Tools.GetIntVal(node, 0);
				break;
			case "image_url":
				string url = Tools.GetStringVal(node);
				int sep = url.LastIndexOf("/");	// 0 부터
				m_imageServerPath = url.Substring(0, sep);
				m_imageFileName = url.Substring(sep, url.Length - sep);
				break;
			case "link_url":
				m_linkURL = Tools.GetStringVal(node);
				break;
			case "crc_value":        
				m_crc = Tools.GetIntVal(node, 0);
				break;       
			}
		}
	}
	
	public bool CheckNeedPatch(string strFile)
	{
            
		m_objCrc = CRCTool.instance;
        
		if(!File.Exists(strFile))
		{
			return true;
		}
        
		int crcFile = m_objCrc.GetCrcValue(strFile);
        
		if( m_crc != crcFile)
			return true;
        
		return false;
	}	
}
