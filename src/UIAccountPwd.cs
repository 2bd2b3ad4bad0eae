/*
 * Runs a password-change panel with three masked GUI fields placed over sprites, for the old
 * password, the new one and its confirmation. OnChangePwd checks the new password with
 * ValidChecker.CheckPwd and then checks that it matches the confirmation before sending the old
 * and new passwords through ClientMgr. On success the new password is written to Setting and
 * saved. All three fields are cleared after any server reply. Like the phone panel, each popup
 * hides the fields through the parent's m_bShowInput flag, and OnSimpleReply turns them back on
 * 0.2 seconds after the popup is answered.
 */
using UnityEngine;
using System.Collections;

public class UIAccountPwd : MonoBehaviour
{
	private enum INPUT_MODE
	{
		IM_NONE,
		IM_PWD_OLD,
		IM_PWD_0,
		IM_PWD_1,
	};

	private INPUT_MODE m_inputMode;
	
	public SimpleSprite m_imgInputOldPwd;
	public SimpleSprite m_imgInputPwd;
	public SimpleSprite m_imgInputPwdConfirm;
	Rect m_rcInputOldPwd;
	Rect m_rcInputPwd;
	Rect m_rcInputPwdConfirm;

	private string m_strPwdOld = string.Empty;
	private string m_strPwd_0 = string.Empty;
	/// <summary>
	/// The confirmation is only compared locally in CheckInput and is never sent to the server.
	/// </summary>
	private string m_strPwd_1 = string.Empty;

	public UIButton m_btnChange;
	GUISkin m_guiSkin;

	GlobalMgr m_global;
	ClientMgr m_client;
	UserInfo m_myInfo;
	Setting m_setting;

	public UIAccountMgr m_parent;

	// Use this for initialization
	void Start ()
	{
		Init ();
	}

	void Init ()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr ();
		m_myInfo = m_global.m_myInfo;
		m_setting = Setting.instance;

		m_btnChange.scriptWithMethodToInvoke = this;
		// The button calls OnChangePwd by method name string, so renaming that method silently
		// breaks the button.
		m_btnChange.methodToInvoke = "OnChangePwd";

		GUISkinManager guiMgr = GUISkinManager.GetMgr ();
		m_guiSkin = guiMgr.m_skinIntroInput;
	}
	
	void OnGUI()
	{
		if(!m_parent.m_bShowInput)
			return;

		GUI.skin = m_guiSkin;
		// Each value has one masked PasswordField, capped at 40 characters.
		m_strPwdOld = GUI.PasswordField( m_rcInputOldPwd, m_strPwdOld, '*', 40 );
		m_strPwd_0 = GUI.PasswordField( m_rcInputPwd, m_strPwd_0, '*', 40 );
		m_strPwd_1 = GUI.PasswordField( m_rcInputPwdConfirm, m_strPwd_1, '*', 40 );
	}
	
	/// <summary>
	/// Must run before the fields are drawn, because the three rects are default zero-size rects
	/// until then.
	/// </summary>
	public void SetGUI()
	{
		m_rcInputOldPwd = Tools.GetSpriteGUIRect( m_imgInputOldPwd );
		m_rcInputPwd = Tools.GetSpriteGUIRect( m_imgInputPwd );
		m_rcInputPwdConfirm = Tools.GetSpriteGUIRect( m_imgInputPwdConfirm );
	}
	public void OnSimpleReply( UICommonPopupSmall.POPUP_ANSWER_TYPE answer )
	{
		StartCoroutine( coShowGUI() );
	}
	
	IEnumerator coShowGUI()
	{
		yield return new WaitForSeconds( 0.2f );
		
		m_parent.m_bShowInput = true;
	}
	public void OnChangePwd()
	{
		// The format check runs before the match check, so an invalid new password reports 2000011
		// even when the confirmation also differs.
		if ( !ValidChecker.CheckPwd(m_strPwd_0) )
		{
			m_parent.m_bShowInput = false;
			string strMsg = Tools.GetErrorMsg(2000011);
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform ,-10f);
			return;
		}
		
		if ( !CheckInput() )
		{
			m_parent.m_bShowInput = false;
			string strMsg = Tools.GetErrorMsg(2000012);
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform ,-10f);
			return;
		}
		
		// The fields stay hidden from the request until the result popup is answered and
		// OnSimpleReply re-enables them.
		m_parent.m_bShowInput = false;
		Tools.ShowPopupLoading( transform ,-10f);
		m_client.DoChangePwd( m_myInfo, m_strPwdOld, m_strPwd_0, OnChangePwdResult );
	}
	
	public void OnChangePwdResult( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		
		if ( bSuccess )
		{
			// Keeps the locally saved password equal to the new one after the server accepts it.
			m_setting.m_Pwd = m_strPwd_0;
			m_setting.Save();
			
			string strMsg = Tools.GetErrorMsg(1000001);
			m_parent.m_bShowInput = false;
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform ,-10f);
		}
		else
		{
			string strMsg = Tools.GetErrorMsg(strError);
			m_parent.m_bShowInput = false;
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform ,-10f);
		}
		
		// All three fields are cleared on both success and failure, so a retry needs full
		// re-entry.
		m_strPwdOld = string.Empty;
		m_strPwd_0 = string.Empty;
		m_strPwd_1 = string.Empty;
	}
	
	bool CheckInput()
	{
		// Plain string equality is case-sensitive, and two empty strings count as equal here, but
		// CheckPwd has already run on the new password.
		if ( m_strPwd_0 != m_strPwd_1 )
			return false;
		
		return true;
	}	
}
