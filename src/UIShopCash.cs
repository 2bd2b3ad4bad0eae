using UnityEngine;

/// <summary>
/// The gem tab: gems bought for cash through the store, one ShopCellCash a row.
/// </summary>
public class UIShopCash : UIShop
{
	/// <summary>
	/// Messages shown as a frame of the small popup's text image.
	/// </summary>
	public enum SHOP_MSG
	{
		SM_SUCCESS = UICommonPopupSmall.POPUP_TEXT_QUIT_BUY_COMPLETE,
	};

	void Awake()
	{
		m_prefCell = "Common/pref/Shop/prefShopCellCash";
	}

	protected override void SetCell(UIListItem cell, ItemInfo item, int seq)
	{
		cell.GetComponent<ShopCellCash>().Set(item, this, seq);
	}
}
