/*
 * Runs a six-page tutorial overlay. Each tap on the next button advances m_curStep, fades out the
 * previous page and fades in the new one, and the button only returns after a minimum delay. Pages
 * 1 and 4 also open and close the game-mode UI given by SetSilverMode, which must be called before
 * the second page. After the last page the tutorial marks itself as seen in settings and on the
 * server, shows a popup and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialMgr : MonoBehaviour {
	const int MAX_TUTORIAL_STEP = 6;
	const float MIN_SHOW_TIME = 2.0f;
	const float FADE_TIME = 0.2f;
	const float BUTTON_FADE_TIME = 1.75f;

    public FadeInOutLoop m_aniButton;
    public UIButton m_btnNext;
	public FadeEffector[] m_step = new FadeEffector[ MAX_TUTORIAL_STEP ];

	private Setting m_setting;
	private GlobalMgr m_global;
	private ClientMgr m_client;
	private Vector3[] m_posButton = new Vector3[ MAX_TUTORIAL_STEP ];

	/// <summary>
	/// Starts at -1 so the first OnNext, called from Start, shows page 0.
	/// </summary>
	private int m_curStep = -1;

	// Use this for initialization
	void Start() {
		Init();
		m_aniButton.Init();
		for( int i = 0; i < MAX_TUTORIAL_STEP; i++ ) {
			m_step[ i ].gameObject.SetActive( false );
		}

		m_btnNext.scriptWithMethodToInvoke = this;
		m_btnNext.methodToInvoke = "OnNext";
		OnNext();
	}

	private void Init() {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_setting = Setting.instance;

		m_posButton[ 0 ] = new Vector3( 2.0f, 2.0f, 0 );
		m_posButton[ 1 ] = new Vector3( 0.0f, 0.6f, 0 );
		m_posButton[ 2 ] = new Vector3( 0.0f, -3.3f, 0 );
		m_posButton[ 3 ] = new Vector3( 0.0f, 0.2f, 0 );

		m_posButton[ 4 ] = new Vector3( 0.0f, 0.2f, 0 );
		m_posButton[ 5 ] = new Vector3( 0.0f, 0.0f, 0 );
		
		transform.position = new Vector3( 0, 0, -90 );

		name = "Tutorial";
	}

	public void OnEmpty() {
		//do nothing
	}

	private UIGameMode m_uiGameMode;
	private LobbyMgr m_lobbyMgr;

	public void SetSilverMode( UIGameMode uiGameMode, LobbyMgr lobby ) {
		m_uiGameMode = uiGameMode; 
		m_lobbyMgr = lobby;
	}

	public void OnNext() {
		m_curStep++;
		if (m_curStep == 1)
		{
			m_uiGameMode.Show( true, m_lobbyMgr, true);
      	  }
		if (m_curStep == 4)
		{
			m_uiGameMode.Show( false, m_lobbyMgr, true);
      	  }
		if( m_curStep >= MAX_TUTORIAL_STEP ) {
			// Rewired to the no-op so that taps during the closing fade cannot advance past the
			// end.
			m_btnNext.methodToInvoke = "OnEmpty";
            m_setting.m_showTutorial = 1;
            m_setting.Save();
            StartCoroutine( close() );
			return;
		}

		StartCoroutine( nextStep() );
	}

	IEnumerator close() {
		m_global.m_myCharInfo.m_needShowTutorial = false;
		m_client.DoSetTutorialNoShow();

		// m_curStep is 6 here, so this fades out page 5.
		int prevStep = m_curStep - 1;
		if( prevStep >= 0 ) {
			m_step[ prevStep ].FadeOut( m_step[ prevStep ].transform, FADE_TIME );
			yield return new WaitForSeconds( FADE_TIME );
		}

		Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg( -9900000 ), null, transform, -3.0f );

		DestroyImmediate( gameObject, false );
	}

	IEnumerator nextStep() {
		m_aniButton.StopAni();
		// Hidden until the new page has shown for MIN_SHOW_TIME, so pages cannot be skipped faster
		// than that.
		m_btnNext.gameObject.SetActive( false );
		int prevStep = m_curStep - 1;
		if( prevStep >= 0 ) {
			m_step[ prevStep ].FadeOut( m_step[ prevStep ].transform, FADE_TIME );
			yield return new WaitForSeconds( FADE_TIME );
		}

		for( int step = 0; step < MAX_TUTORIAL_STEP; step++ ) {
			// Deactivates the page that just faded out and every other page except the current
			// one.
			m_step[ step ].gameObject.SetActive( step == m_curStep );
		}

		m_step[ m_curStep ].FadeIn( m_step[ m_curStep ].transform, FADE_TIME );
		yield return new WaitForSeconds( MIN_SHOW_TIME );

		m_btnNext.gameObject.SetActive( true );
		// The button position comes from the per-page table filled in Init.
		m_aniButton.transform.localPosition = m_posButton[ m_curStep ];
		m_aniButton.StartAni( BUTTON_FADE_TIME );
	}
}
