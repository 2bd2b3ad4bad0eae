/*
 * Drives the lobby scene. Start plays the lobby music, starts the heartbeat, wires the mode
 * selector and may open the message box. It then either hands off to the tutorial, or reselects
 * the last mode and begins NextPopup, a chain of review, super invite and gift popups that ends in
 * a delayed memory clear. Update calls Tools.ClearMemory each time the ten-second timer, set in
 * Start, at a pause event or at the last clear, runs out. The mode panels call back through
 * OnSelectMode and ShowStartFX, and static fields carry the chosen mode, prices and codes beyond
 * this scene.
 */
using UnityEngine;
using System.Collections;

public class LobbyMgr : MonoBehaviour {

	public delegate void delPopupClose();

	private GlobalMgr			m_global;

	public UIModeSelector		m_modeSelector;			// 모드 선택 스프라이트들의 부모
	
	/// <summary>
	/// One panel per game mode, shown or hidden together by OnSelectMode; index 0 is the one handed
	/// to the tutorial as the silver panel.
	/// </summary>
	public UIGameMode[]			m_uiMode = new UIGameMode[3];

	public PopupMsgBox			m_popupMsgBox;
	
	private const int POPUP_SEQ_NONE            = -1;
	private const int POPUP_SEQ_REVIEW          = 0;
	private const int POPUP_SEQ_SUPER_INVITE    = 1;
	private const int POPUP_SEQ_GIFT            = 2;
    private const int MAX_POPUP_SEQ             = 3;

    /// <summary>
    /// Position in the popup sequence; -1 means not started, so the first NextPopup call lands on
    /// the review step.
    /// </summary>
    private int m_checkPopupIndex = POPUP_SEQ_NONE;

	private Setting				m_setting;

	public PackedSprite			m_fxStart;

	
	/// <summary>
	/// Static, so these outlive the lobby scene: a gold start writes model 1 with both prices and
	/// codes, a VIP start writes model 2 with codes only, and a silver start writes only model 0,
	/// leaving price and info as the previous start left them.
	/// </summary>
	public static int model = 0;
	/// <summary>
	/// Static, so Start opens the message box by itself at most once per process, on the first
	/// lobby Start that finds gifts waiting.
	/// </summary>
	public static bool startgame = true;
	public static int[] price = new int[2];
	public static int[] info = new int[2];
	
	private void Start () {

		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;

		PopupLoading.isRotation = false;
		
		Tools.PlayBGM((int)GameDefine.BGM_TYPE.LOBBY);
		
		HeartBeat heartBeater = Tools.GetHeartBeater();
		heartBeater.StartBeat();
		
		m_modeSelector.SetMgr(this);
		
		m_popupMsgBox.SetGiftCount(m_global.m_msgBoxList.m_showCount);

		if (m_global.m_msgBoxList.m_showCount > 0 && startgame)
		{
			startgame = false;
			
			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
			
			m_popupMsgBox.Show();
		}

		m_fxStart.gameObject.SetActive(false);

        m_checkPopupIndex = POPUP_SEQ_NONE;

		// On the tutorial path Start neither restores the last selected mode nor begins the popup
		// chain.
		if (m_global.m_myCharInfo.m_needShowTutorial)
		{
			TutorialMgr tutorialMgr = Tools.ShowTutorial();
			tutorialMgr.SetSilverMode(m_uiMode[0], this);
		}
		else
		{
			m_modeSelector.OnSelect(m_setting.m_lastSelectedMode, false);

			NextPopup();
		}
		
		Tools.PreloadShopPopup();
		
		m_nextGCTime = Time.time + GC_GAP;
	}

	private void OnApplicationPause(bool paused)
	{
		// Runs on both pause and resume, pushing the next memory clear ten seconds past the event.
		m_nextGCTime = Time.time + GC_GAP;
	}

    private const float GC_GAP = 10.0f;
    private float m_nextGCTime = 0.0f;

    private void Update()
    {
        float time = Time.time;
        if (m_nextGCTime < time)
        {
            Tools.ClearMemory();
            m_nextGCTime = time + GC_GAP;
        }
    }

    /// <summary>
    /// Advances one step and runs it: each step either shows a popup that gets NextPopup as its
    /// close callback and returns, or calls NextPopup at once to skip ahead. From -1 the calls go
    /// review 0, super invite 1, gift 2, then 3 schedules a delayed memory clear; any later call
    /// moves past 3, matches no case and does nothing.
    /// </summary>
    public void NextPopup()
    {
        m_checkPopupIndex++;
        switch ( m_checkPopupIndex )
        {
            case POPUP_SEQ_REVIEW:
            {
                if ( m_global.m_myCharInfo.m_needReview )
                {
                    // The review popup pauses the sequence; closing it calls NextPopup again.
                    if ( PopupReview.CheckShow() )
                    {
                        ((GameObject)Instantiate(Resources.Load("Lobby/pref/prefPopupReview"))).GetComponent<PopupReview>().Set(this, NextPopup);
                        return;
                    }
                    else
                    {
                        NextPopup();
                        return;
                    }
                }
                else
                {
                    NextPopup();
                }
            }
            break;
            case POPUP_SEQ_SUPER_INVITE:
            {
                if ( m_global.m_myInfo.m_gender == GlobalDefine.PEOPLE_SEX_MALE && m_global.m_myCharInfo.m_showSuperinvite )
                {
                    if ( PopupSuperInviteFriend.CheckShow() )
                    {
                        // On true the chain waits for the NextPopup callback handed to
                        // ShowSuperInvite; on false this step is skipped.
                        if ( !Tools.ShowSuperInvite( transform, 93.0f, NextPopup ) )
                        {
                            NextPopup();
                            return;
                        }
                    }
                    else
                    {
                        NextPopup();
                        return;
                    }
                }
                else
                {
                    NextPopup();
                }
            }
            break;
            case POPUP_SEQ_GIFT:
            {
                // The chain does not wait on the gift box: NextPopup runs right after it opens and
                // reaches the end step.
                if ( m_global.m_msgBoxList.m_showCount > 0 && m_global.m_bFirstLobby )
                {
                    m_popupMsgBox.Show();
                    m_global.m_bFirstLobby = false;
                }
                NextPopup();
            }
            break;
            case MAX_POPUP_SEQ:
                StartCoroutine( coClearPopup() );
                break;
        }
    }

    private IEnumerator coClearPopup()
    {
        yield return new WaitForSeconds( 3.0f );
        Tools.ClearMemory();
    }

    /// <summary>
    /// A selected index outside 0 to 2 hides all three panels.
    /// </summary>
    public void OnSelectMode(int selectedMode, bool bEffect)
    {
        for ( int i = 0; i < 3; i++ )
        {
            m_uiMode[i].Show( i == selectedMode, this, bEffect );
        }
    }

    public void OnReviewSuccess()
    {
        m_global.m_msgBoxList.m_showCount++;
        m_popupMsgBox.SetGiftCount( m_global.m_msgBoxList.m_showCount );
    }

    public void OnGift()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        m_popupMsgBox.Show();
    }

    public void ShowStartFX()
    {
        m_fxStart.gameObject.SetActive( true );
        m_fxStart.PlayAnim( 0 );
    }
    
    public void OnShop()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_GOLD, transform, 50.0f, null);
    }

    public void OnVipShop()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_VIP, transform, 50.0f, null);
    }
}
