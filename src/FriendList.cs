using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A list of members: friends, invites sent or received, blocked members, raters.
/// </summary>
public class FriendList
{
	public List<UserInfo> m_list = new List<UserInfo>();

	public int GetCount()
	{
		return m_list.Count;
	}

	public UserInfo GetAt(int seq)
	{
		return m_list[seq];
	}

	/// <summary>
	/// Replaces the list with the USER_INFO rows.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		m_list.Clear();
		foreach (XmlNode node in nodes)
		{
			if (node.Name == "USER_INFO")
			{
				UserInfo user = new UserInfo();
				user.Set(node.ChildNodes);
				m_list.Add(user);
			}
		}
	}

	public void SortByNameAsc()
	{
		m_list.Sort((a, b) => string.CompareOrdinal(a.m_name, b.m_name));
	}

	public void SortByDateDesc()
	{
		m_list.Sort((a, b) => b.m_date.CompareTo(a.m_date));
	}
}
