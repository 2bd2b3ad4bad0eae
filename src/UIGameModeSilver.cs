/*
 * Runs the silver game mode panel, which starts a game with no cell choice: every price and code
 * sent is a free constant. OnStart plays the button sound, sets mode 0, checks life, disables
 * input, shows the loading popup and sends the request. OnStartGameResult either plays the start
 * effect and loads the game scene, or restores input and shows an error popup. OnErrorReply turns
 * a yes into a shop popup for the remembered error, and Show and coClose open and close the panel
 * as the other mode panels do.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameModeSilver : UIGameMode {

	public UIButton m_btnStart;
	
	public UIButton m_btnClose;

	private GlobalMgr m_global;
	
	private GameInfo m_gameInfo;
	
	private ClientMgr m_client;
	
	private Setting m_setting;
	
	private string m_strError;
	
	private CharacterInfo m_myCharInfo;

	// GameItemShop
	public UIGameItemShop m_gameItemShop;
	
	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		
		m_gameInfo = m_global.m_gameInfo;
		m_myCharInfo = m_global.m_myCharInfo;
		m_client = m_global.GetClientMgr();
		
		m_btnStart.scriptWithMethodToInvoke = this;
		m_btnStart.methodToInvoke = "OnStart";
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	public void OnStart()
	{
		if(!m_canStart)
		{
			return;
		}
		
		m_canStart = false;
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		// The mode is written before the life check, so it is 0 even when the start is refused.
		m_gameInfo.m_gameMode = 0;

		ErrorMsg errMsg = ErrorMsg.instance;
		
		if(m_myCharInfo.m_assetInfo.m_life <= 0)
		{
			m_strError = GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE;

			string			strPopupMsg = errMsg.GetMsg(m_strError);

			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);

	       	// Set back so the player can retry after the popup.
	       	m_canStart = true;
			return;

		}

		m_global.EnableInput(false);
		
		m_global.m_itemTimeUseCount = 0;

		if(m_global.m_myCharInfo.m_itemAsset.ITEM[GlobalDefine.HILD_ITEM_SEQ].m_count > 0)
        {
			m_global.m_itemTimeUseCount = 1;
		}
		
		Tools.ShowPopupLoading(transform, GlobalDefine.POPUP_DEFAULT_Z);

		// Only model is written; LobbyMgr.price and info keep whatever the last gold or VIP start
		// left there.
		LobbyMgr.model = 0;
		
		m_client.DoStartGame(
			0,
			GlobalDefine.FREE_PRICE,
			GlobalDefine.FREE_PRICE,
			0,
			m_global.m_itemTimeUseCount,
			GlobalDefine.FREE_CODE,
			GlobalDefine.FREE_CODE,
			GlobalDefine.FREE_CODE,
			GlobalDefine.FREE_CODE,
			OnStartGameResult);
		
	}
	
	IEnumerator StartGame()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_START_GAME);
		
		m_lobbyMgr.ShowStartFX();
		
		yield return new WaitForSeconds(GlobalDefine.SEC_START_SCENE);
		
		m_global.GoScene(GlobalDefine.SCENE_NAME_GAME);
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
			
			m_strError = strError;
			
			string strPopupMsg = Tools.GetErrorMsg(strError);
			
			// Life and coin codes get a yes/no popup; every other code, insufficient gold and
			// condition included, gets an OK popup, and the default error code's text is replaced
			// by the receive failure message.
			UICommonPopupSmall.POPUP_TYPE type = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;
			
			switch(m_strError)
			{
                case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE):
				case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_COIN):
                {
                    type = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;
                }
                break;
				default:
				{
					if( strError == GlobalDefine.COMMON_ERROR_DEFAULT )
					{
						strPopupMsg = Config.MSG_RECEIVING_FAIL;
					}
					type = UICommonPopupSmall.POPUP_TYPE.PT_OK;
				}
				break;
			}
			
			Tools.ShowCommonPopupSmall( type, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
			
			m_canStart = true;
		}
	}
	
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			{
				switch ( m_strError )
                {
					case ( GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE):
						// The shop opens one unit below POPUP_SMALL_CIRCLE_Z, where the gold and
						// VIP panels use that value directly.
						Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_EXPENDABLE, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z - 1.0f, null);
						break;
					case ( GlobalDefine.COMMON_ERROR_INSUFFICIENT_COIN ):
						Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_SILVER, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z - 1.0f, null);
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
	/// Activates the panel, resets the item shop and allows start, then runs Init, which sets
	/// m_global, before AddPopup, and plays the optional appear animation.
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
	/// Pops the popup and saves INVALID_MODE as the last mode so the lobby does not reselect this
	/// panel, then deactivates after the 0.5 second disappear animation.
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
