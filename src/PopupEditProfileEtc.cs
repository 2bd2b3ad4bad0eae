using UnityEngine;
using System.Collections;

/// <summary>
/// Edits the self-introduction in an IMGUI text area over m_textArea. Text holding a sensitive
/// word is refused; OK sends DoUpdateProfileETC and the profile refreshes.
/// </summary>
public class PopupEditProfileEtc : UIPopup
{
	const int MAX_LENGTH = 300;

	/// <summary>
	/// Words refused in member texts (also the join name).
	/// </summary>
	public static string[] SensitiveWords = { "傻逼", "操你", "他妈的", "色情", "赌博", "毒品", "嫖娼", "援交" };

	public GameObject m_goPopup;
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	public SimpleSprite m_textArea;

	GlobalMgr m_global;
	Profile m_profile;
	UIProfile m_uiProfile;
	GUISkin m_guiSkin;

	// Cleared while a message or the loading popup is up, which the text area would cover.
	bool m_bShowInput;
	Rect m_rcTextArea = new Rect();
	string m_inputString = string.Empty;

	public void Show(Profile profile, Transform transParent, float zDelta, UIProfile uiProfile)
	{
		m_global = GlobalMgr.instance;
		m_profile = profile;
		m_uiProfile = uiProfile;
		m_guiSkin = GUISkinManager.GetMgr().m_skinInput;

		if (profile.m_etc != null)
		{
			m_inputString = profile.m_etc;
		}

		gameObject.name = "PopupEditProfileEtc";
		transform.position = new Vector3(0f, 0f, transParent.position.z + zDelta);

		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnOK";
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnCancel.methodToInvoke = "OnCancel";

		m_global.AddPopup(this);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		StartCoroutine(coOpen());
	}

	IEnumerator coOpen()
	{
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		yield return new WaitForSeconds(0.5f);

		m_rcTextArea = Tools.GetSpriteGUIRect(m_textArea);
		m_bShowInput = true;
	}

	void OnGUI()
	{
		if (m_bShowInput == false)
		{
			return;
		}

		GUI.skin = m_guiSkin;
		m_inputString = GUI.TextArea(m_rcTextArea, m_inputString, MAX_LENGTH);
	}

	public void OnOK()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_bShowInput = false;

		for (int i = 0; i < SensitiveWords.Length; i++)
		{
			if (m_inputString.IndexOf(SensitiveWords[i]) != -1)
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "你的输入中包含敏感词,请重新输入", OnErrorReply, transform, _POPUP_UP_POS);
				return;
			}
		}

		m_profile.m_etc = m_inputString;

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_global.GetClientMgr().DoUpdateProfileETC(m_profile, OnUpdateResult);
	}

	public void OnUpdateResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			Close();
			m_uiProfile.RefreshAll();
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), OnErrorReply, transform, _POPUP_UP_POS);
		}
	}

	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coShowGUI());
	}

	IEnumerator coShowGUI()
	{
		// Lets the small popup close before the text area is drawn again.
		yield return new WaitForSeconds(0.3f);
		m_bShowInput = true;
	}

	public void OnCancel()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Close();
	}

	void Close()
	{
		m_bShowInput = false;
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();

		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}

	public override void OnEscape()
	{
		Close();
	}
}
