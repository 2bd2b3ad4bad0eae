using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The subscription steps of an event's detail page.
/// </summary>
public class EventSubscriptInfoList
{
	private List<EventSubscriptInfo> m_list = new List<EventSubscriptInfo>();

	public int GetCount()
	{
		return m_list.Count;
	}

	public EventSubscriptInfo GetAt(int seq)
	{
		return m_list[seq];
	}

	/// <summary>
	/// Replaces the list with the EVENT_SUBSCRIPT_INFO rows.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		m_list.Clear();
		foreach (XmlNode node in nodes)
		{
			if (node.Name == "EVENT_SUBSCRIPT_INFO")
			{
				m_list.Add(new EventSubscriptInfo(node.ChildNodes));
			}
		}
	}
}
