/*
 * Buy-button panel inside a game mode screen. Init attaches it to the parent and wires the button,
 * and OnBuy sends the selected item to the server. On success the result plays the add animation
 * and updates the count. On failure it shows an error popup, and the error code is kept in
 * m_strError so the reply can open the matching shop tab.
 */
using UnityEngine;

public class UIGameItemShop : MonoBehaviour
{
	public UIItemSelector m_uiItemSelector;
	public UIButton m_btnBuy;

	private GlobalMgr m_global;
	private ClientMgr m_client;

	private string m_strError;

	private UIGameMode m_parent;

	public void Init(UIGameMode parent)
	{
		m_btnBuy.scriptWithMethodToInvoke = this;
		m_btnBuy.methodToInvoke = "OnBuy";

		m_parent = parent;
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		transform.parent = m_parent.transform;
		// Sits 0.1 units in front of the parent in local z, at unit scale.
		transform.localPosition = new Vector3(0f, 0f, -0.1f);
		transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public void OnBuy()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		ItemInfo item = m_uiItemSelector.GetSelectedItem();

		m_client.DoBuyGameItem(item, OnBuyItemResult);
	}

	public void OnBuyItemResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			m_uiItemSelector.ShowAddAni();
			m_uiItemSelector.UpdateItemCount();

			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
		}
		else
		{
			m_strError = strError;

			string strMsg = Tools.GetErrorMsg(strError);

			// Only code -2011501 gets a Yes/No popup. Every other code gets an OK popup.
			UICommonPopupSmall.POPUP_TYPE popupType = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;

			switch (strError)
			{
			case "-2011501": // 구입 자격 없음.
				popupType = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;
				break;
			default:
				popupType = UICommonPopupSmall.POPUP_TYPE.PT_OK;
				break;
			}

			Tools.ShowCommonPopupSmall(popupType,
			                           strMsg,
			                           OnErrorReply,
			                           transform,
			                           -10f);
		}
	}

	/// <summary>
	/// On Yes, the shop tab is chosen from the saved error code and opened at z -111. No, or an
	/// unlisted code, does nothing.
	/// </summary>
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch (answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			switch (m_strError)
			{
			case "-2010901": // 캔디 부족.
				Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_EXPENDABLE, transform, -111f, null);
				break;
			case "-2011501": // 구입 자격 없음.
				Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_SILVER, transform, -111f, null);
				break;
			}
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}
}
