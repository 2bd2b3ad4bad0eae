/*
 * Settings page of the "more" menu. Init fills the version texts and toggle states from Config and
 * Setting and wires each toggle and button to a handler by name. It runs in Start and again each
 * time Show(true) opens the page, so the toggles show the saved Setting. Each toggle handler
 * copies the toggle's StateNum into Setting and saves, and the two message toggles also send the
 * settings to the server. Logout first asks yes or no, then logs out, shows loading and, after 0.5
 * s, clears the scene history and goes to Intro.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISettingMgr : MoreUIMgr
{
	public UIButton m_btnClose;

	public SpriteText m_txtClientVersion;
	public SpriteText m_txtNewVersion;
	public UIStateToggleBtn m_checkBGM;
	public UIStateToggleBtn m_checkEffect;
	public UIStateToggleBtn m_checkVibrate;
	public UIStateToggleBtn m_checkMessageAll;
	public UIStateToggleBtn m_checkMessageChat;
	public PopupWithdraw m_popupWithdraw;
	public UIButton m_btnGoHomePage;

	GlobalMgr m_global;
	Config m_config;
	Setting m_setting;
	ClientMgr m_client;

	void Start()
	{
		Init();
	}

	public void Init()
	{
		m_config = Config.instance;
		m_setting = Setting.instance;
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_txtClientVersion.Text = m_config.GetClientVersionString();
		m_txtNewVersion.Text = m_config.GetAvailableVersionString();

		m_checkBGM.SetState(m_setting.m_BGM);
		m_checkEffect.SetState(m_setting.m_effect);
		m_checkVibrate.SetState(m_setting.m_vibrate);

		m_checkMessageAll.SetState(m_setting.m_messageAll);
		m_checkMessageChat.SetState(m_setting.m_messageChat);

		m_checkBGM.scriptWithMethodToInvoke = this;
		m_checkEffect.scriptWithMethodToInvoke = this;
		m_checkVibrate.scriptWithMethodToInvoke = this;
		m_checkMessageAll.scriptWithMethodToInvoke = this;
		m_checkMessageChat.scriptWithMethodToInvoke = this;
		m_btnGoHomePage.scriptWithMethodToInvoke = this;

		m_checkBGM.methodToInvoke = "OnCheckBGM";
		m_checkEffect.methodToInvoke = "OnCheckEffect";
		m_checkVibrate.methodToInvoke = "OnCheckVibrate";
		m_checkMessageAll.methodToInvoke = "OnCheckMessageAll";
		m_checkMessageChat.methodToInvoke = "OnCheckMessageChat";
		m_btnGoHomePage.methodToInvoke = "OnGoHomepage";

		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}

	public override void Show(bool bShow)
	{
		if (bShow == true)
		{
			GlobalMgr.instance.AddPopup(this);
			gameObject.SetActive(true);
			Init();
			GetComponent<Animation>().Play("Appear4Way");
		}
		else if (gameObject.activeInHierarchy)
			StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		GlobalMgr.instance.PopPopup();

		GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		
		gameObject.SetActive(false);
	}

	public void OnCheckVibrate()
	{
		m_setting.m_vibrate = m_checkVibrate.StateNum;
		m_setting.Save();
	}

	public void OnCheckMessageAll()
	{
		m_setting.m_messageAll = m_checkMessageAll.StateNum;

		// Chat messages depend on all messages: turning all off also turns chat off, so all=1,
		// chat=1 becomes all=0, chat=0.
		if (m_setting.m_messageAll == 0)
		{
			m_setting.m_messageChat = 0;
			m_checkMessageChat.SetState(0);
		}

		m_setting.Save();
		m_client.DoUpdateMsgSetting(m_global.m_myInfo, m_global.m_myCharInfo, m_setting, null);
	}

	public void OnCheckMessageChat()
	{
		m_setting.m_messageChat = m_checkMessageChat.StateNum;

		// This is the reverse rule: turning chat on while all is off also turns all on, giving
		// all=1, chat=1.
		if (m_setting.m_messageChat == 1 && m_setting.m_messageAll == 0)
		{
			m_setting.m_messageAll = 1;
			m_checkMessageAll.SetState(1);
		}

		m_setting.Save();
		m_client.DoUpdateMsgSetting(m_global.m_myInfo, m_global.m_myCharInfo, m_setting, null);
	}

	public void OnCheckBGM()
	{
		m_setting.m_BGM = m_checkBGM.StateNum;
		m_setting.Save();

		// BGM is applied again right away, while the effect and vibrate toggles are only saved.
		Tools.SetBGM();
	}

	public void OnCheckEffect()
	{
		m_setting.m_effect = m_checkEffect.StateNum;
		m_setting.Save();
	}

	public void OnLogout()
	{
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(ErrorMsg.ERROR.ER_2900000), OnLogoutResult, transform, -1f);
	}

	public void OnLogoutResult(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch (answer)
		{
			// Only a yes answer acts; no closes the question and leaves the user logged in.
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES: StartCoroutine(DoLogout()); break;
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO: break;
		}
	}

	IEnumerator DoLogout()
	{
		Tools.Logout();

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		yield return new WaitForSeconds(0.5f);

		m_global.ClearSceneHistory();
		m_global.GoScene("Intro");
	}

	public void OnWithdraw()
	{
	}

	public void OnGoHomepage()
	{
		Application.OpenURL("http://" + ServerInfo.HOST + "/Intro/intro.php");
	}

	public override void OnEscape()
	{
		OnClose();
	}

	public void OnClose()
	{
		MoreMgr mgr = Camera.main.GetComponent<MoreMgr>();

		if (mgr == null)
		{
			Show(false);
			return;
		}

		mgr.OnBack();
	}
}
