/*
 * Runs the candy exchange popup: it shows the player's candy count and its money value, lets the
 * player pick an amount from a fixed list and type an account into an IMGUI text field, and sends
 * an exchange request. ShowPopup must run before Start, since Init fetches the GlobalMgr objects
 * that Start and every later method use. Update recomputes the Pay button's visibility each frame
 * from the chosen amount, the account text, a stored wait time and the candy count. Pay sends the
 * request through ClientMgr, and its callback either opens the order popup or shows an error,
 * closing this popup in both cases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class PopupCandyShop : UIPopup
{
	public const int MAX_CIPHER = 6;
	public GameObject m_goPopup;
	public PackedSprite [] m_numMyCandy = new PackedSprite [MAX_CIPHER];
	public PackedSprite m_dotMyCandy;

	public UIScrollList m_ctrlGoodsList;
	private CandyGoodsList m_candyGoodsList;
		                 
	public UIButton m_btnClose;
	public UIButton m_btnPay;
	public UIButton m_btnOrder;
	public UIButton m_btnInput;
	
	public SpriteText restOfTime;
	public SpriteText amountOfMoney;
	public SpriteText m_textMoney;
	public SimpleSprite m_textAccount;
	private Rect m_rcAccount;
	string money;
	string account;
	
	GUISkin m_guiSkin;
	
	int m_lastDrawCandyCount = -1;
	/// <summary>
	/// Set by the first ClosePopup, so a second close during the animation does nothing.
	/// </summary>
	bool m_bClosing = false;
	/// <summary>
	/// Choices offered by OnClickInput. Each is a whole number, so Convert.ToInt32 in Pay and
	/// Update can parse it.
	/// </summary>
	List<string> moneyList = new List<string>{"100","150","200","250","300","350","400","450","500","550","600",
		"650","700","750","800","850","900","950","1000"};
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
		
		m_btnPay.scriptWithMethodToInvoke = this;
		m_btnPay.methodToInvoke = "Pay";

		m_btnOrder.scriptWithMethodToInvoke = this;
		m_btnOrder.methodToInvoke = "Order";
		
		m_btnInput.scriptWithMethodToInvoke = this;
		m_btnInput.methodToInvoke = "OnClickInput";
		
		m_lastDrawCandyCount = -1;
		
		m_candyGoodsList.Clear();
		
		if(m_client != null)
		{
			// Asks the server to refresh character data; this is skipped when no ClientMgr exists.
			m_client.DoRefreshCharInfo(null);
		}
		
		GUISkinManager mgr = GUISkinManager.GetMgr();
		m_guiSkin = mgr.m_skinIntroInput;
		money      = string.Empty;
		account = string.Empty;	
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
		// OnGUI draws the account field inside this sprite's screen rectangle.
		m_rcAccount = Tools.GetSpriteGUIRect( m_textAccount );
		m_global.EnableInput(true);

	}
#endregion
	void Update()
	{
		this.DrawMyCandyCount();
		// The money value is a tenth of the candy count, so 1234 candies show 123.4.
		amountOfMoney.Text = (m_lastDrawCandyCount * 0.1f).ToString();
		
		// Counts digits in the account for the 11-digit check below.
		int nCount = 0;
		// The Pay button is set several times below and the last SetActive in the frame wins.
		// First the amount decides: below 100 or no account hides it, and both fields empty shows
		// it. Then the account format decides, and after that the wait-time and candy checks can
		// only hide it.
		if(money != string.Empty)
		{
			if(float.Parse (money) < 100 || account == string.Empty)
			{				
				m_btnPay.gameObject.SetActive(false);				
			}
			else
			{
				m_btnPay.gameObject.SetActive(true);
			}
		}
		else if (account == string.Empty && money == string.Empty) 
		{
			m_btnPay.gameObject.SetActive(true);
		}
		
		
		// An account passes if it has an '@' before its last '.', or is exactly 11 digits;
		// otherwise Pay is hidden. An account with no amount chosen also hides Pay.
		if(account != string.Empty)
		{
			m_btnPay.gameObject.SetActive(true);
			for(int i = 0; i < account.Length; ++i)
			{
				int idx = account.IndexOf("@");
				int idx2 = account.LastIndexOf(".");
				
				char ch = account[i];
				if(idx < 0)
				{
					m_btnPay.gameObject.SetActive(false);			
				}
				else if (idx2 < 0) {
					m_btnPay.gameObject.SetActive(false);			
				}
				else if (idx > idx2) {
					m_btnPay.gameObject.SetActive(false);					
				}
				if(ch >= '0' && ch <= '9')
				{
					++nCount;	
				}
			}
			if(account.Length == 11 && nCount == 11)
			{
				m_btnPay.gameObject.SetActive(true);
			}
			if(money == string.Empty)
			{
				m_btnPay.gameObject.SetActive(false);					
			}
		}
		
		// With no "RestTime" key the default is now, so the span is not positive and the countdown
		// is cleared. A future time shows the remaining h:m:s and hides Pay.
		string strDate = PlayerPrefs.GetString("RestTime", DateTime.Now.ToString());
		TimeSpan timespan = DateTime.Parse (strDate) - DateTime.Now;	
		if(timespan.TotalMinutes > 0)
		{
			restOfTime.Text = string.Format ("剩余时间:{0:00}:{1:00}:{2:00}", timespan.Hours, timespan.Minutes,timespan.Seconds);
			m_btnPay.gameObject.SetActive(false);			
		}
		else
		{
			restOfTime.Text = string.Empty;
		}
		// Each unit of money needs 10 candies, so an amount of 100 needs at least 1000.
		if(money != string.Empty && m_lastDrawCandyCount < Convert.ToInt32(money) * 10)
		{
			m_btnPay.gameObject.SetActive(false);						
		}
		
	}
	
	void DrawMyCandyCount()
	{
		// m_lastDrawCandyCount starts at -1, so the first frame always draws; after that the
		// digits redraw only when the count changes.
		if(m_lastDrawCandyCount != m_myCharInfo.m_assetInfo.m_candy)
		{
			m_lastDrawCandyCount = m_myCharInfo.m_assetInfo.m_candy;
			int nMaxCipher = Tools.GetMaxCipher(m_lastDrawCandyCount);
			
			// The dot sprite is hidden while GetMaxCipher reports fewer than 3 digits.
			m_dotMyCandy.Hide(nMaxCipher < 3);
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
		// The popup leaves the global popup stack at once, then waits 0.3 s for the close
		// animation before running m_delClose and destroying the object.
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
		// The count is read once and one cell is created per frame, so items added after this
		// starts aren't shown.
		int goodsCount = m_candyGoodsList.Count;
		GameObject prefCell = Resources.Load("Common/pref/PopupCandy/prefPopupCandyShopCell") as GameObject;

		yield return new WaitForEndOfFrame();
		
		for (int seq = 0; seq < goodsCount; ++seq) 
		{
			CandyGoods goodsItem = m_candyGoodsList.GetAt(seq);
			UIListItem listItem = m_ctrlGoodsList.CreateItem(prefCell);
			CandyGoodsCell cell = listItem.GetComponent<CandyGoodsCell>();
			cell.Set(goodsItem);
			
			yield return new WaitForEndOfFrame();
		}
	}

	void OnGUI()
	{
		GUI.skin = m_guiSkin;			
		// Reads back the typed text on each GUI event, keeping at most 100 characters.
		account = GUI.TextField( m_rcAccount, account, 100);
	}
	
	public void Pay()
	{
		if(money != string.Empty)
		{
			
			// The loading popup is closed by OnCandyExchangeInsertResult, or right away in the
			// certification "0" branch.
			Tools.ShowPopupLoading(this.transform);
			
			int nValue = System.Convert.ToInt32( money );
			UserInfo myInfo = m_global.m_myInfo;
			// Only certification "0" closes the loading popup and shows the phone-certification
			// notice, and "1" sends the order; any other value sends nothing and leaves the loading
			// popup open.
			if(myInfo.m_hp_certification.Equals("0"))
			{
				Tools.ClosePopupLoading();
				UICommonPopup popup = Tools.ShowCommonPopup();
				string strComment = "为确保安全性,请先完成手机认证\n认证路径:\n更多－>账号设置－>手机认证";
				popup.ShowPopup( strComment, transform.position.z-5f );				
			}
			else if(myInfo.m_hp_certification.Equals("1"))
			{
				m_client.DoGetCandyExchangeInsert(new ClientMgr.delReturn(OnCandyExchangeInsertResult), nValue, account);		
			}
		}
	}
	
	public void OnCandyExchangeInsertResult(bool bSuccess, string errCode)
	{
		Tools.ClosePopupLoading();	
		
		if(bSuccess)
		{
			// On success the order popup opens before this one closes.
			Tools.ShowPopupCandyShopOrder(this.transform);	
			ClosePopup();			
		}
		else
		{
			ClosePopup();
			// Each listed error code shows its own message, with -2233030 and -2233050 sharing
			// one. Any other code shows a generic system-error message.
			if( errCode.Equals("-2233020") )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "亲，请在11号11：00后提交订单", null, transform);
				
			}
			else if( string.Compare(errCode, "-2233030") == 0 )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "找不到您的信息", null, transform);
			}
			else if( string.Compare(errCode, "-2233040") == 0 )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "写的信息错误\n再试试一下", null, transform);				
			}
			else if( string.Compare(errCode, "-2233050") == 0 )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "找不到您的信息", null, transform);
			}
			else
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "系统错误，请稍后再试", null, transform);
			}
		}
	}
	
	public void Order()
	{
		// Opens the order popup, whose own close reopens this shop.
		Tools.ShowPopupCandyShopOrder(this.transform);	
		ClosePopup();					
	}
	
	public void OnClickInput()
	{
		UIScrollSelector uiScrollSelector = Tools.ShowSelector();
		uiScrollSelector.Set(moneyList, OnSelectMoney, this.transform);
	}
	
	public void OnSelectMoney( bool bSelect, int code, string strDesc)
	{
		if(bSelect)
		{
			// Only a confirmed selection changes the amount, updating both the stored value and
			// the label.
			money        = strDesc;
			m_textMoney.Text = strDesc;
		}
	}
}
