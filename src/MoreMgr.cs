/*
 * Hosts the "more" menu: a tab selector plus one MoreUIMgr page per mode, held in m_uiMgr and
 * indexed by mode. Start links the selector back to this object and registers it with GlobalMgr's
 * popup list; the selector's tabs then call OnSelect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreMgr : UIPopup
{
	// background
	public PackedSprite m_bg;

	// selector
	public UIMoreSelector m_selector;

	private const int BTN_OFF = 0;
	private const int BTN_ON = 1;

	/// <summary>
	/// -1 means the selector alone is shown and no page is open; OnBack uses it to choose between
	/// leaving the scene and closing a page.
	/// </summary>
	public const int MODE_SELECT = -1;

	public const int MODE_ACCOUNT = 0;
	public const int MODE_SETTING = 1;
	public const int MODE_BLOCKED_FRIEND = 2;
	public const int MODE_NOTICE = 3; // 공지
	public const int MODE_FAQ = 4; // FAQ
	public const int MODE_QNA = 5; // 1:1문의
	public const int MODE_EVENT = 6; // 이벤트정보
	public const int MODE_CANDY_SHOP = 7; // Candy Shop

	public const int MAX_MODE_COUNT = 7;

	public MoreUIMgr[] m_uiMgr = new MoreUIMgr[MAX_MODE_COUNT];
	public int m_curMode = MODE_SELECT;
	
	GlobalMgr m_global;

	void Start()
	{
		m_global = GlobalMgr.instance;

		// selector
		m_selector.Init(this);

		m_curMode = MODE_SELECT;

		// popup mgr
		m_global.AddPopup(this);
	}

	public void OnSelect(int mode)
	{
		StartCoroutine(onSelect(mode));
	}

	IEnumerator onSelect(int mode)
	{
		if (mode == MODE_SELECT)
		{
			m_uiMgr[m_curMode].Show(false);
			m_curMode = mode;
		}
		else
		{
			m_curMode = mode;
			// This 0.1 s wait equals UIMoreSelector.ANI_TIME, the delay the selector waits before
			// it deactivates itself.
			yield return new WaitForSeconds(0.1f);

			for (int seq = 0; seq < MAX_MODE_COUNT; seq++)
			{
				// Every page gets a call, so the chosen page opens and the others are told to
				// hide.
				m_uiMgr[seq].Show(seq == m_curMode);
			}
		}
	}

	public override void OnEscape()
	{
		OnBack();
	}

	public void OnBack()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		if (m_curMode == MODE_SELECT)
			m_global.GoPrevScene();
		else
			OnSelect(MODE_SELECT);
	}
}
