/*
 * Shows the end-of-game result popup: the score digits, the coin reward, the friend-item count,
 * and buttons to invite the opponent, view their profile, play again or leave. For a logged-in
 * player, ShowPopup sends the game result to the server, and only the success callback starts
 * show(). For a guest, show() starts at once. After its delays, show() calls SetButton, which
 * enables the invite variants that fit the clear, perfect and free-count state. Each invite
 * handler disables its button and records m_inviteMode, so OnInviteResult can re-enable that
 * button if the server refuses. OnAgain guards itself with m_canStart, and error codes go through
 * m_strError to OnErrorReply's shop routing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupResult : UIPopup {
	#region members
	/// <summary>
	/// Records which invite button sent the pending request, so a failed OnInviteResult re-enables
	/// only that button.
	/// </summary>
	enum INVITE_MODE {
		AFM_DAILY_FREE,
		AFM_ITEM,
		AFM_PERFECT_FREE
	}

	public SpriteText		m_txtCoin;
	public SpriteText		m_txtFriendItemCount;
	public GameObject		m_goDisableLayer;

	public GameObject		m_goButton		= null;
	/// <summary>
	/// Set only for logged-in players; it picks between SetButton's cleared and not-cleared
	/// branches.
	/// </summary>
	bool					m_bClear		= false;

	public UIButton			m_btnProfile;
	public UIButton			m_btnAddFriendItem;
	public UIButton			m_btnAddFriendDailyFree;
	public UIButton			m_btnAddFriendPerfectFree;

	GlobalMgr				m_global;
	ClientMgr				m_client;

	public Transform		m_layerProfile		= null;

	/// <summary>
	/// True only when SetButton reaches its cleared branch; it makes OnExit ask for confirmation,
	/// and a successful invite clears it again.
	/// </summary>
	public bool				m_bNeedExitCheck;

	/// <summary>
	/// Loaded on first use by any of the four click handlers and reused afterwards.
	/// </summary>
	GameObject				m_prefPopupPleasejoin	= null;

	//variables for errorReply
	string					m_strError;

	//variables for OnResult
	int						m_score;
	/// <summary>
	/// These arguments are kept from ShowPopup so OnRetry can resend exactly the same end-game
	/// request.
	/// </summary>
	Judge					m_judge;
	int						m_gameEndType;
	int						m_perfectGame;
	int						m_remainBlock;

	//need check referee reward item count
	bool					m_needUpdate;

	// variables for invite item count update
	INVITE_MODE				m_inviteMode;

	public UIButton			m_btnAddFriendItem_F;
	public UIButton			m_btnAgain;

	// for drawing
	public PackedSprite[]	m_num		= new PackedSprite[ MAX_CIPHER ];
	/// <summary>
	/// Indexed by the same digit position as m_num; entries may be null where no comma sprite
	/// exists.
	/// </summary>
	public PackedSprite[]	m_comma		= new PackedSprite[ MAX_CIPHER ];
	const int				MAX_CIPHER	= 7;
	#endregion

	/// <summary>
	/// Blocks a second OnAgain while a start request is pending; it is reset on every local or
	/// server failure but left false on success, because the scene then changes.
	/// </summary>
	bool		m_canStart = true;

	#region events

	/// <summary>
	/// m_needUpdate is set only on the logged-in path, so the guest's "0" label is never
	/// overwritten; for logged-in players the label is re-read every frame and follows any change
	/// to m_accept.
	/// </summary>
	void Update() {
		if( m_needUpdate == true ) {
			m_txtFriendItemCount.Text =   GlobalMgr.instance.m_myCharInfo.m_assetInfo.m_accept.ToString();
		}
	}
	#endregion

	/// <summary>
	/// Must run before any click handler, because it assigns m_global and m_client, which those
	/// handlers use.
	/// </summary>
	public void ShowPopup( int score, Judge judge, int gameEndType, int perfectGame, int remainBlock, bool bClear ) {
		m_score         = score;
		m_judge         = judge;
		m_gameEndType   = gameEndType;
		m_perfectGame   = perfectGame;
		m_remainBlock   = remainBlock;

		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN );

		m_global        = GlobalMgr.instance;
		m_client        = m_global.GetClientMgr();

		m_goDisableLayer.SetActive(true);

		// The loading popup stays until OnResultResult closes it; show() is started only from that
		// callback.
		if( m_global.m_bGuestLogin == false ) {
			m_client.DoEndGame( m_score, m_judge, m_gameEndType, m_perfectGame, m_remainBlock, OnResultResult );
			Tools.ShowPopupLoading( transform, _POPUP_LOADING_POS );
		}
		// The buttons call handlers by method name, so renaming OnAddfriend, OnAddfriendDailyFree
		// or OnAddfriendPerfect breaks them silently.
		m_btnAddFriendItem.methodToInvoke = "OnAddfriend";
		m_btnAddFriendDailyFree.methodToInvoke = "OnAddfriendDailyFree";
		m_btnAddFriendPerfectFree.methodToInvoke = "OnAddfriendPerfect";

		DrawScoreNum( score );

		if( m_global.m_bGuestLogin == true ) {
			m_bNeedExitCheck = false;

			StartCoroutine( show() );

			m_txtCoin.Text = "0";
			m_txtFriendItemCount.Text = "0";
		} else{
			m_bClear                                    = bClear;
			m_txtFriendItemCount.Text                   = m_global.m_myCharInfo.m_assetInfo.m_accept.ToString();
			m_needUpdate                                = true;
		}
		m_global.AddPopup( this );

		if (m_global.m_myInfo.m_gender == Info.GENDER.MALE)
		{
			m_btnAddFriendItem_F.Hide (true);
		} else
		{
			// For a non-male player this button hides when any free accept remains or the daily
			// reward count is 10 or more; for example, a count of 10 makes !(10 < 10) true, so it
			// hides.
			m_btnAddFriendItem_F.Hide ((m_global.m_myCharInfo.m_assetInfo.m_free_accept > 0 ||
				!(m_global.m_myCharInfo.m_assetInfo.m_daily_reward_count < 10)));
		}

		if (m_global.m_bGuestLogin)
		{
			m_btnAgain.gameObject.SetActive(false);
		}
		else
		{
			m_btnAgain.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Runs only from show(), after the result animation. Of its three branches, only the cleared
	/// one sets m_bNeedExitCheck to true and leaves the profile button usable.
	/// </summary>
	void SetButton() {
		m_goButton.SetActive( true );

		if ( m_global.m_bGuestLogin )
		{
			m_btnProfile.SetControlState(UIButton.CONTROL_STATE.NORMAL);

			//초대하기 친구 버튼 제어
			m_btnAddFriendItem.gameObject.SetActive(false);
			// A guest sees usable invite buttons, but each handler sends a guest to the
			// please-join popup instead of the server.
			m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);

			// 퍼펙트 여부
			if( m_perfectGame == 1 )
			{
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}

			m_bNeedExitCheck = false;
			m_txtCoin.Text = "0";
			m_txtFriendItemCount.Text = "0";
		}
		else if( m_bClear ) {
			// On a perfect game the item button stays visible but disabled, and the perfect-free
			// button becomes the only invite offered.
			if (m_perfectGame == 1)
			{
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				m_btnAddFriendItem_F.Hide(true);
				m_btnAddFriendDailyFree.gameObject.SetActive(false);
				m_btnAddFriendItem.gameObject.SetActive(true);
			}
			else
			{
				// Without a perfect game, a free friend-item count below 1 offers the daily-free
				// button, and otherwise the item button.
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				// 무료 개수 체크
				if (m_global.m_myCharInfo.m_freeFriendItemCount < 1)
				{
					m_btnAddFriendDailyFree.gameObject.SetActive(true);
					m_btnAddFriendItem.gameObject.SetActive(false);
					m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
				else
				{
					m_btnAddFriendDailyFree.gameObject.SetActive(false);
					m_btnAddFriendItem.gameObject.SetActive(true);
					m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
			m_btnProfile.SetControlState( UIButton.CONTROL_STATE.NORMAL );
			m_bNeedExitCheck = true;
		} else {
			//퍼펙트 불가
			m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			// 무료 개수 체크
			if( m_global.m_myCharInfo.m_freeFriendItemCount < 1 )
			{
				m_btnAddFriendDailyFree.gameObject.SetActive(true);
				m_btnAddFriendItem.gameObject.SetActive(false);
				m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else
			{
				m_btnAddFriendDailyFree.gameObject.SetActive(false);
				m_btnAddFriendItem.gameObject.SetActive(true);
				m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				m_btnAddFriendItem_F.Hide(true);
			}
			// A failed stage shows the same button choice as a clear but leaves every invite and
			// the profile button disabled.
			m_btnProfile.SetControlState( UIButton.CONTROL_STATE.DISABLED );
			m_bNeedExitCheck = false;
		}
	}

	#region network callback

	/// <summary>
	/// On success the coin label is formatted from m_global.m_rewardCoin as it stands once the
	/// end-game call has returned.
	/// </summary>
	public void OnResultResult( bool bSuccess, string strErr ) {
		Tools.ClosePopupLoading();
		if( bSuccess == true ) {
			StartCoroutine( show() );
			m_txtCoin.Text = Tools.FormatNumber( m_global.m_rewardCoin );
		} else {
			// Any failure shows an OK popup whose reply goes to OnRetry, so the request is resent
			// until it succeeds.
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg( strErr ), new UICommonPopupSmall.OnReply( OnRetry ), transform, _POPUP_UP_POS );
		}
	}

	/// <summary>
	/// The answer is ignored; any reply resends the stored result and shows the loading popup
	/// again.
	/// </summary>
	public void OnRetry(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		if( m_global.m_bGuestLogin == false ) {
			m_client.DoEndGame( m_score, m_judge, m_gameEndType, m_perfectGame, m_remainBlock, OnResultResult );
			Tools.ShowPopupLoading( transform, _POPUP_LOADING_POS );
		}
	}
	#endregion


	#region tools

	// drawing

	void DrawScoreNum( int score ) {
		bool	showZero	= false;

		// Walks from the highest position down, so showZero turns on at the first nonzero value,
		// and every lower position is then shown, zeros included. For example, if positions 6 to 4
		// return 0 and position 3 returns 1, positions 6 to 4 stay hidden and positions 3 to 0 are
		// shown.
		for( int itr = MAX_CIPHER - 1;	itr >= 0; itr-- ) {
			int	num	= Tools.GetCipherNum( score, itr );

			if( num != 0 ) {
				showZero	= true;
			}

			// Each comma sprite shares the visibility of the digit at its index.
			m_num[ itr ].Hide( showZero == false );
			m_num[ itr ].PlayAnim( 0, num );

			if( m_comma[ itr ] != null ) {
				m_comma[ itr ].Hide( showZero == false );
			}
		}

		// When every position returned 0, the loop hid them all, so position 0 is shown with 0 to
		// display a lone zero.
		if( showZero == false ) {
			m_num[ 0 ].Hide( false );
			m_num[ 0 ].PlayAnim( 0, 0 );
		}
	}

	#endregion


	#region click event

	public void OnProfile() {
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );

		if( m_global.m_bGuestLogin == true ) {
			if( m_prefPopupPleasejoin == null ) {
				m_prefPopupPleasejoin = Resources.Load( "Game/pref/prefPopupPleaseJoin" ) as GameObject;
			}
			GameObject				popup	= Instantiate( m_prefPopupPleasejoin ) as GameObject;
			PopupPleaseJoin			target	= popup.GetComponent< PopupPleaseJoin >();
			target.ShowPopup();
		}
		else {
			Tools.ShowPopupLoadingStill( transform, _POPUP_LOADING_POS );
			// The profile popup reads the user number from m_showProfile, so it must be set before
			// ShowPopupProfile is called.
			m_global.m_showProfile.m_no = m_global.m_targetUser.m_no;
			Tools.ShowPopupProfile( transform, _POPUP_LOADING_POS );
		}
	}

	public void OnAddfriend() {
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );

		if( m_global.m_bGuestLogin == true ) {
			if( m_prefPopupPleasejoin == null ) {
				m_prefPopupPleasejoin = Resources.Load( "Game/pref/prefPopupPleaseJoin" ) as GameObject;
			}
			GameObject				popup	= Instantiate( m_prefPopupPleasejoin ) as GameObject;
			PopupPleaseJoin			target	= popup.GetComponent< PopupPleaseJoin >();
			target.ShowPopup();
		}
		else {
			Tools.ShowPopupLoadingStill( transform, _POPUP_LOADING_POS );
			if (m_global.m_myInfo.m_gender == Info.GENDER.MALE)
			{
				// Only the second-to-last argument differs between the three invite handlers; the
				// last argument follows the player's gender.
				m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "I", "M", OnInviteResult);
			} else
			{
				m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "I", "F", OnInviteResult);
			}

			// The button is disabled before the reply arrives, which prevents a second request;
			// OnInviteResult re-enables it on failure through m_inviteMode.
			m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_btnAddFriendItem_F.Hide(true);
			m_inviteMode = INVITE_MODE.AFM_ITEM;
		}
	}

	public void OnAddfriendPerfect()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		if( m_global.m_bGuestLogin == true ) {
			if( m_prefPopupPleasejoin == null ) {
				m_prefPopupPleasejoin = Resources.Load( "Game/pref/prefPopupPleaseJoin" ) as GameObject;
			}
			GameObject				popup	= Instantiate( m_prefPopupPleasejoin ) as GameObject;
			PopupPleaseJoin			target	= popup.GetComponent< PopupPleaseJoin >();
			target.ShowPopup();
		}
		else {
			Tools.ShowPopupLoadingStill( transform, _POPUP_LOADING_POS );
			if (m_global.m_myInfo.m_gender == Info.GENDER.MALE)
			{
				m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "P", "M", OnInviteResult);
			} else
			{
				m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "P", "F", OnInviteResult);
			}
			
			m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_inviteMode = INVITE_MODE.AFM_PERFECT_FREE;
		}
	}

	public void OnAddfriendDailyFree()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		if( m_global.m_bGuestLogin == true ) {
			if( m_prefPopupPleasejoin == null ) {
				m_prefPopupPleasejoin = Resources.Load( "Game/pref/prefPopupPleaseJoin" ) as GameObject;
			}
			GameObject				popup	= Instantiate( m_prefPopupPleasejoin ) as GameObject;
			PopupPleaseJoin			target	= popup.GetComponent< PopupPleaseJoin >();
			target.ShowPopup();
		}
		else
		{
			Tools.ShowPopupLoadingStill( transform, _POPUP_LOADING_POS );
			if (m_global.m_myInfo.m_gender == Info.GENDER.MALE)
			{
				m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "F", "M", OnInviteResult);
			} else
			{
				m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "F", "F", OnInviteResult);
			}
			
			m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_inviteMode = INVITE_MODE.AFM_DAILY_FREE;
		}
	}

	public void OnInviteResult( bool bSuccess, string strError ) {
		// The code "-1021103" takes the same finished-popup path as success, but the count label
		// is refreshed only on real success.
		if( ( bSuccess == true ) || ( strError == "-1021103" ) ) {
			if( bSuccess == true ) {
				m_txtFriendItemCount.Text = m_global.m_myCharInfo.m_assetInfo.m_accept.ToString();
			}
			Tools.PlayGameSound( GameSoundMgr.SOUND.LS_GF );

			// This disables the item button whichever invite mode succeeded, and clears the exit
			// confirmation.
			m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_btnAddFriendItem_F.Hide(true);
			m_bNeedExitCheck = false;

			GameObject pref = Resources.Load( "Game/pref/prefPopupInviteFriendfinished" ) as GameObject;
			GameObject popup = Instantiate( pref ) as GameObject;
			PopupInviteFriendfinished result = popup.GetComponent< PopupInviteFriendfinished >();
			result.ShowPopup( transform, _POPUP_UP_POS );
		} else {
			// -2015101 is a special case
			switch( strError ) {
				case "-2015101":
					Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg( strError ), new UICommonPopupSmall.OnReply( OnShowVipReply ), transform, _POPUP_UP_POS );
					break;
				default:
					Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg( strError ), null, transform, _POPUP_UP_POS );
					break;
			}

			// An invite mode is recorded only by the logged-in click paths, so this restores
			// exactly the button that sent the failed request.
			switch (m_inviteMode)
			{
				case INVITE_MODE.AFM_DAILY_FREE:
					m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
					break;
				case INVITE_MODE.AFM_ITEM:
					m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.NORMAL);
					break;
				case INVITE_MODE.AFM_PERFECT_FREE:
					m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
					break;
			}
		}

		// Runs on both paths, closing the loading popup that each invite handler opened.
		Tools.ClosePopupLoadingStill();
	}

	public void OnShowVipReply( UICommonPopupSmall.POPUP_ANSWER_TYPE answer ) {
		switch( answer ) {
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
				Tools.ShowShopPopup( GlobalDefine.SHOP_CATEGORY_VIP, transform, _POPUP_UP_POS, null );
				break;
		}
	}

	public void OnExit() {
		if( m_bNeedExitCheck == true ) {
			// OnReply leaves only on a yes answer; any other answer keeps the popup open.
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg( 2500000 ), OnReply, transform, -1 );
		}
		else {
			Exit();
		}
	}

	public void OnAgain() {
		GlobalMgr			global		= GlobalMgr.instance;
		GameInfo			game		= global.m_gameInfo;
		CharacterInfo		charInfo	= global.m_myCharInfo;
		ClientMgr			client		= global.GetClientMgr();

		// The early return blocks repeated taps while a start request is in flight.
		if( !m_canStart )
			return ;

		m_canStart	= false;

		// 아래에서 canStart가 true로 바뀌는 경우가 있음.
		if( charInfo.m_assetInfo.m_life <= 0 ) {
			// The code is stored in m_strError so a yes answer in OnErrorReply opens the matching
			// shop tab.
			m_strError = "-2010901";
			string strError = ErrorMsg.instance.GetMsg( m_strError );
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, OnErrorReply, transform, -110 );
			m_canStart	= true;
			return ;
		}
		// Mode 2 also requires a VIP value above zero.
		if( ( LobbyMgr.model == 2 ) && ( charInfo.m_assetInfo.m_vip <= 0 ) ) {
			m_strError = "-9100010";
			string strError	= ErrorMsg.instance.GetMsg( m_strError );
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, OnErrorReply, transform, -110 );
			m_canStart		= true;
			return ;
		}

		//host game
		game.m_gameMode				= LobbyMgr.model;
		// This becomes 1 only when the player owns at least one of ITEM[1], and it is passed as
		// the fifth DoStartGame argument.
		global.m_itemTimeUseCount	=  0;
		if( global.m_myCharInfo.m_itemAsset.ITEM[ 1 ].m_count > 0 ) {
			global.m_itemTimeUseCount	= 1;
		}

		// Input stays disabled until OnStartGameResult either changes scene or re-enables it on
		// failure.
		global.EnableInput( false );

		Tools.ShowPopupLoading( transform, -100 );
		if( LobbyMgr.model == 0 ) {
			client.DoStartGame( 0, 0, 0, 0,
							   global.m_itemTimeUseCount, 0, 0, 0, 0,
							   OnStartGameResult );
		}
		else if( LobbyMgr.model == 1 ) {
			client.DoStartGame( 1, LobbyMgr.price[ 0 ], LobbyMgr.price[ 1 ], 0,
							   global.m_itemTimeUseCount, LobbyMgr.info[ 0 ], LobbyMgr.info[ 1 ], 0, 0,
							   OnStartGameResult );
		}
		else {
			// Every LobbyMgr.model other than 0 and 1 takes this branch.
			client.DoStartGame( 2, 0, 0, 1,
							   global.m_itemTimeUseCount, LobbyMgr.info[ 0 ], LobbyMgr.info[ 1 ], 1, 1,
							   OnStartGameResult );
		}
	}

	IEnumerator StartGame() {
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_START_GAME );
		// The one-second wait lets the start sound play before the scene changes.
		yield return new WaitForSeconds( 1f );
		m_global.GoScene( "Game_block" );
	}

	#region network callback

	public void OnStartGameResult( bool bSuccess, string strError ) {
		Tools.ClosePopupLoading();

		if( bSuccess == true ) {
			StartCoroutine( StartGame() );
		}
		else {
			m_global.EnableInput( true );

			string	strMsg		= Tools.GetErrorMsg( strError );
			m_strError  		= strError;
			// Whatever the code, m_strError keeps it, and OnErrorReply opens a shop only for the
			// codes it lists; codes missing there do nothing on yes.
			switch( m_strError ) {
				case "-1030102":	//no more errorcode
					Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, transform, -110 );
					break;
				case "-2014701":	//you dont have enough ticket  	-> shopticket
				case "-2010901":	//you dont have enough life		-> shoplife
				case "-2011501": //you dont have enough time		-> shoptime
				case "-2012101": //you dont have enough item		-> shopitem?
					Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMsg, OnErrorReply, transform, -110 );
					break;
				default:
					Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnErrorReply, transform, -110 );
					break;
			}
			m_canStart = true;
		}
	}
	#endregion

	public void OnReply( UICommonPopupSmall.POPUP_ANSWER_TYPE answer ) {
		switch( answer ) {
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
				Exit();
				break;
		}
	}

	public override void OnEscape() {
		OnExit();
	}

	private void Exit() {
		// Both paths pop this popup before loading the next scene; guests return to Intro and
		// players to Lobby.
		if( m_global.m_bGuestLogin == true ) {
			m_global.PopPopup();
			Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
			GlobalMgr.instance.GoScene( "Intro" );
		}
		else {
			m_global.PopPopup();
			Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
			GlobalMgr.instance.GoScene( "Lobby" );
		}
	}
	#endregion

	IEnumerator show(  ) {
		// The waits let the popup settle before the default animation plays and then delay the
		// buttons until it has run, so SetButton starts one second after playback begins.
		yield return new WaitForSeconds( 1.0f );
		GetComponent<Animation>().Play();
		yield return new WaitForSeconds( 1.0f );

		SetButton();
		yield return new WaitForSeconds( 0.2f );
	}

	#region popup event

	public void OnErrorReply( UICommonPopupSmall.POPUP_ANSWER_TYPE answer ) {
		switch( answer ) {
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
				// -2014701 (too few gems, as its text says) opens the gem tab like -2012101.
				switch( m_strError ) {
					// "-9100010" is set only by OnAgain's VIP check; the other codes can come from
					// OnAgain or from the server.
					case "-9100010":
						{
							Tools.ShowShopPopup( GlobalDefine.SHOP_CATEGORY_VIP, transform, -110, null );
						}
						break;
					case "-2010901":
						{
							Tools.ShowShopPopup( GlobalDefine.SHOP_CATEGORY_EXPENDABLE, transform, -110, null );
						}
						break;
					case "-2011501":
						{
							Tools.ShowShopPopup( GlobalDefine.SHOP_CATEGORY_SILVER, transform, -110, null );
						}
						break;
					case "-2014701":
					case "-2012101":
						{
							Tools.ShowShopPopup( GlobalDefine.SHOP_CATEGORY_GOLD, transform, -110, null );
						}
						break;
				}
				break;
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
				break;
		}
	}

	#endregion
}
