/*
 * Holds the FAQ entries parsed from server XML and hands them out by position, from 0 to
 * GetCount() - 1.
 */
using System.Collections.Generic;
using System.Xml;

public class FaQInfoList
{
	private List<FaQInfo> m_list = new List<FaQInfo>();

	public int GetCount()
	{
		return m_list.Count;
	}

	public FaQInfo GetAt(int seq)
	{
		return m_list[seq];
	}

	/// <summary>
	/// Replaces the list with the FAQ_INFO rows.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		m_list.Clear();
		foreach (XmlNode node in nodes)
		{
			if (node.Name == "FAQ_INFO")
			{
				FaQInfo info = new FaQInfo();
				// Each FAQ_INFO row's children fill one FaQInfo.
				info.Set(node.ChildNodes);
				m_list.Add(info);
			}
		}
	}
}
