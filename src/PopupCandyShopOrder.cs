/*
 * Shows the candy exchange order list with the player's candy count. ShowPopup runs Init, which
 * fetches the GlobalMgr objects that Start needs, shows a loading popup and requests exchange
 * data. The callback closes the loading popup and builds one cell per item in m_candyGoodsList,
 * passing this popup to each cell. Closing reopens the candy shop popup before this one is
 * removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCandyShopOrder : UIPopup
{
	public const int MAX_CIPHER = 6;
	public GameObject m_goPopup;
	public PackedSprite [] m_numMyCandy = new PackedSprite [MAX_CIPHER];
	public PackedSprite m_dotMyCandy;

	public UIScrollList m_ctrlGoodsList;
	private CandyGoodsList m_candyGoodsList;
		                 
	public UIButton m_btnClose;
	
	int m_lastDrawCandyCount = -1;
	/// <summary>
	/// Set by the first ClosePopup, so a second close during the animation does nothing.
	/// </summary>
	bool m_bClosing = false;
	GlobalMgr m_global;
	UserInfo m_myInfo;
	CharacterInfo m_myCharInfo;
	ClientMgr m_client;
	
	void Start()
	{
		m_goPopup.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		
		m_global.AddPopup(this);
	}
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_myInfo = m_global.m_myInfo;
		m_client = m_global.GetClientMgr();
		m_myCharInfo = m_global.m_myCharInfo;
		m_candyGoodsList = m_global.m_candyGoodsInfo;
		
		m_ctrlGoodsList.ClearList(true);
		m_candyGoodsList.Clear();
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "ClosePopup";
		
		m_lastDrawCandyCount = -1;
		
		m_candyGoodsList.Clear();
		
		Tools.ShowPopupLoading(this.transform);

		// OnGetCandyExchangeInfo is the callback and closes the loading popup shown above.
		m_client.DoGetCandyExchangeInfo( new ClientMgr.delReturn (OnGetCandyExchangeInfo));
		
		GUISkinManager mgr = GUISkinManager.GetMgr();

	}
	
    public void OnGetCandyExchangeInfo(bool bSuccess, string errCode)
	{
		Tools.ClosePopupLoading();
		
		// On failure an error is shown, but the list is still built from whatever m_candyGoodsList
		// holds.
		if(bSuccess == false)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "系统错误，请稍后再试", null, transform);
		}
		
		StartCoroutine( coMakeGoodsList() );
	}

	public void OnCandyGoodsListResult(bool bSuccess, string errCode)
	{
		Tools.ClosePopupLoading();
		
		StartCoroutine( coMakeGoodsList() );
	}
#region implemented abstract members of UIPopup
	public void ShowPopup(Transform transParent, float zDelta)
	{
		Init();
	}
#endregion
	void Update()
	{
		this.DrawMyCandyCount();
	}
	
	void DrawMyCandyCount()
	{
		if(m_lastDrawCandyCount != m_myCharInfo.m_assetInfo.m_candy)
		{
			m_lastDrawCandyCount = m_myCharInfo.m_assetInfo.m_candy;
			int nMaxCipher = Tools.GetMaxCipher(m_lastDrawCandyCount);
			
			// Unlike in the shop popup, the dot sprite is optional here.
			if(m_dotMyCandy != null)
			{
				m_dotMyCandy.Hide(nMaxCipher < 3);
			}
			Tools.DrawSpriteNum(m_lastDrawCandyCount, MAX_CIPHER, m_numMyCandy, false);
		}
	}
	
	public void ClosePopup()
	{
		if(m_bClosing)	return;
		m_bClosing = true;
		StartCoroutine ( coClosePopup() );
	}

	IEnumerator coClosePopup()
	{
		// Reopens the candy shop first, so closing this popup by button or Escape returns to the
		// shop.
		Tools.ShowPopupCandyShop(this.transform);
		m_global.PopPopup();
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		
		yield return new WaitForSeconds(0.3f);	
		
		if(m_delClose != null)
		{
			m_delClose();
		}
		DestroyImmediate(this.gameObject, false);
	}

#region implemented abstract members of UIPopup
	public override void OnEscape ()
	{
		ClosePopup ();
	}
#endregion
	IEnumerator coMakeGoodsList()
	{
		// The count is read once. After a first end-of-frame wait, cells are added one per frame.
		int goodsCount = m_candyGoodsList.Count;
		GameObject prefCell = Resources.Load("Common/pref/PopupCandy/prefPopupCandyShopOrderCell") as GameObject;

		yield return new WaitForEndOfFrame();
		
		for (int seq = 0; seq < goodsCount; ++seq) 
		{
			CandyGoods goodsItem = m_candyGoodsList.GetAt(seq);
			UIListItem listItem = m_ctrlGoodsList.CreateItem(prefCell);
			CandyGoodsOrderCell cell = listItem.GetComponent<CandyGoodsOrderCell>();
			cell.Set(goodsItem, this);
			
			yield return new WaitForEndOfFrame();
		}
	}
}
