using UnityEngine;

/// <summary>
/// The coin tab and the heart tab: coins or hearts bought with gems, one ShopCellCoin a row.
/// </summary>
public class UIShopCoin : UIShop
{
	void Awake()
	{
		m_prefCell = "Common/pref/Shop/prefShopCellCoin";
	}

	protected override void SetCell(UIListItem cell, ItemInfo item, int seq)
	{
		cell.GetComponent<ShopCellCoin>().Set(item, this, seq);
	}

	public virtual void OnBuy(ItemInfo item)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -10f);

		if (item.m_shopType == GlobalDefine.SHOP_CATEGORY_EXPENDABLE)
		{
			m_client.DoBuyHeart(item, OnBuyResult);
		}
		else
		{
			m_client.DoBuyCoin(item, OnBuyResult);
		}
	}
}
