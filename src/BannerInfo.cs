/*
 * Describes one banner image: Set fills it from XML, and CheckNeedPatch compares the stored server
 * CRC with the local file to decide on a download.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class BannerInfo
{
	public const int	BANNER_LINK_URL		= 0;
	public const int	BANNER_LINK_LOGIC		= 1;

	public long		m_key;	// 이미지 일련번호
	public string		m_strPath = string.Empty;
	public string		m_strFileName =  string.Empty;
	/// <summary>
	/// Private, so only Set writes it and only CheckNeedPatch reads it.
	/// </summary>
	private int			m_crc = 0;		// 이미지 CRC 값
	public string		m_linkURL = string.Empty; // 하이퍼랭크
	public int			m_linkType;
	public int 			m_noShowTerm = 0;
	
	CRCTool m_objCrc = null;
	
	public BannerInfo(){}

	public bool CheckNeedPatch(string strFile)
	{

		
		m_objCrc = CRCTool.instance;

		// A missing file needs a patch before any CRC is computed.
		if(!File.Exists(strFile))
		{
			return true;
		}

		int crcFile = m_objCrc.GetCrcValue(strFile);

		if( m_crc != crcFile)
			return true;

		return false;
	}
	
	
	public void Set( XmlNodeList nodes )
	{
		// Tags absent from the XML leave the field's earlier value, since nothing is reset first.
		foreach(XmlNode node in nodes){
			switch(node.Name) {
			case "image_no":	// 반드시 값이 있는 케이스
				m_key = Tools.GetInt64Val(node);
				break;
			case "image_url":
				string url = Tools.GetStringVal(node); //url
				int sep = url.LastIndexOf("/");	// 0 부터
				m_strPath = url.Substring(0, sep);
				// The file name keeps the leading slash, as in ADInfo.
				m_strFileName = url.Substring(sep, url.Length - sep);
				break;
			case "crc_value":        
				m_crc = Tools.GetIntVal(node, 0);
				break;    
			case "banner_type":        
				m_linkType = Tools.GetIntVal(node, 0);
				break;   
			case "link_url":
				m_linkURL = Tools.GetStringVal(node);
				break;
			case "banner_no_show_term":
				m_noShowTerm = Tools.GetIntVal(node, 0);
				break;
			}
		}
	}
}
