/*
 * Lets the player send a super invite filtered by area and age range. ShowPopup destroys itself
 * when the player hid it within the last 24 hours. Otherwise it resets both conditions to 0, shows
 * the code-0 labels, registers on the camera's popup stack and wires the buttons. The player picks
 * each condition from a scroll selector, and OK checks both are set and asks for confirmation
 * before the request goes through ClientMgr. Whatever the result, an OK message follows and
 * dismissing it closes the popup.
 */
using UnityEngine;
using System.Collections;

public class PopupSuperInviteFriend : UIPopup
{
	public GameObject m_goPopup;
	public UIButton m_btnArea;
	public SpriteText m_txtArea;
	public UIButton m_btnAge;
	public SpriteText m_txtAge;
	public UIButton m_btnClose;
	public UIButton m_btnOK;
	public UIButton m_btnHide24;

	GlobalMgr m_global;
	ClientMgr m_client;
	
	/// <summary>
	/// Selected codes; 0 means not chosen yet and stops OnOK.
	/// </summary>
	int m_conditionArea;
	int m_conditionAge;

	public const int DONT_SHOW_GAP = 24;
	LobbyMgr.delPopupClose m_del;

	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_conditionArea = 0;
		m_conditionAge = 0;
		m_txtArea.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AREA, 0);
		m_txtAge.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE, 0);
	}

	public static bool CheckShow()
	{
		Setting setting = Setting.instance;
		System.DateTime now = System.DateTime.Now;
		if((now - setting.m_hideInfo[Setting.HIDE_SUPER_INVITE]).TotalHours < DONT_SHOW_GAP)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns false after destroying this object when hidden; the delegate is stored but not
	/// called on that path.
	/// </summary>
	public bool ShowPopup(Transform transParent, float zPos, LobbyMgr.delPopupClose del)
	{
		m_del = del;

		if(CheckShow() == false)
		{
			GameObject.DestroyImmediate(gameObject, false);
			return false;
		}

		Init();

		transform.position = new Vector3(0f, 0f, transParent.position.z + zPos);
		
		m_goPopup.GetComponent<Animation>().Play("PopupAppearVertical");
		
		m_global.AddPopup(this);
		
		m_btnArea.scriptWithMethodToInvoke = this;
		m_btnAge.scriptWithMethodToInvoke = this;
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnHide24.scriptWithMethodToInvoke = this;

		m_btnArea.methodToInvoke = "OnClickArea";
		m_btnAge.methodToInvoke = "OnClickAge";
		m_btnOK.methodToInvoke = "OnOK";
		m_btnClose.methodToInvoke = "OnClose";
		m_btnHide24.methodToInvoke = "OnHide24";

		return true;
	}
	
	public void OnOK()
	{
		string strMsg;
		ErrorMsg error = ErrorMsg.instance;
		// Area is checked before age, so with neither chosen only the area message shows.
		if(m_conditionArea == 0)
		{
			//지역 조건을 선택해주세요
			strMsg = error.GetMsg(-9100001);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, transform, -3f);
			return;
		}
		else if(m_conditionAge == 0)
		{
			//나이 조건을 선택해주세요
			strMsg = error.GetMsg(-9100002);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, transform, -3f);
			return;
		}

		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg(3000002), OnConfirmReply, transform, -5f);
	}
	
	public void OnConfirmReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer != UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES)
		{
			return;
		}

		Tools.ShowPopupLoading(transform, -5f);
		m_client.DoSuperInvite(m_global.m_myInfo, m_global.m_myCharInfo, m_conditionArea, m_conditionAge, OnInviteResult);
	}

	/// <summary>
	/// Success clears m_showSuperinvite on the shared character data; both outcomes send their OK
	/// through OnResultReply, which closes the popup.
	/// </summary>
	public void OnInviteResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		if(bSuccess == true)
		{
			//성공
			m_global.m_myCharInfo.m_showSuperinvite = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(3000001), OnResultReply, transform, -5f);
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), OnResultReply, transform, -5f);
		}
	}

	public void OnResultReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		OnClose();
	}

	//button
	public void OnHide24()
	{
		//24시간 보이지 않기
		Setting setting = Setting.instance;
		setting.m_hideInfo[Setting.HIDE_SUPER_INVITE] = System.DateTime.Now;
		setting.Save();
		OnClose();
	}

	/// <summary>
	/// Calls the lobby delegate, leaves the popup stack, then destroys the object after 0.1 s.
	/// </summary>
	public void OnClose()
	{
		if(m_del != null)
		{
			m_del();
		}
		m_global.PopPopup();
		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.1f);
		GameObject.DestroyImmediate(gameObject, false);
	}

	public override void OnEscape()
	{
		OnClose();
	}
	
	/// <summary>
	/// Reached from the member-check message: points the profile view at the player's own number
	/// and changes scene.
	/// </summary>
	public void OnReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		//프로필로 이동
		m_global.m_showProfile.m_no = m_global.m_myInfo.m_no;
		m_global.GoScene("Profile");
	}

	public void OnClickArea()
	{
		if(CheckAuthState() == false)	//회원체크
		{
			ErrorMsg error = ErrorMsg.instance;
			string str = error.GetMsg(2002001);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, str, OnReply, transform, -3f);
			return;
		}

		// The chosen code comes back through OnSelectArea.
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AREA), OnSelectArea, transform, false);
	}

	public void OnSelectArea(bool bSelect, int code, string strDesc)
	{
		if(bSelect)
		{
			m_conditionArea = code;
			m_txtArea.Text = strDesc;
		}
	}
	
	public void OnClickAge()
	{
		if(CheckAuthState() == false)	//회원체크
		{
			ErrorMsg error = ErrorMsg.instance;
			string str = error.GetMsg(2002001);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, str, OnReply, transform, -3f);
			return;
		}

		UIScrollSelector selector = Tools.ShowSelector();
		// Minor players choose from the minor age table, others from the general one.
		if(m_global.m_myInfo.m_bMinorAge == true)
		{
			selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR), OnSelectAge, transform, false);
		}
		else
		{
			selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE), OnSelectAge, transform, false);
		}
	}

	/// <summary>
	/// A cancelled selection keeps the previous code and label.
	/// </summary>
	public void OnSelectAge(bool bSelect, int code, string strDesc)
	{
		if(bSelect)
		{
			m_conditionAge = code;
			m_txtAge.Text = strDesc;
		}
	}

	//프로필 팝업에서 가져옴
	private bool CheckAuthState()
	{
		return true;
	}
}
