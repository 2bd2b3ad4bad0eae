/*
 * Pause overlay for GameMgr. ShowPopup wires the buttons, stores the game and activates the
 * object, ignoring repeat calls while shown. Each button plays a click and then hands off to
 * GameMgr.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour
{
	public UIButton	m_btnRetire;
	public UIButton	m_btnResume;

	GameMgr		m_gameMgr;

	bool		m_bShow = false;

	void Init()
	{
		m_btnRetire.scriptWithMethodToInvoke = this;
		m_btnResume.scriptWithMethodToInvoke = this;
		
		m_btnRetire.methodToInvoke = "OnRetire";
		m_btnResume.methodToInvoke = "OnResume";
	}
	
	public void ShowPopup( GameMgr gameMgr )
	{
		if( m_bShow )	return;
		
		Init();
		
		m_gameMgr = gameMgr;
		
		Show(true);
	}
	
	void Show(bool bShow)
	{
		m_bShow = bShow;
		
		gameObject.SetActive(m_bShow);
	}

	public void OnRetire()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_gameMgr.OnRetire();
	}

	public void OnRetry()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_gameMgr.OnRetry();
	}

	public void OnResume()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		// Hidden before GameMgr resumes, so a later pause can show it again.
		Show(false);		
		m_gameMgr.OnResume();
	}
}
