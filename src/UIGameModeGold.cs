/*
 * Runs the gold game mode panel, where the player picks among two premium cells built from the
 * global gold conditions. Show(true) activates the panel and calls Init, which caches the global
 * objects, fills the cells, draws their summed price and wires the start and close buttons.
 * OnStart checks life and that a cell is checked, stores the choice in LobbyMgr's static fields
 * and sends DoStartGame. OnStartGameResult then either plays the start effect and loads the game
 * scene, or shows an error popup whose yes answer OnErrorReply maps to a shop by the stored error
 * code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameModeGold : UIGameMode {

	private const int MAX_CIPHER = 2;

	public UIButton m_btnStart;
	
	public UIButton m_btnClose;

	public PremiumListCell[] m_cell = new PremiumListCell[2];

	private GlobalMgr m_global;
	
	private GameInfo m_gameInfo;
	
	private CharacterInfo m_myCharInfo;
	
	private ClientMgr m_client;
	
	private Setting m_setting;
	
	private string m_strError;
	
	public PackedSprite[] m_totalPrice = new PackedSprite[MAX_CIPHER];

	// GameItemShop
	public UIGameItemShop m_gameItemShop;
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		
		m_gameInfo = m_global.m_gameInfo;
		m_client = m_global.GetClientMgr();
		
		m_myCharInfo = m_global.m_myCharInfo;
		
		for(int i = 0; i < m_cell.Length; i++)
		{
			m_cell[i].Set(this, m_global.m_goldCondition.GetAt(i), 1);
		}
		
		UpdateCondition();
		
		m_btnStart.scriptWithMethodToInvoke = this;
		m_btnStart.methodToInvoke = "OnStart";
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	/// <summary>
	/// Sums both cells' prices and draws the total with two digit sprites; cells priced 3 and 5
	/// give 8. OnStart calls it only to refresh the display and discards the result.
	/// </summary>
	public int UpdateCondition()
	{
		int total = 0;
		
		for(int i = 0; i < m_cell.Length; i++)
		{
			total += m_cell[i].GetPrice();
		}
		
		DrawPrice(total);

		return total;
	}
	
	public void DrawPrice(int price)
	{
		Tools.DrawSpriteNum(price, MAX_CIPHER, m_totalPrice, false);
	}

	public void OnClose()
	{
		Show(false, m_lobbyMgr, true);
	}
	
    /// <summary>
    /// Init runs before AddPopup because Init is what sets m_global; on the first show, swapping
    /// them would use a null m_global. m_lobbyMgr is stored even when hiding.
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
            // Only the animated close goes through coClose; hiding without animation skips
            // PopPopup and the saved mode reset.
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
	/// Resetting and saving m_lastSelectedMode makes the next LobbyMgr.Start pass INVALID_MODE to
	/// the selector instead of this panel's mode.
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

	/// <summary>
	/// m_canStart blocks a second start while a request is pending: it is cleared here, set back on
	/// every failure path, and left false on success as the scene changes.
	/// </summary>
	public void OnStart()
	{
		if(!m_canStart)
		{
			return;
		}
		
		m_canStart = false;
		
		UpdateCondition();
		
		string strPopupMsg = null;
		
		ErrorMsg errMsg = ErrorMsg.instance;
		
		if(m_myCharInfo.m_assetInfo.m_life <= 0)
		{
			// Setting m_strError lets a yes answer in OnErrorReply open the expendable shop.
			m_strError = GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE;
			
			strPopupMsg = errMsg.GetMsg(m_strError);
			
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
			
			m_canStart = true;
			
			return;	
		}
				
		if((!m_cell[0].IsChecked()) && (!m_cell[1].IsChecked()))
		{
			strPopupMsg = errMsg.GetMsg(GlobalDefine.COMMON_ERROR_GOLD_NOT_SELECTED);
			
			// The not-selected popup has no callback and leaves m_strError unchanged.
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strPopupMsg, null, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
			
			m_canStart = true;
			
			return;
		}

		m_gameInfo.m_gameMode = 1;
		m_global.m_itemTimeUseCount = 0;

		// m_itemTimeUseCount is 1 when the player holds at least one item at HILD_ITEM_SEQ,
		// otherwise 0, and is sent with the start request.
		if(m_global.m_myCharInfo.m_itemAsset.ITEM[GlobalDefine.HILD_ITEM_SEQ].m_count > 0)
        {
			m_global.m_itemTimeUseCount = 1;
		}
		
		m_global.EnableInput(false);
		
		Tools.ShowPopupLoading(transform, GlobalDefine.POPUP_DEFAULT_Z);

		LobbyMgr.model = 1;
		LobbyMgr.price[0] = m_cell[0].GetPrice();
		LobbyMgr.price[1] = m_cell[1].GetPrice();
		LobbyMgr.info[0] = m_cell[0].GetCode();
		LobbyMgr.info[1] = m_cell[1].GetCode();
		
		// The result arrives through OnStartGameResult, which closes the loading popup opened
		// above.
		m_client.DoStartGame(
			1,
			m_cell[0].GetPrice(),
			m_cell[1].GetPrice(),
			0,
			m_global.m_itemTimeUseCount,
			m_cell[0].GetCode(),
			m_cell[1].GetCode(),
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
			
			string strPopupMsg = Tools.GetErrorMsg(strError);
			
			m_strError = strError;
				
			switch(m_strError)
			{
				// 부족한 조건.
				case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_CONDITION): // -1030102
                {
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strPopupMsg, null, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
                }
                break;

                // This code string is grouped with the insufficient life, gold and coin codes and,
                // on yes, opens the gold shop.
                case ("-2014701"):
                case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE):
                case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_GOLD):
                case (GlobalDefine.COMMON_ERROR_INSUFFICIENT_COIN):
                {
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strPopupMsg, OnErrorReply, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z);
                }
                break;
				// Any other code gets an OK popup; only the default error code has its text
				// replaced by the receive failure message.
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
			
			m_canStart = true;
		}
	}
	
	/// <summary>
	/// Acts only on a yes answer, and only for codes that have a matching shop; other codes and
	/// answers do nothing.
	/// </summary>
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			{
				switch ( m_strError )
                {
					case ( GlobalDefine.COMMON_ERROR_INSUFFICIENT_LIFE ):
						Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_EXPENDABLE, transform, GlobalDefine.POPUP_SMALL_CIRCLE_Z, null);
						break;
					case ( "-2014701" ):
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
}
