/*
 * Tab bar of the "more" menu. Init points tab i at a method named OnSelect_i and the profile tab
 * at OnSelect_Profile. Tabs 0 to 6 play the button sound and pass their index to MoreMgr.OnSelect,
 * while tab 7 opens the candy shop popup instead of changing mode. Start loads the user's own
 * thumbnail and shows or hides tab 7 from a stored preference.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIMoreSelector : MonoBehaviour
{
	public const float ANI_TIME = 0.1f;
	
	MoreMgr m_mgr;

	public Transform m_layerProfile;
	public FadeEffector m_effector;
	/// <summary>
	/// Holds one more slot than MAX_MODE_COUNT, so indices 0 to 7 hold the tabs for modes 0 to 7.
	/// </summary>
	public UIButton[] m_tab = new UIButton[MoreMgr.MAX_MODE_COUNT + 1];
	public UIButton m_tabProfile;
	public UIThumbNail m_thumbNail;
	int m_curMode;

	GlobalMgr m_global;
	UserInfo m_myInfo;

	// Use this for initialization
	void Start()
	{
		m_global = GlobalMgr.instance;
		m_myInfo = m_global.m_myInfo;

		m_thumbNail.Set(m_myInfo.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL));

		string popup = PlayerPrefs.GetString("candypopup");

		// Only the stored string "0" hides the candy shop tab; any other value, or no stored
		// value, shows it.
		if(popup.CompareTo("0") == 0)
		{
			m_tab[7].gameObject.SetActive(false);
		}
		else
		{
			m_tab[7].gameObject.SetActive(true);
		}
	}

	public void Init(MoreMgr mgr)
	{
		m_mgr = mgr;

		// Tab i calls OnSelect_i by name, so a handler method must exist for every tab, the candy
		// shop's tab 7 included.
		for (int i = 0; i < m_tab.Length; i++)
		{
			m_tab[i].scriptWithMethodToInvoke = this;
			m_tab[i].methodToInvoke = "OnSelect_" + i;
		}

		m_tabProfile.scriptWithMethodToInvoke = this;
		m_tabProfile.methodToInvoke = "OnSelect_Profile";
	}

	public void OnSelect(int mode)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_curMode = mode;

		m_mgr.OnSelect(mode);
	}

	public void OnSelect_0()
	{
		OnSelect(0);
	}

	public void OnSelect_1()
	{
		OnSelect(1);
	}

	public void OnSelect_2()
	{
		OnSelect(2);
	}

	public void OnSelect_3()
	{
		OnSelect(3);
	}

	public void OnSelect_4()
	{
		OnSelect(4);
	}

	public void OnSelect_5()
	{
		OnSelect(5);
	}

	public void OnSelect_6()
	{
		OnSelect(6);
	}

	public void OnSelect_7()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupCandyShop(transform, -10);
	}

	public void OnSelect_Profile()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// The user's own number goes into m_showProfile before the scene change, so the profile
		// scene is given this user.
		m_global.m_showProfile.m_no = m_myInfo.m_no;
		m_global.GoScene(GameDefine.MENU_SCENE_NAME[(int) GameDefine.SCENE_TYPE.SCENE_PROFILE]);
	}

	public void OnProfileClose()
	{
		m_thumbNail.Set(m_myInfo.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL));
	}

	public void Show(bool bShow)
	{
		if (bShow)
		{
			gameObject.SetActive(bShow);
		}
		else
		{
			// Showing happens at once, while hiding first waits ANI_TIME.
			StartCoroutine(show(bShow));
		}
	}

	IEnumerator show(bool bShow)
	{
		yield return new WaitForSeconds(ANI_TIME);
		gameObject.SetActive(bShow);
	}
}
