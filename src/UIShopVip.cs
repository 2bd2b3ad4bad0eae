using UnityEngine;

/// <summary>
/// The VIP tab: VIP packs, one ShopCellCoin a row. A pack sold for cash is paid in the store
/// first and granted (DoBuyVipPack) only on a paid answer, and one with no store product is not
/// sold; one sold for gems goes straight there.
/// </summary>
public class UIShopVip : UIShopCoin
{
	// Store products of the packs, from item index VIP_FIRST_INDEX on.
	const int VIP_FIRST_INDEX = 20301;
	static readonly string[] VIP_PRODUCT = { "VIP_1_1", "VIP_2_1", "VIP_3", "VIP_4", "VIP_5" };

	ItemInfo m_item;

	public override void OnBuy(ItemInfo item)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_item = item;
		int product = item.m_index - VIP_FIRST_INDEX;

		if (item.m_payType == ItemInfo.PAY_KIND_CASH)
		{
			if (product >= 0 && product < VIP_PRODUCT.Length)
				IosManager.Instance.sendToIOS(new IosManager.OnReply(OnStoreReply), VIP_PRODUCT[product]);
		}
		else
		{
			OnStoreReply(true, string.Empty);
		}
	}

	public void OnStoreReply(bool bSuccess, string msg)
	{
		if (bSuccess)
		{
			Tools.ShowPopupLoading(transform, -10f);
			m_client.DoBuyVipPack(m_item, OnBuyResult);
		}
	}
}
