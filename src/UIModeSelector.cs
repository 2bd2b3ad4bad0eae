/*
 * Three radio buttons for the game mode. Each is wired to one of OnSelect0 to OnSelect2, which
 * forward the index to LobbyMgr and save it as the last selected mode. SetMgr must be called
 * before any selection, because OnSelect uses m_lobbyMgr directly.
 */
using UnityEngine;

public class UIModeSelector : MonoBehaviour
{
	private bool m_bInit = false;
	private Setting m_setting;

	public UIButton[] m_radio = new UIButton[3];
	
	private int m_selectedMode = -1;
	
	public int GetSelectedMode()
	{
		return m_selectedMode;
	}

	private LobbyMgr m_lobbyMgr;
	public void SetMgr(LobbyMgr mgr)
	{
		m_lobbyMgr = mgr;
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// The m_bInit guard lets OnSelect call Init before Start without wiring the buttons twice. The
	/// method names are built as "OnSelect" plus the index, which must match the three wrappers.
	/// </summary>
	private void Init()
	{
		m_setting = Setting.instance;

		if (m_bInit == true)
		{
			return;
		}

		for (int i = 0; i < 3; i++)
		{
			m_radio[i].scriptWithMethodToInvoke = this;
			m_radio[i].methodToInvoke = "OnSelect" + i;
		}

		m_bInit = true;
	}

	public void OnSelect(int selected, bool bEffect = true)
	{
		Init();
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_TAB);
		
		m_lobbyMgr.OnSelectMode(selected, bEffect);
		
		m_setting.m_lastSelectedMode = selected;
		m_setting.Save();
	}

	public void OnSelect0()
	{
		OnSelect(0);
	}

	public void OnSelect1()
	{
		OnSelect(1);
	}

	public void OnSelect2()
	{
		OnSelect(2);
	}
}
