/*
 * Login popup that reads an ID and password through immediate-mode GUI fields placed over two
 * sprite areas. OnLogin checks that neither is empty and calls ClientMgr.DoLogin. On success
 * OnLoginResult saves auto-login and moves the intro to the lobby. Two error codes hand the
 * entered credentials to later join steps, and any other error clears them. The credentials live
 * in the Setting singleton rather than in the popup. m_bShowInput controls whether OnGUI draws the
 * fields: it is turned off whenever a message popup opens and turned back on through coShowGUI
 * after the reply.
 */
using UnityEngine;
using System.Collections;

public class UILogin : UIPopup
{
	public GameObject m_goPopup;
	public UIButton m_btnLogin;
	public UIButton m_btnJoin;
	public UIButton m_btnFindPwd;
	
	IntroMgr m_intro;
	
	INPUT_MODE m_inputMode;
	
	GlobalMgr m_global;
	UserInfo m_myInfo;
	Setting m_setting;
	ClientMgr m_client;
	
	bool m_bShowInput;
	
	GUISkin m_guiSkin;
	
	public SimpleSprite m_textAreaID;
	public SimpleSprite m_textAreaPWD;
	
	/// <summary>
	/// Screen rectangles for the GUI fields, filled in by coOpen; until then they are empty.
	/// </summary>
	Rect m_rcID = new Rect();
	Rect m_rcPwd = new Rect();
	
	enum INPUT_MODE
	{
		IM_NONE = 0,
		IM_ID,
		IM_PWD,
    }
	
	public void ShowPopup(IntroMgr introMgr, Transform transParent, float zDelta)
	{
		m_intro = introMgr;
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		Init();
		transform.position = new Vector3( 0,0, transParent.position.z + zDelta);
		// Starts at zero scale so the opening animation can grow the panel.
		m_goPopup.transform.localScale = new Vector3(0, 0, 1);
		gameObject.name = "PopupLogin";
		StartCoroutine(coOpen());
	}
	
	/// <summary>
	/// Any answer brings the input fields back after a 0.2 second delay.
	/// </summary>
	public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coShowGUI());
	}
	
	IEnumerator coShowGUI()
	{
		Debug.Log("coshow");
		yield return new WaitForSeconds(0.2f);
		m_bShowInput = true;
	}
	
	void OnGUI()
	{
		if(!m_bShowInput)
			return;
		GUI.skin = m_guiSkin;
		// The fields write straight into Setting, limited to 100 characters for the ID and 40 for
		// the password.
		m_setting.m_ID = GUI.TextField(m_rcID, m_setting.m_ID, 100);
		m_setting.m_Pwd = GUI.PasswordField(m_rcPwd, m_setting.m_Pwd, '*', 40);
	}
	
	/// <summary>
	/// The field rectangles are measured after the 0.5 second wait, so they follow the sprites'
	/// positions at that point. Global input is re-enabled only after that.
	/// </summary>
	IEnumerator coOpen()
	{
		m_global.AddPopup(this);
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		
		yield return new WaitForSeconds(0.5f);
		Debug.Log("coOpen");
		m_bShowInput = true;
		m_rcID       = Tools.GetSpriteGUIRect(m_textAreaID);
		m_rcPwd      = Tools.GetSpriteGUIRect(m_textAreaPWD);
		m_global.EnableInput(true);
	}
	
	void Init()
	{
		m_global  = GlobalMgr.instance;
		m_myInfo  = m_global.m_myInfo;
		m_setting = Setting.instance;
		m_client  = m_global.GetClientMgr();
		
		// Stored credentials are cleared on every open, so the fields start empty.
		m_setting.m_ID  = string.Empty;
		m_setting.m_Pwd = string.Empty;
		GUISkinManager guiMgr = GUISkinManager.GetMgr();
		m_guiSkin = guiMgr.m_skinIntroInput;
		
	}
	
	void Update()
	{
		CheckKeyboard();
	}
	
	public void OnJoin()
	{
		OnClose();
		Tools.ShowPopupJoin(m_intro, Tools.JoinDepth.FIRST, transform, 0, null);
	}
	public void OnFindAccount()
	{
		OnClose();
		Tools.ShowPopupAccount(transform, 0);
	}
	IEnumerator ShowAccount()
	{
		OnClose();
		yield return new WaitForSeconds(0.1f);
		Tools.ShowPopupAccount(transform, _POPUP_UP_POS);
	}
	public void OnClose()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		m_bShowInput = (false);
		StartCoroutine(coClose());
	}
	IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.25f);
		
		DestroyImmediate(gameObject);
	}
	
	public void CheckKeyboard()
	{
	}
	
	public void OnLogin()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON);
		// Hides the GUI fields so they are not drawn while a message or loading popup is up.
		m_bShowInput = (false);
		
		if(m_setting.m_ID.Length <= 0)
		{
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000010), OnSimpleReply, transform, -5);
			return;
		}
		
		if(m_setting.m_Pwd.Length <= 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000011), OnSimpleReply, transform, -5);
			return;
		}			
			
		Tools.ShowPopupLoadingStill(transform, _POPUP_UP_POS);	
		
		// Logs in with the static NO_GCM_REG_ID value rather than a fetched key.
		m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, GameDefine.NO_GCM_REG_ID, OnLoginResult); 
	}
	
	public void OnGetGCMKey(bool bSuccess, string strKey)
	{
		if(bSuccess)
		{
			m_setting.m_GCMRegKey = strKey;
			m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, strKey, OnLoginResult); 
		}
		else
		{	
			// On failure, the static value is replaced with the PlayerPrefs entry "id", falling
			// back to its current value.
			GameDefine.NO_GCM_REG_ID = PlayerPrefs.GetString("id", GameDefine.NO_GCM_REG_ID);
			m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, GameDefine.NO_GCM_REG_ID, OnLoginResult); 
		}
	}

	public void OnLoginResult(bool bSuccess, string strError)
	{		
		// Fields stay hidden until a later reply or close; on the default error path OnSimpleReply
		// brings them back.
		m_bShowInput = false;
		Tools.ClosePopupLoadingStill();
		
		if(bSuccess)
		{	
			// Auto-login is saved only after a successful login.
			m_setting.m_autoLogin = 1;
			m_setting.Save();
			m_intro.ReadyGoLobby();
			OnClose();
		}
		else
		{
			Debug.Log(strError);
			switch(strError)
			{
		   		// Error codes are compared as strings. Both cases pass the global member number
		   		// and the entered ID and password to the join flow, at the second or third step.
		   		case "-1010111":
					UserInfo ui = new UserInfo();
					ui.m_no  = m_global.m_myInfo.m_no;
					ui.m_ID  = m_setting.m_ID;
					ui.m_Pwd = m_setting.m_Pwd;				
					m_intro.GoJoinSecondDepth(ui);	
					OnClose();
					break;
		   		case "-1010112":
					UserInfo ui2 = new UserInfo();
					ui2.m_no  = m_global.m_myInfo.m_no;
					ui2.m_ID  = m_setting.m_ID;
					ui2.m_Pwd = m_setting.m_Pwd;				
					m_intro.GoJoinThirdDepth(ui2);
					OnClose();
					break;
		   		default:
				{
					// Any other error clears the saved ID, password and auto-login flag before
					// showing the message.
					string strMsg = Tools.GetErrorMsg(strError);
					
					m_setting.m_ID = string.Empty;
					m_setting.m_Pwd = string.Empty;
					m_setting.m_autoLogin = 0;
					m_setting.Save();
					
					Debug.Log(m_bShowInput);
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, transform, _POPUP_UP_POS);	    			
		   		}
		   		break;
			}
		}
	}	

	public override void OnEscape()
	{
		OnClose();
	}	
}
