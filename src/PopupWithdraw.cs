/*
 * Confirmation popup for withdrawing the account, opened by the account page through ShowPopup. OK
 * sends the request through ClientMgr behind a loading popup. On success a message appears, and
 * its OK logs out and returns to Intro; on failure the server's error is shown. Each way of
 * closing pops the popup stack, plays the disappear animation, lets the account page show its
 * input again and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupWithdraw : UIPopup
{
	UIButton m_btnCancel;
	UIButton m_btnOK;

	GlobalMgr m_global;
	ClientMgr m_client;

	UIAccountMgr m_accountMgr;

	public void ShowPopup(UIAccountMgr accountMgr, Transform transParent, float zDelta)
	{
		m_accountMgr = accountMgr;

		gameObject.name = "PopupWithdraw";
		transform.position = new Vector3(0, 0, transParent.position.z + zDelta);
		transform.localScale = new Vector3(1, 0, 1);

		// Init must run before AddPopup below, because Init is what assigns m_global.
		Init();

		m_global.AddPopup(this);
		GetComponent<Animation>().Play("Appear4Way");

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_WITHDRAW);
	}

	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_btnCancel = transform.FindChild("btnCancel").GetComponent<UIButton>();
		m_btnOK = transform.FindChild("btnOK").GetComponent<UIButton>();

		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnOK.scriptWithMethodToInvoke = this;

		m_btnCancel.methodToInvoke = "OnCancel";
		m_btnOK.methodToInvoke = "OnOk";
	}

	public void OnOk()
	{
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_client.DoWithdraw(OnWithdrawResult);
	}

	public void OnWithdrawResult(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			Tools.ClosePopupLoading();
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(2010000), OnWithDrawOK, transform, _POPUP_UP_POS);
		}
		else
		{
			Tools.ClosePopupLoading();
			// No callback is given on failure, so this popup stays open for another try or for
			// Cancel.
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), null, transform, _POPUP_UP_POS);
		}
	}

	/// <summary>
	/// After a withdrawal, logs out and starts loading Intro 0.5 s later, then closes this popup.
	/// The account page runs the scene change, since this popup is destroyed at the same time.
	/// </summary>
	public void OnWithDrawOK(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		Tools.Logout();
		m_accountMgr.StartCoroutine(goIntro());
		Close();
	}

	public void OnCancel()
	{
		Close();
	}

	void Close()
	{
		m_global.PopPopup();
		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		GetComponent<Animation>().Play("Disappear4Way");
		// The 0.5 s lets Disappear4Way play before the object is destroyed. The account page's
		// input is turned back on only after that wait, just before this popup goes.
		yield return new WaitForSeconds(0.5f);

		m_accountMgr.m_bShowInput = true;

		DestroyImmediate(gameObject);
	}

	IEnumerator goIntro()
	{
		yield return new WaitForSeconds(0.5f);

		m_global.ClearSceneHistory();
		m_global.GoScene("Intro");
	}

	public override void OnEscape ()
	{
		Close();
	}
}
