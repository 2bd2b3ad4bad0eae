/*
 * Asks the player to review the game in the store and grants a reward when they come back. Set
 * first checks whether the player hid the prompt within the last 24 hours and destroys the popup
 * if so. Pressing OK opens the store and only sets a flag. The reward request is sent when the app
 * resumes from the pause that follows, and its result closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupReview : MonoBehaviour
{
	public GameObject m_goBG;
	public UIButton m_btnOK;
	public UIButton m_btnClose;
	public UIButton m_btnHide24;

	public const int DONT_SHOW_GAP = 24;

	LobbyMgr.delPopupClose m_del;
	bool m_bClicked = false;

	GlobalMgr m_global;
	ClientMgr m_client;
	LobbyMgr m_lobby;

	/// <summary>
	/// Returns false after destroying this object when the prompt is hidden, so the caller must not
	/// touch it afterward; the close delegate is stored but not called on that path.
	/// </summary>
	public bool Set(LobbyMgr mgr, LobbyMgr.delPopupClose del)
	{
		m_del = del;

		if(CheckShow() == false)
		{
			GameObject.DestroyImmediate(gameObject, false);
			return false;
		}

		m_lobby = mgr;
		return true;
	}

	/// <summary>
	/// Hidden while fewer than 24 hours have passed since the stored hide time: hidden at 10:00 and
	/// checked at 09:00 the next day gives 23 hours and false, at 10:00 it gives 24 and true.
	/// </summary>
	public static bool CheckShow()
	{
		Setting setting = Setting.instance;
		System.DateTime now = System.DateTime.Now;
		if((now - setting.m_hideInfo[Setting.HIDE_REVIEW_EVENT]).TotalHours < DONT_SHOW_GAP)
		{
			return false;
		}

		return true;
	}

	#region unity
	void Start()
	{
		m_goBG.transform.position = new Vector3(0f, 0f, -90f);
		m_goBG.transform.localScale = new Vector3(1f, 0f, 1f);
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_goBG.GetComponent<Animation>().Play("PopupAppearVertical");
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnHide24.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "Close";
		m_btnOK.methodToInvoke = "OnReview";
		m_btnHide24.methodToInvoke = "OnHide24";
	}
	
	/// <summary>
	/// Acts only after OnReview; on resume it clears the flag first, so a later pause and resume
	/// does not send the request again.
	/// </summary>
	public void OnApplicationPause(bool bPause)
	{
		if(m_bClicked == false)
		{
			return;
		}
		if(bPause == false)
		{
			m_bClicked = false;
			Tools.ShowPopupLoading(transform, -10f);
			m_client.DoGetReviewReward(m_global.m_myInfo, m_global.m_myCharInfo, OnReviewResult);
		}
	}
	#endregion

	/// <summary>
	/// Success also clears the review flag on the shared character data and notifies the lobby;
	/// either outcome shows a message and closes.
	/// </summary>
	public void OnReviewResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		if(bSuccess == true)
		{
			m_global.m_myCharInfo.m_needReview = false;
			m_lobby.OnReviewSuccess();
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 202), null, transform, -1f);
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -1f);
		}

		Close();
	}

	#region button
	/// <summary>
	/// Opens the store; the reward request waits for the app to pause and resume.
	/// </summary>
	public void OnReview()
	{
		Debug.Log("############ OnReview");
		
		m_bClicked = true;
		Application.OpenURL(Config.instance.STORE_URL);
	}

	public void OnHide24()
	{
		//24시간 보이지 않기
		Setting setting = Setting.instance;
		setting.m_hideInfo[Setting.HIDE_REVIEW_EVENT] = System.DateTime.Now;
		setting.Save();
		Close();
	}
	
	/// <summary>
	/// The close delegate runs before the fade, so the lobby hears of the close 0.5 s before the
	/// object is destroyed.
	/// </summary>
	public void Close()
	{
		if(m_del != null)
		{
			m_del();
		}
		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		m_goBG.GetComponent<Animation>().Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		GameObject.DestroyImmediate(gameObject, false);
	}
	#endregion
}
