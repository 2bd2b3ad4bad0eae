using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The item table: everything the shops sell (GlobalMgr.m_itemShopInfo).
/// </summary>
public class ItemShopInfo
{
	private const int CANDY_ITEM_GROUP = 8;		// item_08: candy

	public List<ItemInfo> m_list = new List<ItemInfo>();
	public ItemInfo CANDY_ITEM_INFO;

	/// <summary>
	/// Replaces the table with the ITEM_INFO rows.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		m_list.Clear();
		foreach (XmlNode node in nodes)
		{
			if (node.Name == "ITEM_INFO")
			{
				ItemInfo item = new ItemInfo(node.ChildNodes);
				m_list.Add(item);
				if (item.m_gameItemGroup == CANDY_ITEM_GROUP)
				{
					CANDY_ITEM_INFO = item;
				}
			}
		}
	}

	/// <summary>
	/// The seq-th item of a shop tab in table order, or null.
	/// </summary>
	public ItemInfo GetItem(int shopType, int seq)
	{
		foreach (ItemInfo item in m_list)
		{
			if (item.m_shopType == shopType && seq-- == 0)
			{
				return item;
			}
		}
		return null;
	}
}
