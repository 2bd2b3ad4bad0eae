/*
 * Runs a three-step sign-up popup: step 0 takes an ID and password, step 1 a name, gender,
 * birthday and region, and step 2 a phone number and an SMS code. OnGUI draws the text fields over
 * sprite areas whose screen rects are read after the open animation. m_bShowInput hides those
 * fields whenever another popup sits on top, and OnSimpleReply shows them again. Each step's
 * button handler checks its input, sends a request through the client manager and reads the answer
 * in a matching Result callback, which moves to the next step. The last step, or cancelling it,
 * logs in with the new ID and password, saves them to Setting and closes the popup.
 */
using UnityEngine;
using System.Collections;

public class UIJoin : UIPopup
{
	/// <summary>
	/// Step indexes double as indexes into m_uiStep, so they must stay 0 to MAX_STEP_COUNT - 1.
	/// </summary>
	public const int	STEP_0			= 0;
	public const int	STEP_1			= 1;
	public const int	STEP_2			= 2;
	const int			MAX_STEP_COUNT	= 3;

	/// <summary>
	/// Current step; OnGUI, MakeInputDefaultState and OnEscape all branch on it.
	/// </summary>
	int					m_step;
	/// <summary>
	/// One root object per step; ShowStep activates only the one whose index matches, and every
	/// slot must be assigned or ShowStep throws.
	/// </summary>
	public GameObject[]	m_uiStep		= new GameObject[MAX_STEP_COUNT];


	enum INPUT_MODE
	{
		IM_NONE,
		IM_ID,
		IM_PWD,
		IM_PWD_CONFIRM,
		IM_NAME,
		IM_PHONE_NO,
		IM_CERTI_NO,
	}

	/// <summary>
	/// Gate for every text field drawn in OnGUI. Immediate-mode fields draw above the sprite UI, so
	/// this is cleared before any message or selector popup opens and set again when it is
	/// answered.
	/// </summary>
	bool				m_bShowInput;
	GUISkin				m_guiSkin;
	/// <summary>
	/// Collects everything typed or picked across all steps and is what DoJoin1, DoJoin2,
	/// DoSmsCertificate and the final login read.
	/// </summary>
	UserInfo			m_joinInfo		= new UserInfo();

    // STEP 0
    public SimpleSprite m_imgInputID;
    public SimpleSprite m_imgInputPwd;
	public SimpleSprite m_imgInputPwdConfirm;
	Rect				m_rcInputID;
	Rect				m_rcInputPwd;
	Rect				m_rcInputPwdConfirm;

    // STEP 1
    public SimpleSprite m_imgInputName;
	Rect				m_rcInputName;

    /// <summary>
    /// Gender toggles: the chosen one is put in DISABLED state, and OnJoin2 reads that state to
    /// find the choice.
    /// </summary>
    public UIButton[] m_gender = new UIButton[2];
    public UIButton m_btnBirthdayY;
    public SpriteText m_txtBirthdayY;
    public UIButton m_btnBirthdayM;
    public SpriteText m_txtBirthdayM;
    public UIButton m_btnBirthdayD;
    public SpriteText m_txtBirthdayD;

    public UIButton m_btnLocation1;
    public SpriteText m_txtLocation1;
    public UIButton m_btnLocation2;
	public SpriteText m_txtLocation2;

    public UIButton m_btnJoin2;

    // STEP 2
    public SimpleSprite m_imgInputPhoneNo;
    public SimpleSprite m_imgInputCertificateNo;
    Rect				m_rcInputPhoneNo;
    Rect				m_rcInputCertificateNo;
    public UIButton m_btnJoin3;
	public UIButton m_btnSendMessage;
	public UIButton m_btnReSendMessage;
	public GameObject m_wait;
	public PackedSprite[] m_num = new PackedSprite[2];
	/// <summary>
	/// Seconds left before the SMS can be resent; OnRequestSmsResult sets it to 60 and Update
	/// counts it down.
	/// </summary>
	private float time = 0;

    GlobalMgr			m_global;
    ClientMgr			m_client;
    UserInfo			m_myInfo;

	INPUT_MODE			m_inputMode;

	/// <summary>
	/// Step 2 inputs are kept here rather than in m_joinInfo and passed to the client calls
	/// separately.
	/// </summary>
	string				m_phoneNo = string.Empty;
	string				m_certificateNo = string.Empty;

	Setting				m_setting;
	IntroMgr			m_intro;
	public GameObject	m_goPopup;
	void Init()
	{
		// Caches the shared managers; ShowPopup calls this first, so every handler below relies on
		// these being set.
		m_global		= GlobalMgr.instance;
		m_client		= m_global.GetClientMgr();
		m_myInfo		= m_global.m_myInfo;
		m_setting		= Setting.instance;

		GUISkinManager	gm = GUISkinManager.GetMgr();
		m_guiSkin		= gm.m_skinIntroInput;
		// Before any SMS is sent only the send button is shown; a successful request swaps it for
		// the resend button.
		m_btnSendMessage.gameObject.SetActive(true);
		m_btnReSendMessage.gameObject.SetActive(false);

	}
	void OnGUI()
	{
		// Nothing is drawn until coOpen has computed the field rects and enabled input.
		if (m_bShowInput == false)
		{
			return;
		}

		GUI.skin		= m_guiSkin;

		// Each TextField or PasswordField call returns the edited text, so assigning it back is
		// what keeps the typed value across GUI events; the last argument caps its length, for
		// example 40 characters for passwords and 8 for the code.
		switch (m_step)
		{
		case STEP_0:
			m_joinInfo.m_ID				= GUI.TextField(m_rcInputID, m_joinInfo.m_ID, 100);
			m_joinInfo.m_Pwd			= GUI.PasswordField(m_rcInputPwd, m_joinInfo.m_Pwd, '*', 40);
			m_joinInfo.m_PwdConfirm	= GUI.PasswordField(m_rcInputPwdConfirm, m_joinInfo.m_PwdConfirm, '*', 40);
			break;

		case STEP_1:
			m_joinInfo.m_name			= GUI.TextField(m_rcInputName, m_joinInfo.m_name, 100);
			break;

		case STEP_2:
			m_phoneNo					= GUI.TextField(m_rcInputPhoneNo, m_phoneNo, 20);
			m_certificateNo			= GUI.TextField(m_rcInputCertificateNo, m_certificateNo, 8);
			break;
		}
	}
	void ShowStep(int step)
	{
		m_step			= step;

		for (int i=0; i<MAX_STEP_COUNT; i++)
		{
			// Exactly one step root stays active; the others are hidden.
			m_uiStep[i].SetActive(i == step);
		}
	}

	/// <summary>
	/// The birthday and region buttons use DISABLED to mark the one whose selector is open, so this
	/// resets all of them to NORMAL before one is marked or after a choice returns.
	/// </summary>
	void MakeInputDefaultState()
	{
		switch (m_step)
		{
		case STEP_0:
			break;

		case STEP_1:
			m_btnBirthdayY.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_btnBirthdayM.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_btnBirthdayD.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_btnLocation1.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_btnLocation2.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			break;

		case STEP_2:
			break;
		}
	}
	/// <summary>
	/// Clears the join data and both gender toggles so no earlier choice carries into a fresh
	/// popup.
	/// </summary>
	public void InitData()
	{
		m_joinInfo.Init();
		m_gender[0].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_gender[1].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	public void ShowPopup(IntroMgr introMgr, int step, Transform transParent, float zDelta, UserInfo user)
	{
		// Init must run before anything that touches m_global or the buttons it configures.
		Init();
		InitData();
		m_intro			= introMgr;

		m_step			= step;
		ShowStep(m_step);

		m_global.AddPopup(this);

		switch (m_step)
		{
		case STEP_0:
			break;

		// Steps 1 and 2 can be opened directly, so the account number, ID and password come from
		// the passed user; the later login needs the ID and password.
		case STEP_1:
			m_joinInfo.m_no			= user.m_no;
			m_joinInfo.m_ID			= user.m_ID;
			m_joinInfo.m_Pwd			= user.m_Pwd;
			break;

		case STEP_2:
			m_joinInfo.m_no			= user.m_no;
			m_joinInfo.m_ID			= user.m_ID;
			m_joinInfo.m_Pwd			= user.m_Pwd;
			break;
		}

		// Run after ShowStep so the reset uses the newly chosen step.
		MakeInputDefaultState();
		StartCoroutine(coOpen());
	}

	IEnumerator coOpen()
	{
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		// Waits for the open animation so the sprite positions are final before their screen rects
		// are measured; reading them earlier would place the text fields wrongly.
		yield return new WaitForSeconds(0.5f);

		m_rcInputID				= Tools.GetSpriteGUIRect(m_imgInputID);
		m_rcInputPwd			= Tools.GetSpriteGUIRect(m_imgInputPwd);
		m_rcInputPwdConfirm		= Tools.GetSpriteGUIRect(m_imgInputPwdConfirm);
		m_rcInputName			= Tools.GetSpriteGUIRect(m_imgInputName);
		m_rcInputPhoneNo		= Tools.GetSpriteGUIRect(m_imgInputPhoneNo);
		m_rcInputCertificateNo	= Tools.GetSpriteGUIRect(m_imgInputCertificateNo);

		// Fields become visible only now, after the rects exist.
		m_bShowInput			= true;
		m_global.EnableInput(true);
	}

	public void CloseAll()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		// Shows the intro screen again and removes this popup from the global stack before the
		// closing animation, then destroys the object once the 0.5 s animation has played.
		m_intro.m_goIntro.SetActive(true);

		m_global.PopPopup();
		m_bShowInput	= false;

		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);

		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// Shared reply handler for plain OK popups: whatever the answer, it brings the text fields
	/// back 0.3 s later.
	/// </summary>
	public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coShowGUI());
	}
	IEnumerator coShowGUI()
	{
		yield return new WaitForSeconds(0.3f);
		m_bShowInput			= true;
	}
	//request sms
	public void OnRequestSms()
	{
		// Counts the decimal digits; the number passes only if it has exactly 11 characters, all
		// of them digits, with a leading '1'. For example, "13812345678" passes, while
		// "0381234567" fails on length and on its first digit.
		int cnt = 0;
		for (int i =0; i < m_phoneNo.Length; i++)
		{
			char ch = m_phoneNo[i];

			if (ch >= '0' && ch <= '9')
			{
				cnt++;
			}
		}
		if (m_phoneNo.Length != 11 || cnt != 11 || m_phoneNo[0] != '1')
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000008), OnSimpleReply, transform, -5f);
			return;
		}

		// The loading popup spins for 0.5 s, then coStopLoadingRotation clears the flag.
		PopupLoading.isRotation = true;
		Tools.ShowPopupLoadingStill(transform, _POPUP_UP_POS);
		StartCoroutine(coStopLoadingRotation());
		m_client.DoRequestSms(m_myInfo, m_phoneNo, OnRequestSmsResult);
	}

	public void OnRequestSmsResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoadingStill();

		if (bSuccess)
		{
			string strResult = Tools.GetErrorMsg(1000000);

			m_bShowInput = false;

			// Starts the 60 s countdown shown by Update, during which the resend button stays
			// disabled; Update enables it again when the time runs out.
			m_wait.gameObject.SetActive(true);
			time = 60;

			m_btnReSendMessage.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_btnReSendMessage.gameObject.SetActive(true);
			m_btnSendMessage.gameObject.SetActive(false);

			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, -5f);
		}
		else
		{
			string strResult;

			// This one error code gets a fixed message; every other code is turned into text by
			// Tools.GetErrorMsg.
			if (strError == "-1000018")
			{
				strResult = "该号码已与其他用户名绑定\n请尝试使用其他号码或者向客服申诉";
			}
			else
			{
				strResult = Tools.GetErrorMsg(strError);
			}

			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, -5f);
		}
	}

	public void OnMessage(string strMsg)
	{
		// Replaces the step 2 code with the given string, which the code field then shows on the
		// next GUI pass.
		m_certificateNo = strMsg;
	}

	public void OnBack()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_bShowInput = false;
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO,
										Tools.GetErrorMsg(2000013),
										OnQuitResult, transform, -5f);
	}

	public void OnQuitResult(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		// Input is restored whatever the answer; only a yes answer closes the popup.
		m_bShowInput			= true;

		switch (answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			CloseAll();
			break;
		}
	}

	//Join 1
	public void OnJoin1()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// Checks run in order: ID format, password format, then whether both password entries
		// match. The first failure shows its message and stops.
		if (ValidChecker.CheckID(m_joinInfo.m_ID) == false)
		{
			string strResult = Tools.GetErrorMsg(2000010);

			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, _POPUP_UP_POS);
			return;
		}

		if (ValidChecker.CheckPwd(m_joinInfo.m_Pwd) == false)
		{
			string strResult = Tools.GetErrorMsg(2000011);

			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, _POPUP_UP_POS);
			return;
		}

		if (m_joinInfo.m_Pwd != m_joinInfo.m_PwdConfirm)
		{
			string strResult = Tools.GetErrorMsg(2000012);

			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, _POPUP_UP_POS);
			return;
		}

		m_bShowInput		= false;
		// The request is sent before the loading popup is shown; OnJoin1Result closes the loading
		// popup.
		m_client.DoJoin1(m_joinInfo, OnJoin1Result);

		PopupLoading.isRotation = true;
		Tools.ShowPopupLoadingStill(transform, _POPUP_UP_POS);
		StartCoroutine(coStopLoadingRotation());
	}

	public void OnJoin1Result(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoadingStill();
		m_bShowInput = true;
		if (bSuccess)
		{
			// Copies the account number from the shared m_myInfo into the join data for the next
			// steps.
			m_joinInfo.m_no	= m_myInfo.m_no;
			m_setting.m_ID = m_joinInfo.m_ID;
			m_setting.m_Pwd = m_joinInfo.m_Pwd;
			// The new ID and password are saved with auto-login on as soon as step 0 succeeds,
			// before the profile or SMS steps are done.
			m_setting.m_autoLogin = 1;

			m_setting.Save();
			m_bShowInput = false;

			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
					Tools.GetErrorMsg(2000014), 
					OnSimpleReply, transform, _POPUP_UP_POS);
			ShowStep(STEP_1);
		}
		else
		{
			string strResult = Tools.GetErrorMsg(strError);
			// A "0" error code replaces the looked-up text with a fixed network message.
			if (strError == "0")
			{
				strResult = "网络连接不稳定,到山顶上试一试!!!";
			}
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, _POPUP_UP_POS);
		}
	}

	//Join 2
	public void OnJoin2()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// Rejects the name if any entry of the sensitive-word list appears anywhere in it as a
		// substring; this runs before the empty-name check.
		for (int i = 0 ; i < PopupEditProfileEtc.SensitiveWords.Length ; i++)
		{
			if (m_joinInfo.m_name.IndexOf(@PopupEditProfileEtc.SensitiveWords[i]) != -1)
			{
				m_bShowInput = false;
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "你的输入中包含敏感词,请重新输入", OnSimpleReply, transform, -5f);
				return;
			}
		}


		// Validation
		if (m_joinInfo.m_name.Length <= 0)
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000001), OnSimpleReply, transform, -5f);
			return;
		}

		// No gender toggle in DISABLED state means none was picked.
		if (m_gender[0].controlState != UIButton.CONTROL_STATE.DISABLED && m_gender[1].controlState != UIButton.CONTROL_STATE.DISABLED)
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000002), OnSimpleReply, transform, -5f);
			return;
		}

		// Toggle 0 disabled gives gender 0, otherwise 1, matching OnGenderM and OnGenderF.
		m_joinInfo.m_gender				= (m_gender[0].controlState == UIButton.CONTROL_STATE.DISABLED) ? (short)0 :  (short)1;

		if (m_joinInfo.GetBirthdayCode().Length != 8)
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000003), OnSimpleReply, transform, -5f);
			return;
		}

		// Builds the birth date from the three stored strings via Tools.GetIntVal, with 0 as its
		// fallback argument, and requires an age of at least 18 from Tools.GetAge.
		System.DateTime dt = new System.DateTime(Tools.GetIntVal(m_joinInfo.m_birthdayY, 0), Tools.GetIntVal(m_joinInfo.m_birthdayM, 0), Tools.GetIntVal(m_joinInfo.m_birthdayD, 0));

		if (Tools.GetAge(dt) < 18)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "满18岁以上才能加入“暖暖哒”.", OnSimpleReply, transform, -5f);
			return;
		}

		
		// Region codes use -1 for "not chosen", as set by OnInputAddr1 and OnInputAddr2.
		if (m_joinInfo.m_addr1 == -1 || m_joinInfo.m_addr2 == -1)
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000004), OnSimpleReply, transform, -5f);
			return;
		}
			
		m_client.DoJoin2(m_joinInfo, OnJoin2Result);

		m_bShowInput			= false;
		PopupLoading.isRotation = true;
		Tools.ShowPopupLoadingStill(transform, _POPUP_UP_POS);
		StartCoroutine(coStopLoadingRotation());
	}

	public void OnJoin2Result(bool bSuccess, string strError)
	{
		// On success the fields reappear 0.3 s later; a failure opens an error popup, whose reply
		// brings them back.
		Tools.ClosePopupLoadingStill();
		
		if (bSuccess)
		{
			// The fields come back by timer here because no message popup is opened on success.
			StartCoroutine(coShowGUI());
			m_joinInfo.m_no			= m_myInfo.m_no;
			ShowStep(STEP_2);
		}
		else
		{
			Tools.ClosePopupLoadingStill();
			string strResult = Tools.GetErrorMsg(strError);
			if (strError == "0")
			{
				strResult = "网络连接不稳定,到山顶上试一试!!!";
			}
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, _POPUP_UP_POS);
		}
	}


	//Join 3
	public void OnJoin3()
	{
		int cnt = 0;
		for (int i =0; i < m_phoneNo.Length; i++)
		{
			char ch = m_phoneNo[i];

			if (ch >= '0' && ch <= '9')
			{
				cnt++;
			}
		}
		if (m_phoneNo.Length != 11 || cnt != 11 || m_phoneNo[0] != '1')
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000008), OnSimpleReply, transform, -5f);
			return;
		}

		// Only a minimum of 4 characters is checked here; the OnGUI field caps the code at 8.
		if (m_certificateNo.Length < 4)
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2000009), OnSimpleReply, transform, -5f);
			return;
		}

		m_client.DoSmsCertificate(m_joinInfo, m_phoneNo, m_certificateNo, OnJoin3Result);
		PopupLoading.isRotation = true;
		Tools.ShowPopupLoadingStill(transform, _POPUP_UP_POS);
		StartCoroutine(coStopLoadingRotation());
	}

	public void OnJoin3Result(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			m_bShowInput = false;
			string strResult = Tools.GetErrorMsg(1000002);

			// No reply callback is given, so input stays hidden while DoLogin runs and
			// OnLoginResult takes over.
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, null, transform, _POPUP_UP_POS);
			DoLogin();
		}
		else
		{
			Tools.ClosePopupLoadingStill();
			string strResult = Tools.GetErrorMsg(strError);
			if (strError == "0")
			{
				strResult = "网络连接不稳定,到山顶上试一试!!!";
			}
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, _POPUP_UP_POS);
		}
	}

	/// <summary>
	/// Skips SMS verification and logs in with the ID and password from the earlier steps.
	/// </summary>
	public void OnCancelJoin3()
	{
		PopupLoading.isRotation				= true;
		Tools.ShowPopupLoadingStill(transform, _POPUP_UP_POS);
		StartCoroutine(coStopLoadingRotation());
		DoLogin();
	}

	void DoLogin()
	{	
		// Reads the "id" entry from PlayerPrefs, keeps the current static value as the default,
		// and stores the result back in GameDefine.NO_GCM_REG_ID before using it for login.
		GameDefine.NO_GCM_REG_ID = PlayerPrefs.GetString("id", GameDefine.NO_GCM_REG_ID);
		m_client.DoLogin(m_joinInfo.m_ID, m_joinInfo.m_Pwd, GameDefine.NO_GCM_REG_ID, OnLoginResult);
	}

	/// <summary>
	/// Logs in with the received key on success and stores it in Setting without saving; on failure
	/// it falls back to the same PlayerPrefs value DoLogin uses.
	/// </summary>
	public void OnGetGCMKey(bool bSuccess, string strKey)
	{
		if (bSuccess)
		{
			m_setting.m_GCMRegKey = strKey;
			m_client.DoLogin(m_joinInfo.m_ID, m_joinInfo.m_Pwd, strKey, OnLoginResult);
		}
		else
		{
			GameDefine.NO_GCM_REG_ID = PlayerPrefs.GetString("id", GameDefine.NO_GCM_REG_ID);
			m_client.DoLogin(m_joinInfo.m_ID, m_joinInfo.m_Pwd, GameDefine.NO_GCM_REG_ID, OnLoginResult);
		}
	}

	public void OnLoginResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoadingStill();
		if (bSuccess)
		{
			// CloseAll only starts the close coroutine, so the settings below are saved and the
			// lobby requested before the object is destroyed 0.5 s later.
			CloseAll();
			m_setting.m_ID			= m_joinInfo.m_ID;
			m_setting.m_Pwd		= m_joinInfo.m_Pwd;
			m_setting.m_autoLogin	= 1;
			m_setting.Save();

			m_intro.ReadyGoLobby();
		}
		else
		{
			m_bShowInput = false;
			string strResult = Tools.GetErrorMsg(strError);
			if (strError == "0")
			{
				strResult = "网络连接不稳定,到山顶上试一试!!!";
			}
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strResult, OnSimpleReply, transform, _POPUP_UP_POS);
		}
	}

	public void OnInputBirthdayY()
	{
		MakeInputDefaultState();
		m_btnBirthdayY.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput			= false;
		UIScrollSelector popup = Tools.ShowSelector();
		popup.Set(CalenderDB.GetYearList(), OnSelectBirthdayY, transform, true, true);
		// The day list depends on the year too (February 29th), so the day is cleared as well.
		m_txtBirthdayD.Text		= string.Empty;
		m_joinInfo.m_birthdayD	= string.Empty;
	
	}

	/// <summary>
	/// A cancelled selection leaves the previous value; either way the buttons reset and the fields
	/// come back.
	/// </summary>
	public void OnSelectBirthdayY(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();
		
		if (bSelect)
		{
			m_joinInfo.m_birthdayY = strDesc;
						
			m_txtBirthdayY.Text	= m_joinInfo.m_birthdayY;
			
		}
		
		m_bShowInput			= true;
	}

	public void OnInputBirthdayM()
	{
		MakeInputDefaultState();
		m_btnBirthdayM.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput			= false;
		UIScrollSelector popup = Tools.ShowSelector();
		popup.Set(CalenderDB.GetMonthList(), OnSelectBirthdayM, transform, false, false);
		// Changing the month also clears the day, since the day list is built from year and month.
		m_txtBirthdayD.Text		= string.Empty;
		m_joinInfo.m_birthdayD	= string.Empty;
	}

	public void OnSelectBirthdayM(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();
		
		if (bSelect)
		{
			// The selector index is zero-based, so index 0 is stored as "01" and index 11 as "12".
			m_joinInfo.m_birthdayM = (seq + 1).ToString("00");
						
			m_txtBirthdayM.Text = m_joinInfo.m_birthdayM;
			
		}
		
		m_bShowInput= true;
	}

	public void OnInputBirthdayD()
	{
		// Only the month is required here; the year is passed through Tools.GetIntVal with 0 as
		// its fallback argument, even if none has been picked.
		if (m_joinInfo.m_birthdayM == null || m_joinInfo.m_birthdayM.Length == 0)
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(	UICommonPopupSmall.POPUP_TYPE.PT_OK,
												Tools.GetErrorMsg(2000006),
												OnSimpleReply, transform, -5f);
			return;
		}
		
		MakeInputDefaultState();
		m_btnBirthdayD.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput			= false;
		UIScrollSelector popup	= Tools.ShowSelector();
		popup.Set(CalenderDB.GetDateList(Tools.GetIntVal(m_joinInfo.m_birthdayY, 0), Tools.GetIntVal(m_joinInfo.m_birthdayM, 0)), OnSelectBirthdayD, transform, false, true);
	}

	public void OnSelectBirthdayD(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();
		if (bSelect)
		{
			// Days are stored the same way, so index 0 becomes "01" and index 30 becomes "31".
			m_joinInfo.m_birthdayD = (seq + 1).ToString("00");
						
			m_txtBirthdayD.Text = m_joinInfo.m_birthdayD;
			
		}
		
		m_bShowInput			= true;
	}
	public void OnInputAddr1()
	{
		// Picking a new first-level region clears both levels, because the second-level list
		// depends on the first.
		m_joinInfo.m_addr1		= -1;
		m_joinInfo.m_addr2		= -1;
		
		m_txtLocation1.Text	= string.Empty;
		m_txtLocation2.Text	= string.Empty;
		
		MakeInputDefaultState();
		m_btnLocation1.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput			= false;
		UIScrollSelector popup	= Tools.ShowSelector();
		popup.Set(m_global.m_address.GetAddressList1(), OnSelectAddr1, transform, false, true);
	}

	public void OnSelectAddr1(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();
		if (bSelect)
		{
			// The selector index itself is stored as the region code, and the same index is used
			// to look up its display name.
			m_joinInfo.m_addr1 = (short)seq;
						
			m_txtLocation1.Text = m_global.m_address.GetAddr1(seq);

		}
		
		m_bShowInput			= true;
	}

	public void OnInputAddr2()
	{
		// The second level needs a first-level choice, since its list comes from
		// GetAddressList2(m_addr1).
		if (m_joinInfo.m_addr1 == -1)
		{
			m_bShowInput			= false;
			Tools.ShowCommonPopupSmall(	UICommonPopupSmall.POPUP_TYPE.PT_OK,
												Tools.GetErrorMsg(2000007),
												OnSimpleReply, transform, -5f);
			return;
		}

		m_joinInfo.m_addr2		= -1;

		m_txtLocation2.Text	= string.Empty;

		MakeInputDefaultState();
		m_btnLocation2.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput			= false;
		UIScrollSelector popup	= Tools.ShowSelector();
		popup.Set(m_global.m_address.GetAddressList2(m_joinInfo.m_addr1), OnSelectAddr2, transform, false, true);
	}

	public void OnSelectAddr2(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();
		if (bSelect)
		{
			m_joinInfo.m_addr2 = (short)seq;
						
			m_txtLocation2.Text = m_global.m_address.GetAddr2(m_joinInfo.m_addr1, seq);

		}
		
		m_bShowInput			= true;
	}
	/// <summary>
	/// Marks toggle 0 as chosen and clears toggle 1, so at most one toggle is ever DISABLED.
	/// </summary>
	public void OnGenderM()
	{
		m_gender[0].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_gender[1].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_joinInfo.m_gender				= 0;
	}

	public void OnGenderF()
	{
		m_gender[1].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_gender[0].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_joinInfo.m_gender				= 1;
	}

	/// <summary>
	/// Escape asks to quit only on step 0; on later steps it does nothing.
	/// </summary>
	public override void OnEscape()
	{
		if (m_step == STEP_0)
		{
			OnBack();
		}
	}

	IEnumerator coStopLoadingRotation()
	{
		yield return new WaitForSeconds(0.5f);
		PopupLoading.isRotation = false;
	}

	/// <summary>
	/// The countdown runs every frame, and time starts at 0, so before any SMS is sent the first
	/// branch keeps the wait display hidden and the resend button enabled.
	/// </summary>
	private void Update()
	{
		time -= Time.deltaTime;

		if (time <= 0)
		{
			m_wait.gameObject.SetActive(false);
			m_btnReSendMessage.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			return ;
		}

		bool showCipher = false;

		// Index 1 is handled before index 0. Once any index yields a nonzero value, later ones
		// stay shown, so a zero at index 1 is hidden while a zero at index 0 after a nonzero index
		// 1 is shown.
		for (int i=1; i>=0; i--)
		{
			int cipherNumber = Tools.GetCipherNum((int)time, i);
			
			if (cipherNumber != 0)
			{
				showCipher = true;
			}
			
			m_num[i].Hide(showCipher == false);
			m_num[i].PlayAnim(0, cipherNumber);
		}
	}
}
