using System.Collections.Generic;

/// <summary>
/// The rows of a member list, kept so that a mode change reaches every row.
/// </summary>
public class UIFriendListCellList
{
	List<UIFriendListCell> m_list = new List<UIFriendListCell>();

	public void Add(UIFriendListCell cell)
	{
		m_list.Add(cell);
	}

	public void Clear()
	{
		m_list.Clear();
	}

	public int GetCount()
	{
		return m_list.Count;
	}

	public UIFriendListCell GetAt(int seq)
	{
		return m_list[seq];
	}
}
