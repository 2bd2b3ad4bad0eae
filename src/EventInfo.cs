using System.IO;
using System.Xml;

/// <summary>
/// An event of the More page: its banner in the list, and once asked for, its detail page.
/// </summary>
public class EventInfo
{
	public int m_key;
	public int m_eventType;
	public string m_eventDetailType = string.Empty;	// e.g. "SMS_INVITE"
	// image URL = path + file name; the file name keeps its leading '/'
	public string m_listImageURL = string.Empty;
	public string m_listImageFileName = string.Empty;
	public string m_detailImageURL = string.Empty;
	public string m_detailImageFileName = string.Empty;
	public EventDetailInfo m_detailHeader = new EventDetailInfo();
	public EventSubscriptInfoList m_subscriptionList = new EventSubscriptInfoList();

	private int m_listCrc;
	private int m_detailCrc;

	/// <summary>
	/// True when the cached list image is missing or differs from the server's.
	/// </summary>
	public bool CheckNeedPatchList(string strFile)
	{
		return !File.Exists(strFile) || CRCTool.instance.GetCrcValue(strFile) != m_listCrc;
	}

	public bool CheckNeedPatchDetail(string strFile)
	{
		return !File.Exists(strFile) || CRCTool.instance.GetCrcValue(strFile) != m_detailCrc;
	}

	/// <summary>
	/// Reads a list row or a detail reply.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
			case "event_no":
				m_key = Tools.GetIntVal(node, 0);
				break;
			case "event_type":
				m_eventType = Tools.GetIntVal(node, 0);
				break;
			case "event_detail_type":
				m_eventDetailType = Tools.GetStringVal(node);
				break;
			case "list_image_url":
				SplitURL(Tools.GetStringVal(node), out m_listImageURL, out m_listImageFileName);
				break;
			case "list_crc_value":
				m_listCrc = Tools.GetIntVal(node, 0);
				break;
			case "detail_image_url":
				SplitURL(Tools.GetStringVal(node), out m_detailImageURL, out m_detailImageFileName);
				break;
			case "detail_crc_value":
				m_detailCrc = Tools.GetIntVal(node, 0);
				break;
			case "event_subscript_info":
				m_subscriptionList.Set(node.ChildNodes);
				break;
			}
		}
		m_detailHeader.Set(nodes);
	}

	private static void SplitURL(string url, out string path, out string fileName)
	{
		int sep = url.LastIndexOf("/");
		path = url.Substring(0, sep);
		fileName = url.Substring(sep);
	}
}
