using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game item tab: bombs, time and shuffles, one ShopCellGame a row; a bought item plays the
/// add animation on its row.
/// </summary>
public class UIShopGame : UIShop
{
	List<ShopCellGame> m_cells = new List<ShopCellGame>();
	int m_buySeq;

	void Awake()
	{
		m_prefCell = "Common/pref/Shop/prefShopCellGame";
	}

	protected override void SetCell(UIListItem cell, ItemInfo item, int seq)
	{
		ShopCellGame shopCell = cell.GetComponent<ShopCellGame>();
		shopCell.Set(item, this, seq);
		m_cells.Add(shopCell);
	}

	public void OnBuy(ItemInfo item, int seq)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -10f);

		m_buySeq = seq;
		m_client.DoBuyGameItem(item, OnBuyItemResult);
	}

	public void OnBuyItemResult(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			m_cells[m_buySeq].ShowAddAni();
		}

		OnBuyResult(bSuccess, strError);
	}
}
