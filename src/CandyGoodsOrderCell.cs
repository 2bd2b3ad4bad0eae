using UnityEngine;

/// <summary>
/// One candy exchange order: amount, Alipay account, date and state. An order still waiting can
/// be cancelled, which gives its candy back.
/// </summary>
public class CandyGoodsOrderCell : MonoBehaviour
{
	// Order states as UIOrderStatus shows them: 0 waiting, 1 paid out, 2 cancelled.
	public const int STATE_WAIT = 0;
	public const int STATE_CANCEL = 2;

	public SpriteText m_txtRmb;
	public SpriteText m_txtAccount;
	public SpriteText m_txtDate;
	public UIOrderStatus m_status;
	public UIButton m_btnCancel;

	CandyGoods m_goods;
	PopupCandyShopOrder m_parent;

	public void Set(CandyGoods goods, PopupCandyShopOrder parent)
	{
		m_goods = goods;
		m_parent = parent;

		m_txtRmb.Text = goods.m_rmb.ToString();
		m_txtAccount.Text = goods.m_alipayid;
		m_txtDate.Text = goods.m_date;

		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnCancel.methodToInvoke = "OnCancel";

		UpdateState();
	}

	void UpdateState()
	{
		m_status.SetStatus(m_goods.m_state);
		m_btnCancel.Hide(m_goods.m_state != STATE_WAIT);
	}

	public void OnCancel()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(m_parent.transform, UIPopup._POPUP_UP_POS);

		GlobalMgr.instance.GetClientMgr().DoCancelCandyExchange(m_goods, OnCancelResult);
	}

	public void OnCancelResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			m_goods.m_state = STATE_CANCEL;
			UpdateState();
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, m_parent.transform, UIPopup._POPUP_UP_POS);
		}
	}
}
