/*
 * Holds the events parsed from server XML, handing them out by position or by m_key.
 */
using System.Collections.Generic;
using System.Xml;

public class EventInfoList
{
	private List<EventInfo> m_list = new List<EventInfo>();

	public void Clear()
	{
		m_list.Clear();
	}

	public int GetCount()
	{
		return m_list.Count;
	}

	public EventInfo GetAt(int seq)
	{
		// An index outside 0 to GetCount() - 1 throws ArgumentOutOfRangeException.
		return m_list[seq];
	}

	public EventInfo Find(int key)
	{
		// Returns the first event with the key, or null when none has it.
		return m_list.Find(info => info.m_key == key);
	}

	/// <summary>
	/// Replaces the list with the EVENT_INFO rows.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		m_list.Clear();
		foreach (XmlNode node in nodes)
		{
			if (node.Name == "EVENT_INFO")
			{
				EventInfo info = new EventInfo();
				info.Set(node.ChildNodes);
				m_list.Add(info);
			}
		}
	}
}
