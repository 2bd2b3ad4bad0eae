/*
 * One-to-one inquiry page of the "more" menu. Show(true) registers it as a popup, resets the form
 * and plays its appear animation. After 0.5 s it measures the two text sprites into GUI rects and
 * sets m_bShowInput, which lets OnGUI draw title and content fields over them. The code button
 * opens a scroll selector of inquiry codes. OK checks that title and content are not empty, then
 * sends m_info through ClientMgr behind a loading popup. The fields are hidden while a message or
 * the selector is open and come back 0.3 s after a message is answered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIQnaMgr : MoreUIMgr
{
	public const int INPUT_NONE = -1;
	public const int INPUT_CODE = 0;
	public const int INPUT_TITLE = 1;
	public const int INPUT_CONTENT = 2;
	public const int MAX_INPUT = 3;
	
	public UIButton[] m_btnInput = new UIButton[MAX_INPUT];

	public SpriteText[] m_txt = new SpriteText[MAX_INPUT];
	public UIButton m_btnClose;
	public UIButton m_btnOK;

	GlobalMgr m_global;
	ClientMgr m_client;
	UserInfo m_myInfo;
	
	CodeTable m_code;
	QnAInfo m_info = new QnAInfo();
	int m_inputMode = INPUT_NONE;
	int m_maxLen;

	// GUI input
	public SimpleSprite m_textAreaTitle;
	public SimpleSprite m_textAreaContent;
	Rect m_rcTitleArea = new Rect();
	Rect m_rcContentArea = new Rect();
	/// <summary>
	/// Gates OnGUI: while false, no text fields are drawn, and m_info keeps whatever was typed.
	/// </summary>
	bool m_bShowInput;
	private GUISkin m_guiSkin;

	void Start()
	{
		GUISkinManager mgr = GUISkinManager.GetMgr();
		m_guiSkin = mgr.m_skinInput;
	}

	public override void Show(bool bShow)
	{
		if (bShow)
		{
			GlobalMgr.instance.AddPopup(this);
			gameObject.SetActive(true);
			Init();
			GetComponent<Animation>().Play("Appear4Way");

			StartCoroutine(showInputField());
		}
		else if (gameObject.activeInHierarchy)
			StartCoroutine(coClose());
	}

	IEnumerator showInputField()
	{
		yield return new WaitForSeconds(0.5f);

		// The rects are taken after the 0.5 s wait, so they match where the sprites sit once
		// Appear4Way has had time to play.
		m_rcTitleArea = Tools.GetSpriteGUIRect(m_textAreaTitle);
		m_rcContentArea = Tools.GetSpriteGUIRect(m_textAreaContent);

		m_bShowInput = true;
	}

	void OnGUI()
	{
		if (m_bShowInput == false)
			return;

		GUI.skin = m_guiSkin;

		// The fields write straight back into m_info, which is what OnRegistClick checks and
		// sends.
		m_info.m_strTitle = GUI.TextField(m_rcTitleArea, m_info.m_strTitle);
		m_info.m_strContent = GUI.TextArea(m_rcContentArea, m_info.m_strContent);
	}

	IEnumerator coClose()
	{
		// The popup is popped at once and the fields vanish before the 0.5 s disappear animation,
		// so no input is drawn over a closing page.
		GlobalMgr.instance.PopPopup();

		m_bShowInput = false;

		GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		
		gameObject.SetActive(false);
	}

	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_myInfo = m_global.m_myInfo;
		m_code = m_global.m_codeTable;

		m_info.Init();

		m_btnInput[INPUT_CODE].scriptWithMethodToInvoke = this;
		m_btnInput[INPUT_CODE].methodToInvoke = "OnClickInputCode";

		m_inputMode = INPUT_NONE;

		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnRegistClick";

		UpdateText(MAX_INPUT);

		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}

	public void OnRegistClick()
	{
		// The fields are hidden before any message popup appears. Each message shown here ends in
		// OnSimpleReply, which turns them back on.
		m_bShowInput = false;

		if (m_info.m_strTitle.Length <= 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(ErrorMsg.ERROR.ER_2900100), OnSimpleReply, transform, _POPUP_UP_POS);
			return;
		}

		if (m_info.m_strContent.Length <= 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(ErrorMsg.ERROR.ER_2900101), OnSimpleReply, transform, _POPUP_UP_POS);
			return;
		}

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);

		m_client.DoRegistQnA(m_info, OnRegistResult);
	}

	public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coShowGUI());
	}

	IEnumerator coShowGUI()
	{
		yield return new WaitForSeconds(0.3f);

		m_bShowInput = true;
	}

	public void OnRegistResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		m_bShowInput = false;

		if (bSuccess)
		{
			// On success m_info is reset with Init before the confirmation is shown.
			m_info.Init();

			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(2900102), OnSimpleReply, transform, _POPUP_UP_POS);

		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), OnSimpleReply, transform, _POPUP_UP_POS);
		}
	}

	void Update()
	{
		CheckKeyboard();
	}

	void UpdateText(int index)
	{
		switch (index)
		{
			case INPUT_CODE:
				m_txt[INPUT_CODE].Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_QNA, m_info.m_code);
				break;

			default:
				m_txt[INPUT_CODE].Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_QNA, m_info.m_code);
				break;
		}
	}

	void MakeInputDefaultState()
	{
		for (int i = 0; i < MAX_INPUT; i++)
		{
			// Null slots are skipped, so an unassigned button in m_btnInput is allowed.
			if (m_btnInput[i] == null)
				continue;

			m_btnInput[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}

	public void OnClickInputCode()
	{
		MakeInputDefaultState();

		m_inputMode = INPUT_CODE;
		m_btnInput[m_inputMode].SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput = false;
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_QNA), OnSelectCode, transform, false);
	}

	public void OnSelectCode(bool bSelect, int code, string strDesc)
	{
		m_bShowInput = true;

		MakeInputDefaultState();

		// If the selector is dismissed without a choice, the earlier code and its text stay as
		// they were.
		if (bSelect == true)
		{
			m_info.m_code = code;
			UpdateText(INPUT_CODE);
		}
	}

	public void OnClickInputTitle()
	{
		MakeInputDefaultState();

		m_inputMode = INPUT_TITLE;
		m_btnInput[m_inputMode].SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_maxLen = 20;	
	}

	public void OnClickInputContent()
	{
		MakeInputDefaultState();

		m_inputMode = INPUT_CONTENT;
		m_btnInput[m_inputMode].SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_maxLen = 310;
	}

	public void CheckKeyboard()
	{
	}

	IEnumerator closePage()
	{
		yield return new WaitForSeconds(0.3f);

		gameObject.SetActive(false);
	}

	public override void OnEscape()
	{
		OnClose();
	}

	public void OnClose()
	{
		MoreMgr mgr = Camera.main.GetComponent<MoreMgr>();

		// With no MoreMgr on the main camera, the page hides itself. With one, OnBack returns the
		// menu to the selector, which hides this page through Show(false).
		if (mgr == null)
		{
			Show(false);
			return;
		}

		mgr.OnBack();
	}
}
