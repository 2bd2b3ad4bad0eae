using UnityEngine;

/// <summary>
/// One tab of PopupShop. Its tab number is its index in PopupShop.m_shop and also the item
/// category it lists (ItemInfo.m_shopType). A subclass names its cell prefab and sets each cell.
/// </summary>
public class UIShop : MonoBehaviour
{
	public UIScrollList m_list;

	protected PopupShop m_parent;
	protected int m_category;
	protected string m_prefCell;
	protected GlobalMgr m_global;
	protected ClientMgr m_client;

	bool m_bMadeList;

	public void SetParent(PopupShop parent)
	{
		m_parent = parent;
		m_category = System.Array.IndexOf(parent.m_shop, this);

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
	}

	/// <summary>
	/// The list is made the first time the tab shows.
	/// </summary>
	public virtual void Show(bool bShow)
	{
		gameObject.SetActive(bShow);

		if (bShow && !m_bMadeList)
		{
			m_bMadeList = true;
			MakeList();
		}
	}

	void MakeList()
	{
		GameObject pref = Resources.Load(m_prefCell) as GameObject;

		m_list.ClearList(true);
		ItemInfo item;
		for (int seq = 0; (item = m_global.m_itemShopInfo.GetItem(m_category, seq)) != null; seq++)
		{
			SetCell(m_list.CreateItem(pref), item, seq);
		}
	}

	protected virtual void SetCell(UIListItem cell, ItemInfo item, int seq)
	{
	}

	/// <summary>
	/// The end of a purchase with gems or coins.
	/// </summary>
	public void OnBuyResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, (int)UIShopCash.SHOP_MSG.SM_SUCCESS, null, transform, -10f);
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -10f);
		}
	}
}
