/*
 * Runs one round of the block game as a state machine polled from Update. Start sizes the round
 * from the level table for the game mode and starts the game stopwatch, and StartScene moves to
 * INIT. Each state handler returns true when its step is done, and Update then advances to the
 * next state. The stopwatch time is pushed to BlockMgr every frame, and BreakBlock scores a group
 * of blocks, locks input and updates the remaining count. When the round timer expires or no move
 * is left, the end states show the photo and then either the item popup or the result popup;
 * pausing freezes both timers and shows PopupPause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMgr : UIPopup
{
	public enum GAME_STATE
	{
		GAME_STATE_NONE = -1,
		GAME_STATE_INIT = 0,
		GAME_STATE_SHOW_PHOTO,
		GAME_STATE_PROC_SHOW_PHOTO,
		GAME_STATE_FIRST_ARRANGE,
		GAME_STATE_PROC_FIRST_ARRANGE,
		GAME_STATE_SHOW_READY,
		GAME_STATE_PROC_SHOW_READY,
		GAME_STATE_SHOW_START,
		GAME_STATE_PROC_SHOW_START,
		GAME_STATE_PROC_GAME,
		GAME_STATE_TIME_OVER,
		GAME_STATE_END_GAME,
		GAME_STATE_PROC_END_GAME,
		GAME_STATE_USE_BOMB,
		GAME_STATE_RESULT,
		GAME_STATE_ADD_FRIND,
		GAME_STATE_WAIT,
	};

	/// <summary>
	/// Seconds the wait timer runs once the opening arrangement starts; ProcFirstArrange also waits
	/// for the ready animation.
	/// </summary>
	const float BLOCK_ARRANGE_TIME = 3.0f;

	BlockMgr		m_blockMgr;

	public Transform m_transLayerFX;
	public Transform m_transLayerBlock;
	public Transform m_transLayerProfile;
	public GameObject m_goInputLock;

	public UIJudge	m_uiJudge;
	public UIReady	m_uiReady;
	public UIStart	m_uiStart;
	public UITimer	m_uiTimer;

	public UIPhoto	m_uiPhoto;

	public UIGame	m_uiGame;
	public UIScore	m_uiScore;

	public PopupUseItem m_popupUseItem;

	public PopupResult	m_popupResult;

	public UICombo		m_uiCombo;

	public UIPerfect	m_uiPerfect;

	public SpriteText	m_numBomb;

	public UIButton		m_btnShuffle;

	public PopupPause	m_popupPause;

	public Texture2D	m_texPhoto;

	CharacterInfo	m_myCharInfo;
	
	int		m_lastBlinkSecond;
	
	/// <summary>
	/// Both counts start from level 0's entry and are overwritten in Start with the entry for the
	/// chosen game mode.
	/// </summary>
	int		m_thisGameBlockCount = GameDefine.LEVEL_BLOCK_COUNT[0];
	int		m_remainCount = GameDefine.LEVEL_BLOCK_COUNT[0];
	
	/// <summary>
	/// Remaining count recorded in ProcEndGame before a bomb use or ClearRemainBlock can set
	/// m_remainCount to 0; it is passed to the result popup.
	/// </summary>
	int		m_remainWithoutBomb;
	
	Combo	m_combo = new Combo();
	
	BlockFXMgr	m_fxMgr = new BlockFXMgr();

	GameTimer		m_gameTimer = new GameTimer();
	GameTimer		m_waitTimer = new GameTimer();	
	Judge			m_judge = new Judge();

	/// <summary>
	/// Stays NONE until StartScene sets INIT, so Update runs no state handler before then.
	/// </summary>
	GAME_STATE	m_state = GAME_STATE.GAME_STATE_NONE;
	GAME_STATE	m_waitState = GAME_STATE.GAME_STATE_NONE;
	
	GlobalMgr	m_global;
	ClientMgr	m_client;	
	
	GameInfo	m_gameInfo;

	float		m_curTime;

	/// <summary>
	/// ShowStart clears this, and OnPause refuses while it is true, so pausing works only once play
	/// has started and not while the pause popup is already up.
	/// </summary>
	bool		m_bPause = true;	// 시작은 하지 않은 상태...
	
	/// <summary>
	/// 1 for an ordinary end and 2 when the board is cleared, by a perfect game or by
	/// ClearRemainBlock; it goes to the result popup along with m_perfectGame.
	/// </summary>
	public int		m_gameEndType = 1;
	public int		m_perfectGame = 0;
	
	public int GetRemainTargetBlockCount()
	{
		return m_thisGameBlockCount;
	}
	
	public void DecreaseTargetBlockCount()
	{
		m_thisGameBlockCount --;
	}
	
	public void UpdateRemainCount()
	{
		m_uiGame.UpdateRemainCount(m_remainCount);
	}

	public override void OnEscape()
	{
		OnPause();
	}
	
	public float CurrentTime
	{
		get { return m_curTime; }
	}

	public void SetState( GAME_STATE state )
	{
		m_state = state;
	}
	
	public void WaitForState( GAME_STATE nextState, float gap )
	{
		m_waitTimer.StartTimer(gap);
	}
	
	/// <summary>
	/// Pauses both timers so that game time and any pending wait freeze together; Resume shifts
	/// their end times by the paused span.
	/// </summary>
	public void Pause()
	{
		m_gameTimer.Pause();
		m_waitTimer.Pause();
	}
	
	public void Resume()
	{
		m_gameTimer.Resume();
		m_waitTimer.Resume();
	}

	/// <summary>
	/// Unity calls this when the app is paused; OnPause ignores it unless play is running.
	/// </summary>
	void OnApplicationPause( bool paused )
	{
		if( paused )
		{
			OnPause();
		}
	}
	
	/// <summary>
	/// Called from LoadingMgr.StartGame; entering INIT is what lets Update start building the
	/// board.
	/// </summary>
	public void StartScene()
	{
		Tools.PlayBGM((int)GameDefine.BGM_TYPE.LOBBY);
		SetState( GAME_STATE.GAME_STATE_INIT );
	}
	
	// Use this for initialization
	void Start ()
	{		
		m_blockMgr = GameObject.Find("_Manager").GetComponent<BlockMgr>();
		
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_gameInfo = m_global.m_gameInfo;
		
		m_myCharInfo = m_global.m_myCharInfo;

		m_uiPerfect.Hide();

		// The game mode indexes the level tables, so it must be within the bounds of
		// LEVEL_BLOCK_COUNT.
		m_thisGameBlockCount = GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode];
		m_remainCount = GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode];
		
		m_global.InitGameData();		

		UpdateRemainCount();
		CheckShuffle();

		// Starts the stopwatch with no end time; its elapsed time becomes m_curTime, which drives
		// every animation and BlockMgr.
		m_gameTimer.Start();
		
		m_judge.Clear();
		
		Tools.PrepareCommonSound();
		Tools.PrepareGameSound();
		
		HeartBeat heart = Tools.GetHeartBeater();
		heart.PauseBeat();
		
		m_global.AddPopup( this );
		
		// Left at NONE so that nothing runs until StartScene.
		m_state = GAME_STATE.GAME_STATE_NONE;
	}
	
	/// <summary>
	/// Refreshes the bomb label from the inventory; Update calls it every frame during USE_BOMB so
	/// that item use shows up.
	/// </summary>
	void UpdateBombCount()
	{
		// 게스트 로그인이면 폭탄 없음
		if( m_global.m_bGuestLogin )
			m_numBomb.Text = "0";
		else
			m_numBomb.Text = Tools.FormatNumber(m_myCharInfo.m_itemAsset.ITEM[StoreInfo.ITEM_CODE.BOMB].m_count);
	}
	
	public float GetGameTime()
	{
		return m_gameTimer.GetCurTime();
	}
	
	public void OnPause()
	{
		// Only while play is running and not already paused; m_bPause also blocks a second pause
		// popup.
		if( m_state != GAME_STATE.GAME_STATE_PROC_GAME ) return;
		
		if( m_bPause == true ) return;
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Pause();
		
		m_popupPause.ShowPopup(this);
		m_bPause = true;
	}

	public void OnRetire()
	{
		// Clears the pause flag before leaving the scene; guests return to the Intro scene and
		// others to the lobby.
		m_bPause = false;
		
		if( m_global.m_bGuestLogin == true )
			Application.LoadLevel("Intro");
		else
			m_global.GoScene("Lobby");
	}
	
	public void OnRetry()
	{
		// Same exit as OnRetire.
		m_bPause = false;
		
		if( m_global.m_bGuestLogin == true )
			Application.LoadLevel("Intro");
		else
			m_global.GoScene("Lobby");
	}
	
	public void OnResume()
	{
		// ContinueGame runs first, so a board with no moves goes to END_GAME instead of unlocking
		// input.
		ContinueGame();
		
		Resume();
		
		m_bPause = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The stopwatch is read and BlockMgr is updated every frame whatever the state, so block
		// animations keep running in every phase.
		m_curTime = m_gameTimer.GetCurTime();		
		m_blockMgr.DoUpdate(m_curTime);
		
		switch( m_state )
		{
		case GAME_STATE.GAME_STATE_INIT:
			if( ProcInit() == true )	SetState( GAME_STATE.GAME_STATE_SHOW_PHOTO );
			break;
		case GAME_STATE.GAME_STATE_SHOW_PHOTO:
			if( ShowPhoto() == true )	SetState( GAME_STATE.GAME_STATE_PROC_SHOW_PHOTO );
			break;
		case GAME_STATE.GAME_STATE_PROC_SHOW_PHOTO:
			if( ProcShowPhoto() == true )	SetState( GAME_STATE.GAME_STATE_FIRST_ARRANGE );
			break;
		case GAME_STATE.GAME_STATE_FIRST_ARRANGE:
			if( FirstArrange() == true )	SetState( GAME_STATE.GAME_STATE_PROC_FIRST_ARRANGE );
			break;
		case GAME_STATE.GAME_STATE_PROC_FIRST_ARRANGE:
			// The ready animation is started and awaited inside the first-arrange steps, so this
			// goes straight to SHOW_START.
			if( ProcFirstArrange() == true )	SetState( GAME_STATE.GAME_STATE_SHOW_START );
			break;
		case GAME_STATE.GAME_STATE_SHOW_READY:
			if( ShowReady() == true )	SetState( GAME_STATE.GAME_STATE_PROC_SHOW_READY );
			break;
		case GAME_STATE.GAME_STATE_PROC_SHOW_READY:
			if( ProcShowReady() == true )	SetState( GAME_STATE.GAME_STATE_SHOW_START );
			break;
		case GAME_STATE.GAME_STATE_SHOW_START:
			if( ShowStart() == true )	SetState( GAME_STATE.GAME_STATE_PROC_SHOW_START );
			break;
		case GAME_STATE.GAME_STATE_PROC_SHOW_START:
			// StartGameLogic starts the round timer and unlocks input once, on the frame the start
			// animation ends.
			if( ProcShowStart() == true )
			{
				StartGameLogic();
				SetState( GAME_STATE.GAME_STATE_PROC_GAME );
			}
			break;
		case GAME_STATE.GAME_STATE_PROC_GAME:
			if( ProcGame() == true )
			{
				// ProcGame returns true when the round timer expires.
				TimeOver();
			}
			
			break;
		case GAME_STATE.GAME_STATE_END_GAME:
			if( EndGame() == true )
			{
				SetState( GAME_STATE.GAME_STATE_PROC_END_GAME );
			}
			break;
		case GAME_STATE.GAME_STATE_PROC_END_GAME:
			// ProcEndGame sets the next state itself, either RESULT or USE_BOMB, so nothing is set
			// here.
			if( ProcEndGame() == true )
			{
			}
			break;
		case GAME_STATE.GAME_STATE_RESULT:
			// ProcResult keeps the photo animating and always returns false, so the game stays in
			// RESULT.
			if( ProcResult() == true )
			{
			}
			break;
		case GAME_STATE.GAME_STATE_USE_BOMB:
			UpdateBombCount();
			break;
		}
	}
	
	bool ShowPhoto()
	{		
		// Guests get a random image chosen by target gender; otherwise the target user's
		// high-quality and big photo URLs are passed, in that order.
		if( m_global.m_bGuestLogin )	m_uiPhoto.ShowRandomImage( m_global.m_guestTargetGender, this );
		else
		{
			string[] photoPath = new string[2];
			photoPath[0] = m_global.m_targetUser.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_HIGH_QUALITY);
			photoPath[1] = m_global.m_targetUser.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_BIG);
			m_uiPhoto.ShowImage(photoPath, this);			
		}
		return true;
	}
	
	bool ProcShowPhoto()
	{
		return m_uiPhoto.DoUpdate(m_curTime);
	}

	void StartGameLogic()
	{		
		float gameTime = GameDefine.LEVEL_GAME_TIME[m_gameInfo.m_gameMode];
		
		// A pending time item adds 15 seconds to this round only, because the use count is reset
		// here.
		if( m_global.m_itemTimeUseCount > 0 )
		{
			m_global.m_itemTimeUseCount = 0;
			gameTime += 15.0f;
		}
		
		m_uiTimer.StartTimer( m_curTime, gameTime );
		
		m_goInputLock.SetActive(false);
		
		m_blockMgr.SetClickable(true);
	}
	
	bool ProcGame()
	{
		// 불빛 처리		
		int currSecond = (int)CurrentTime;
		
		if( m_lastBlinkSecond != currSecond )
		{
			m_lastBlinkSecond = currSecond;
			
			m_blockMgr.BlinkRandom();
		}
		
		return m_uiTimer.DoUpdate(m_curTime);		
	}
	
	bool ProcInit()
	{
		m_fxMgr.Init( m_transLayerFX );			
		
		m_blockMgr.Init(m_transLayerBlock, this, GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode]);
		m_blockMgr.CreateGame();		
		
		UpdateBombCount();
		
		return true;
	}
	
	bool FirstArrange()
	{
		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_START_ARRANGE);
		
		// Starts the opening arrangement at the current game time with a 0.25 second gap. The 3
		// second wait timer and the ready animation, delayed by 1 second, run alongside it.
		m_blockMgr.DoFirstArrage(m_gameTimer.GetCurTime(), 0.25f);
		
		m_waitTimer.StartTimer(BLOCK_ARRANGE_TIME);
		
		m_uiReady.StartAni( m_curTime + 1.0f );
		
		return true;
	}
	
	bool ProcFirstArrange()
	{
		bool	bRet = m_waitTimer.IsFinished();
		
		// Ani is evaluated before the && so the animation advances every frame even while the wait
		// timer runs; both must be done to move on.
		bRet = m_uiReady.Ani( m_curTime ) && bRet;		
		
		return bRet;
	}
	
	bool ShowReady()
	{
		m_uiReady.StartAni( m_curTime );
		return true;
	}
	
	bool ProcShowReady()
	{
		return m_uiReady.Ani( m_curTime );
	}
	
	bool ShowStart()
	{
		m_uiReady.Hide();
		m_uiStart.StartAni( m_curTime, 0.0f );		
		
		// Play counts as started from here, which lets OnPause act.
		m_bPause = false;
		
		return true;
	}
	
	bool ProcShowStart()
	{
		return m_uiStart.Ani( m_curTime );		
	}
		
	public void BreakBlock( PositionList list, float sequentialGap, bool bNeedJudge, Position index = null, float defaultGap = 0 )
	{
		int		count = list.GetCount();
		int		calcScore = 0;
		int		judge;
		float	weight = 1.0f;
		
		// Bomb breaks, where bNeedJudge is false, are scored as a clear at 250 per block and get
		// no judge or combo.
		Judge.DoJudge(count, !bNeedJudge, out judge, out calcScore);
		
		if( bNeedJudge == true )
		{			
			m_judge.AddJudge(judge);
			m_uiJudge.ShowJudge(judge);
			
			// Only judged breaks reduce the remaining count; bomb breaks leave it unchanged.
			m_remainCount -= count;
			
			int	combo = m_combo.CheckCombo(GetGameTime());
			
			if( combo > 1 )
			{				
				m_uiCombo.ShowCombo(combo, index);
			}
			
			weight = Combo.GetComboWeight(combo);
		}
		
		// The product is truncated: for example, 2726 with a weight of 1.5 gives 4089.
		int		score = (int)(calcScore * weight);
		
		m_global.m_gameScoreAry.Add(score);
		m_global.m_gameScore += score;
		
		m_uiScore.SetScore( m_global.m_gameScore );
		
		// Input stays locked after each break; ContinueGame is what unlocks it when moves remain.
		m_blockMgr.SetClickable(false);
		m_goInputLock.SetActive(true);
		
		if( bNeedJudge == true )	m_fxMgr.Break( list, sequentialGap );
		else						m_fxMgr.Bomb( list, sequentialGap, defaultGap );
		
		UpdateRemainCount();
		
		// More than 10 blocks plays the largest break sound, 6 to 10 blocks the middle one, and 5
		// or fewer the smallest.
		if( count > 10 )	Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_BREAK_2);
		else if( count > 5 )	Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_BREAK_1);
		else				Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_BREAK_0);
	}
	
	/// <summary>
	/// Also sets the shuffle button: disabled for guests or when no reshuffle items are left, and
	/// enabled otherwise.
	/// </summary>
	public bool CheckShuffle()
	{
		if( m_global.m_bGuestLogin )
		{
			m_btnShuffle.SetControlState( UIButton.CONTROL_STATE.DISABLED );
			return false;
		}
		
		if (m_myCharInfo.m_itemAsset.ITEM[StoreInfo.ITEM_CODE.RESHUFFLE].m_count > 0)
		{
			m_btnShuffle.SetControlState( UIButton.CONTROL_STATE.NORMAL );
			return true;
		}
		else
		{
			m_btnShuffle.SetControlState( UIButton.CONTROL_STATE.DISABLED );
			return false;
		}
	}
	
	public void OnReshuffle()
	{      
		if( m_state != GAME_STATE.GAME_STATE_PROC_GAME )
			return;
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		// 아이템이 없으면 바로 리턴
		if (CheckShuffle() == false)
			return;

		// 소지품 차감
		m_myCharInfo.m_itemAsset.ITEM[StoreInfo.ITEM_CODE.RESHUFFLE].m_count--;
		// Called again after the decrement so the button disables once the last item is used.
		CheckShuffle();
		
		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_SHUFFLE);
		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_SHUFFLE_VOICE);

		// The loop ends only on a board where BlockMgr reports a move.
		do
		{
			m_blockMgr.Reshuffle();
		} while (m_blockMgr.CanContinueable() == false);

		m_client.DoUseItem(StoreInfo.ITEM_CODE.BOMB, (int)StoreInfo.RESHUFFLE_USE_TYPE.USE_TYPE_USE, 0, 1, null);
	}
	
	bool ProcEndGame()
	{
		// Recorded on every frame until the photo finishes, which is before any bomb use or
		// ClearRemainBlock can zero m_remainCount.
		m_remainWithoutBomb = m_remainCount;
		
		m_uiTimer.Stop();
		
		// Waits for the photo fade-in begun by EndGame to finish before choosing the ending.
		if( m_uiPhoto.DoUpdate(CurrentTime) == false )	return false;
		
		// No blocks left means a perfect game. Otherwise guests go straight to results, and
		// logged-in players get the item popup with the remaining count and photo.
		if( m_remainCount == 0 )
		{
			m_perfectGame = 1;
			m_gameEndType = 2;
			
			m_uiPerfect.Show();
			
			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_PERFECT);
			
			ShowResult();
			return true;
		}
		else
		{					
			if( m_global.m_bGuestLogin )
			{
				ShowResult();
			}
			else
			{
				m_gameEndType = 1;
				
				m_popupUseItem.Show( m_remainCount, m_texPhoto );
				
				SetState( GAME_STATE.GAME_STATE_USE_BOMB );
			}
		}
		
		return true;
	}
		
	bool EndGame()
	{
		// Hides the heart, starts the photo fade-in and hides the in-game UI; ProcEndGame then
		// waits on the photo.
		m_uiPhoto.HideHeart();
		
		m_uiPhoto.FadeIn();
		
		FadeInPhoto();
		
		m_uiGame.gameObject.SetActive(false);
		return true;
	}
	
	public void FadeInPhoto()
	{
		m_uiPhoto.FadeIn();
	}
	
	public void ShowResult()
	{
		// m_remainCount == 0 tells the popup the board was cleared, whether by play or by
		// ClearRemainBlock.
		m_popupResult.ShowPopup( m_global.GetGameScore(), m_judge, m_gameEndType, m_perfectGame, m_remainWithoutBomb, m_remainCount == 0 );
		
		SetState( GAME_STATE.GAME_STATE_RESULT );
	}
	
	public void TimeOver()
	{
		SetState( GAME_STATE.GAME_STATE_END_GAME );
		// Locks input so no more blocks can be clicked once time is up.
		m_goInputLock.SetActive(true);
	}

	public void ContinueGame()
	{		
		// 남은 가능이 있으면, Continue 가능
		bool	bContinueable = m_blockMgr.CanContinueable();

		// If no move remains, the game ends here in the same way as when time runs out.
		if( bContinueable == true )
		{
			m_blockMgr.SetClickable(true);
			m_goInputLock.SetActive(false);
		}
		else
		{
			SetState( GAME_STATE.GAME_STATE_END_GAME );
			
			m_blockMgr.SetClickable(false);
			m_goInputLock.SetActive(true);
		}
	}
	
	public void ClearRemainBlock()
	{
		// Marks the round as cleared before the blocks are removed, so ShowResult later reports a
		// cleared board.
		m_gameEndType = 2;
		
		m_remainCount = 0;
		
		StartCoroutine(clearBlock());
	}
	
	bool ProcResult()
	{
		m_uiPhoto.DoUpdate(CurrentTime);
		return false;
	}
	
	IEnumerator clearBlock()
	{
		// Waits 1 second, lets BlockMgr remove the rest and return how long that takes, then waits
		// that long plus 0.5 seconds; a returned 2.0 shows results 3.5 seconds after the call.
		yield return new WaitForSeconds(1.0f);
		
		float gapTime = m_blockMgr.ClearRemainBlock();
		
		yield return new WaitForSeconds(gapTime + 0.5f);
		
		ShowResult();
	}
}
