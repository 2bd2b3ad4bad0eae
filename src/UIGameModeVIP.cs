/*
 * Runs the VIP game mode panel. Like the gold panel it offers two cells from the global gold
 * conditions, but it also needs a positive VIP balance, which Update keeps on screen. OnStart
 * checks life, VIP balance and cell selection, records mode 2 and the cell codes in LobbyMgr, and
 * sends DoStartGame with OnStartGameResult as callback. A successful result plays the start effect
 * and loads the game scene; a failed one shows an error popup, and OnErrorReply sends a yes to the
 * VIP, expendable, gold or silver shop by the stored code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameModeVIP : UIGameMode {

	public UIButton m_btnStart;
	
	public UIButton m_btnClose;
	
	public SpriteText m_txtVipCount;
	
	public UIButton m_btnBuyVIP;

	public PremiumListCell[] m_cell = new PremiumListCell[2];

	private GlobalMgr m_global;
	
	private GameInfo m_gameInfo;
	
	private ClientMgr m_client;
	
	private Setting m_setting;
	
	private string m_strError;
	
	private UserInfo m_myInfo;
	
	private CharacterInfo m_myCharInfo;
	
	// GameItemShop
	public UIGameItemShop 		m_gameItemShop;
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		
		m_gameInfo = m_global.m_gameInfo;
		m_client = m_global.GetClientMgr();
		
		m_myInfo = m_global.m_myInfo;
		m_myCharInfo = m_global.m_myCharInfo;
		
		for(int i = 0; i < m_cell.Length; i++)
		{
			// Unlike the gold panel, cells get no panel reference and 2 as the last argument.
			m_cell[i].Set(m_global.m_goldCondition.GetAt(i), 2);				
		}
		
		m_btnStart.scriptWithMethodToInvoke = this;
		m_btnStart.methodToInvoke = "OnStart";
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	/// <summary>
	/// Redraws the VIP balance every frame while active; it relies on Init having set m_myCharInfo,
	/// which Show does in the same call that activates the panel.
	/// </summary>
	void Update()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		
		m_txtVipCount.Text = m_myCharInfo.m_assetInfo.m_vip.ToString();
	}
	
	public void OnVipShop()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		// Uses POPUP_DEFAULT_Z, where the error reply path uses POPUP_SMALL_CIRCLE_Z.
		Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_VIP, transform, GlobalDefine.POPUP_DEFAULT_Z, null);
	}

	public void OnStart()
	{
		if(!m_canStart)
		{
			return;
		}
		
		m_canStart = false;
		
		string strPopupMsg = null;
		
		ErrorMsg errMsg = ErrorMsg.instance;
		
		// Checks run in the order life, VIP balance, cell selection; the first failure shows its
		// popup, allows start again and returns.
		if(m_myCharInfo.m_assetInfo.m_life <= 0)
		{
			m_strError = GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE;
			
			strPopupMsg = errMsg.GetMsg(m_strError);

			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
			
			m_canStart = true;
			
			return;
		}

		// VIP 밸런스 체크
		if(m_myCharInfo.m_assetInfo.m_vip <= 0)
		{
			// This local check is where the insufficient VIP code comes from; OnStartGameResult
			// has no case for it, so a server VIP error gets the default OK popup.
			m_strError = GlobalDefine.COMMON_ERROR_INSUFFICIENT_VIP;
			
			strPopupMsg = errMsg.GetMsg(m_strError);
			
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
		
			m_canStart = true;
			return;
		}

		if((!m_cell[0].IsChecked()) && (!m_cell[1].IsChecked()))
		{
			strPopupMsg = errMsg.GetMsg(GlobalDefine.COMMON_ERROR_GOLD_NOT_SELECTED);
			
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strPopupMsg, null, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
		
			m_canStart = true;
			return;
		}
		
		m_gameInfo.m_gameMode = 2;

		m_global.m_itemTimeUseCount = 0;

		if(m_global.m_myCharInfo.m_itemAsset.ITEM[GlobalDefine.HILD_ITEM_SEQ].m_count > 0)
        {
			m_global.m_itemTimeUseCount = 1;
		}
		
		m_global.EnableInput(false);
		
		Tools.ShowPopupLoading(transform, GlobalDefine.POPUP_DEFAULT_Z);
		
		// Writes model and both codes but not LobbyMgr.price, which keeps the last gold start's
		// values.
		LobbyMgr.model = 2;
		LobbyMgr.info[0] = m_cell[0].GetCode();
		LobbyMgr.info[1] = m_cell[1].GetCode();
		
		// Prices go as FREE_PRICE, and MEMBER_CONDITION_VIP_MIN fills three argument positions.
		m_client.DoStartGame(
			2,
			GlobalDefine.FREE_PRICE,
			GlobalDefine.FREE_PRICE,
			GlobalDefine.MEMBER_CONDITION_VIP_MIN,
			m_global.m_itemTimeUseCount,
			m_cell[0].GetCode(),
			m_cell[1].GetCode(),
			GlobalDefine.MEMBER_CONDITION_VIP_MIN,
			GlobalDefine.MEMBER_CONDITION_VIP_MIN,
			OnStartGameResult);
	}
	
	public void OnStartGameResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if(bSuccess)
		{
			StartCoroutine(StartGame());
		}
		else
		{
			m_global.EnableInput(true);
			
			string strPopupMsg = Tools.GetErrorMsg(strError);
			
			m_strError = strError;
				
			// A condition shortfall gets an OK popup with no callback; life, coin and gold get
			// yes/no popups routed to OnErrorReply; anything else gets an OK popup, with the
			// default code's text replaced by the receive failure message.
			switch(m_strError)
			{
				// 부족한 조건.
				case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_CONDITION): // -1030102
                {
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strPopupMsg, null, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
                }
                break;

                case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE):
                case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_COIN):
                case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_GOLD):
                {
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
                }
                break;
				
				default:
				{
					if(strError == GlobalDefine.COMMON_ERROR_DEFAULT)
					{
						strPopupMsg = Config.MSG_RECEIVING_FAIL;
					}
					
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
				}
                break;
			}
			
			// Every failure path ends here, so another start is allowed.
			m_canStart = true;
		}
	}
	
	/// <summary>
	/// Waits GlobalDefine.SEC_START_SCENE seconds so the start sound and effect play before the
	/// game scene loads.
	/// </summary>
	IEnumerator StartGame()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_START_GAME);
		
		m_lobbyMgr.ShowStartFX();
		
		yield return new WaitForSeconds(GlobalDefine.SEC_START_SCENE);
		
		m_global.GoScene(GlobalDefine.SCENE_NAME_GAME);
	}
	
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			{
				switch ( m_strError )
                {
					// A yes answer to the insufficient VIP code opens the VIP shop.
					case ( GlobalDefine.COMMON_ERROR_INSUFFICIENT_VIP ):
						Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_VIP, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z, null);
						break;
					case ( GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE ):
						Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_EXPENDABLE, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z, null);
						break;
					case ( GlobalDefine.COMMON_ERROR_INSUFFICIENT_GOLD ):
						Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_GOLD, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z, null);
						break;
					case ( GlobalDefine.COMMON_ERROR_INSUFFICIENT_COIN ):
						Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_SILVER, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z, null);
						break;
                }
			}
			break;
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			default:
			break;
		}
	}
	
	public void OnClose()
	{
		Show(false, m_lobbyMgr, true);
	}
	
    /// <summary>
    /// Init runs before AddPopup since Init sets m_global; the stored lobby manager is what
    /// StartGame later uses for ShowStartFX.
    /// </summary>
    public override void Show(bool bShow, LobbyMgr lobbyMgr, bool bNeedAni)
    {
		m_lobbyMgr = lobbyMgr;

        if(bShow)
        {
			gameObject.SetActive(true);
			
			m_gameItemShop.Init(this);
			
			m_canStart = true;
			
			Init();

            m_global.AddPopup(this);

            if(bNeedAni)
            {
                GetComponent<Animation>().Play("Appear4Way");
            }
        }
        else if(gameObject.activeInHierarchy)
        {
            if(bNeedAni)
            {
				StartCoroutine(coClose());
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
	
	/// <summary>
	/// Only the animated close runs this: it pops the popup, saves INVALID_MODE as the last mode,
	/// and hides the object after the 0.5 second animation.
	/// </summary>
	private IEnumerator coClose()
	{
		m_global.PopPopup();
		
        m_setting.m_lastSelectedMode = GlobalDefine.INVALID_MODE;
        m_setting.Save();
        
        GetComponent<Animation>().Play("Disappear4Way");
		
        yield return new WaitForSeconds(0.5f);
		
        gameObject.SetActive(false);
	}
}
