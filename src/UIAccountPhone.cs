/*
 * Runs a phone-verification panel where the player types a phone number and a received code into
 * immediate-mode GUI text fields placed over two sprites, asks the server for an SMS, then submits
 * the code. Requests go through ClientMgr with callbacks. Each validation failure or server answer
 * first hides the fields through the parent's shared m_bShowInput flag, then shows an OK popup,
 * and OnSimpleReply turns the fields back on 0.2 seconds later. A successful SMS request starts a
 * 60-second countdown that Update draws as two digit sprites, and Update also shows a flag object
 * while the shared user info marks the account as certified.
 */
using UnityEngine;
using System.Collections;

public class UIAccountPhone : MonoBehaviour
{
	private enum INPUT_MODE
	{
		IM_NONE,
		IM_PHONE,
		IM_CERT,
	};

	private INPUT_MODE m_inputMode;

	public SimpleSprite m_imgInputPhoneNo;
	public SimpleSprite m_imgInputCert;
	/// <summary>
	/// Screen rectangles for the two text fields, filled only by SetGUI from the sprites'
	/// positions; until it runs they stay default zero-size rects.
	/// </summary>
	Rect m_rcInputPhoneNo;
	Rect m_rcInputCert;

	private string m_strPhone = string.Empty;
	private string m_strCertNo = string.Empty;

	public UIButton m_btnGetCert;
	public UIButton m_btnDoCert;
	GUISkin m_guiSkin;

	GlobalMgr m_global;
	ClientMgr m_client;
	UserInfo m_myInfo;

	public UIAccountMgr m_parent;
	
	public UIButton m_btnSendMessage;
	public UIButton m_btnReSendMessage;
	public GameObject m_wait;
	/// <summary>
	/// Digit sprites indexed by the position passed to Tools.GetCipherNum in Update.
	/// </summary>
	public PackedSprite[] m_num = new PackedSprite[2];
	public UIButton flag;
	
	/// <summary>
	/// Seconds left before the resend button is enabled again; set to 60 on a successful SMS
	/// request, and at zero or below the countdown is idle.
	/// </summary>
	float time = 0;
	
	public void Show( bool bShow )
	{
	}

	void OnGUI()
	{
		// Each popup path clears this flag before opening a popup, so the text fields are not
		// drawn over it.
		if(!m_parent.m_bShowInput)
			return;

		GUI.skin = m_guiSkin;
		m_strPhone = GUI.TextField( m_rcInputPhoneNo, m_strPhone );
		// The code field is capped at 11 characters, while the phone field has no cap here and its
		// length is checked in OnClickGetCert instead.
		m_strCertNo = GUI.TextField (m_rcInputCert, m_strCertNo,11);
	}
	
	public void SetGUI()
	{
		m_rcInputPhoneNo = Tools.GetSpriteGUIRect( m_imgInputPhoneNo );
		m_rcInputCert = Tools.GetSpriteGUIRect( m_imgInputCert );
	}

	void Init ()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr ();
		m_myInfo = m_global.m_myInfo;

		// The buttons find their handlers by method name string, so renaming OnClickGetCert or
		// OnClickCert breaks the wiring without a compile error.
		m_btnGetCert.scriptWithMethodToInvoke = this;
		m_btnDoCert.scriptWithMethodToInvoke = this;
		m_btnGetCert.methodToInvoke = "OnClickGetCert";
		m_btnDoCert.methodToInvoke = "OnClickCert";

		GUISkinManager guiMgr = GUISkinManager.GetMgr ();
		m_guiSkin = guiMgr.m_skinIntroInput;

		// Prefills the phone field from the shared user info.
		m_strPhone = m_myInfo.m_phoneNo;

		m_btnSendMessage.gameObject.SetActive (true);
		m_btnReSendMessage.gameObject.SetActive (false);
	}

	public void OnSimpleReply( UICommonPopupSmall.POPUP_ANSWER_TYPE answer )
	{
		// The answer is ignored, and any reply re-enables the input fields after a short delay.
		StartCoroutine( coShowGUI() );
	}

	IEnumerator coShowGUI()
	{
		yield return new WaitForSeconds( 0.2f );

		m_parent.m_bShowInput = true;
	}
	
	/// <summary>
	/// Overwrites the code field with whatever string the caller passes, replacing anything already
	/// typed.
	/// </summary>
	public void OnMessage(string strMsg)
	{
		m_strCertNo = strMsg;
	}

	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	public void OnClickGetCert()
	{
		// Accepts exactly 11 characters, all digits, starting with '1', so "13800138000" passes,
		// while "1380013800a" (10 digits) and "23800138000" (first char '2') fail. The length test
		// runs first, so an empty string never reaches the index check.
		int digitCount = 0;
		for(int i = 0; i < m_strPhone.Length; i++) {
			char ch = m_strPhone[i];//获取i位置处的char
			if(ch >= '0' && ch <= '9') {
				digitCount++;
			}
		}
		if(m_strPhone.Length != 11 || digitCount != 11 || m_strPhone[0] != '1') {
			m_parent.m_bShowInput = false;
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000008), OnSimpleReply, transform,-10f);
			return;
		}
		
		// The loading popup opens before the status check; the certified branch closes it at once,
		// and the request branch leaves it for OnRequestSmsResult to close.
		Tools.ShowPopupLoading( transform, -10f );
		
		UserInfo info = m_global.m_myInfo;
		
		// A certification status of "1" blocks a new SMS request and shows a fixed message
		// instead.
		if(info.m_hp_certification.Equals("1"))
		{
			Tools.ClosePopupLoading();
			m_parent.m_bShowInput = false;
			string pmsgbox = "此账号已进行过手机认证,\n需要重新认证,请通过意见反馈\n与客服进行申诉";
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, pmsgbox, OnSimpleReply, transform ,-10f);
		}
		else if(info.m_hp_certification.Equals("0"))
		{
			m_client.DoRequestSms( m_myInfo, m_strPhone, OnRequestSmsResult );
		}
	}

	public void OnRequestSmsResult( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading ();
		if ( bSuccess )
		{
                m_wait.gameObject.SetActive(true);
                // Starts the 60-second countdown and swaps the send button for a disabled resend
                // button; Update re-enables it when the time runs out.
                time = 60;

                m_btnReSendMessage.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                m_btnReSendMessage.gameObject.SetActive (true);

                m_btnSendMessage.gameObject.SetActive (false);
			m_parent.m_bShowInput = false;
			string strMsg = ErrorMsg.instance.GetMsg(1000000);
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform ,-10f);
		}
		else
		{
			m_parent.m_bShowInput = false;
			string strMsg = string.Empty;
			// One specific error string gets a hard-coded message, and every other error is looked
			// up through Tools.GetErrorMsg.
			if(strError == "-1000018")
				strMsg = "该号码已与其他用户名绑定\n请尝试使用其他号码或者向客服申诉";
			else
				strMsg = Tools.GetErrorMsg(strError);
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform ,-10f);
		}
	}
	
	public void OnClickCert()
	{
		// A null or empty code is rejected locally, with no network request.
		if ( m_strCertNo == null || m_strCertNo.Length <= 0 )
		{
			m_parent.m_bShowInput = false;
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000009), OnSimpleReply, transform ,-10f);
			return;
		}

		// The request goes out before the loading popup opens, and OnCertResult closes it on both
		// outcomes.
		m_client.DoSmsCertificate( m_myInfo, m_strPhone, m_strCertNo, OnCertResult );
		Tools.ShowPopupLoading( transform, -10f );
	}
	public void OnCertResult( bool bSuccess, string strError )
	{
		m_parent.m_bShowInput = false;
        
        if (bSuccess)
        {
            // On success the verified number and certified status are stored in the shared user
            // info, so Update shows the flag and OnClickGetCert refuses further requests.
            m_myInfo.m_phoneNo = m_strPhone;

            Tools.ClosePopupLoading();

            string strMsg = Tools.GetErrorMsg(1000002);
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform, -10f);
			m_global.m_myInfo.m_hp_certification = "1";
        }
        else
        {
			Tools.ClosePopupLoading();
            string strMsg = Tools.GetErrorMsg(strError);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform, -10f);
        }
		
		// The code is cleared after either outcome, so it has to be entered again for another
		// attempt.
		m_strCertNo = string.Empty;  
	}
	
	void Update()
    {
        // The timer keeps falling below zero every frame, so while idle the first branch runs each
        // frame, hiding the wait object and setting the resend button to NORMAL again.
        time -= Time.deltaTime;
        if(time <= 0)
        {
            m_wait.gameObject.SetActive(false);
            m_btnReSendMessage.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
            bool bDraw = false;

            // Walks from index 1 down to 0, and bDraw stays true once any digit is non-zero, so
            // only zero digits before the first non-zero one are hidden. If every digit returned
            // is 0, as when time is 0.5 and (int)time is 0, both sprites are hidden.
            for (int i = 1; i >= 0; i--)
            {
                int num = Tools.GetCipherNum((int)time, i);
                if (num != 0)
                    bDraw = true;
                m_num[i].Hide(!bDraw);
                m_num[i].PlayAnim(0, num);
            }
        }
		// Certification status is read from the shared user info every frame, so a change made
		// elsewhere shows up on the next frame.
		UserInfo info = m_global.m_myInfo;
		if(info.m_hp_certification.Equals("1"))
		{
			flag.gameObject.SetActive(true);
		}
		else
		{
			flag.gameObject.SetActive(false);
		}
    }
}
