/*
 * One cell of the gem-purchase shop: it draws an item's count and price with digit sprites and
 * runs a store purchase for that item. Tapping buy sends a product name to IosManager. On success
 * the client manager makes a pre-order, then an order with the returned order number, then
 * finishes it, each step chained through its result callback. A failure at any server step closes
 * the loading popup and shows an error popup.
 */
using UnityEngine;

public class ShopCellCash : MonoBehaviour {
	//////////////////////////////////////
	private const int MAX_COUNT_CIPHER	= 6;
	private const int MAX_PRICE_CIPHER	= 5;

	public UIButton		m_btnBuy;
	public PackedSprite	m_desc;

	public PackedSprite[]	m_numCount	= new PackedSprite[MAX_COUNT_CIPHER];
	public PackedSprite[]	m_numPrice	= new PackedSprite[MAX_PRICE_CIPHER];

	public UnityEngine.Transform m_transCount;
	public UnityEngine.Transform m_transPrice;	

	public PackedSprite m_priceComma;

	private GlobalMgr	m_global	= null;
	private ClientMgr	m_client	= null;
	private UIShopCash	m_parent	= null;
	private ItemInfo	m_item		= null;
	/// <summary>
	/// Static, so it holds the last item whose purchase was started from any cell.
	/// </summary>
	private static ItemInfo m_item_temp		= null;

	private string		m_strError; 
	private string		m_signature;
	private string		m_json;
	private string		m_strOrderNo;
	private string		m_strBillCode;

	public void Set(ItemInfo item, UIShopCash parent, int seq) {
		Init();
		m_item	= item;

		// A null item hides the whole cell and skips all drawing.
		if (m_item == null) {
			gameObject.SetActive(false);
			return;
		}

		m_parent= parent;

		//아이템 아이콘
		m_desc.PlayAnim(0, seq);

		DrawCount();
		DrawPrice();
	}

	void Init() {
		//구매버튼 Callback 설정		
		m_btnBuy.scriptWithMethodToInvoke	= this;
		m_btnBuy.methodToInvoke				= "OnBuyStart";

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		// Replaces whatever m_transPrice held with the child named "4_itemPrice".
		m_transPrice = transform.FindChild("4_itemPrice");
	}

	void DrawCount() {
		bool bFind			= false;

		// Digits are walked from the highest place down; bFind turns true at the first non-zero
		// digit, so leading zeros stay hidden while later zeros show. For a count of 0, only the
		// ones place is shown, as 0.
		for( int i=(MAX_COUNT_CIPHER-1); i>=0; i--) {
			//ex) 853,784 -> 8, 5, 3, 7, 8, 4 순으로	
			int num			= Tools.GetCipherNum(m_item.m_count, i);

			if (num != 0)	bFind = true;
			m_numCount[i].Hide (!bFind);
			m_numCount[i].PlayAnim(0, num);
		}
		if (bFind == false) {
			m_numCount[0].Hide(false);
			m_numCount[0].PlayAnim(0, 0);
		}
		int maxIdx	= Tools.GetMaxCipher(m_item.m_count);
		// The count group shifts left by 0.12 for each unused digit slot; with a GetMaxCipher
		// result of 2, x = -(6 - 3) * 0.12 = -0.36.
		m_transCount.localPosition = new Vector3( -(MAX_COUNT_CIPHER - (maxIdx + 1)) * 0.12f, -0.32f, -0.05f);
	}

	void DrawPrice() {
		bool bFind			= false;

		for( int i=(MAX_PRICE_CIPHER-1); i>=0; i--) {
			//ex) 853,784 -> 8, 5, 3, 7, 8, 4 순으로	
			int num			= Tools.GetCipherNum(m_item.m_price, i);

			if (num != 0)	bFind = true;
			m_numPrice[i].Hide (!bFind);
			m_numPrice[i].PlayAnim(0, num);
		}
		// Below 100 the hundreds place is forced to show 0, so a price of 99 draws as 0, 9, 9.
		if (m_item.m_price < 100) {
			m_numPrice[2].PlayAnim(0, 0);
			m_numPrice[2].Hide(false);
		}
		if (bFind == false) {
			m_numPrice[0].Hide(false);
			m_numPrice[0].PlayAnim(0, 0);
		}

		//xxx.xxx 에서 3자리를 넘어가면 컴마 표시~
		int maxIdx	= Tools.GetMaxCipher(m_item.m_price);
		m_priceComma.Hide(maxIdx < 3);
	}

	//구매
	public void OnBuyStart()
	{
		m_strOrderNo = string.Empty;
		m_strBillCode = string.Empty;

		m_item_temp = m_item;

		string sTemp = string.Empty;

		// The item index picks the store product name sent to IosManager.
		if (m_item.m_index.ToString() == "10203")
			sTemp = "Diamond60";
		if (m_item.m_index.ToString() == "10204")
			sTemp = "Diamond120";
		if (m_item.m_index.ToString() == "10205")
			sTemp = "Diamond300";
		if (m_item.m_index.ToString() == "10206")
			sTemp = "Diamond600";
		if (m_item.m_index.ToString() == "10207")
			sTemp = "Diamond1300";
		if (m_item.m_index.ToString() == "10208")
			sTemp = "Diamond3300";

		IosManager.Instance.sendToIOS(new IosManager.OnReply(OnReply), sTemp);
	}

	public void OnReply(bool bSucess, string msg)
	{
		// A failed store reply takes no further step.
		if (bSucess)
		{
			m_client.DoBuyCashPreOrder(m_item, "NONE", new ClientMgr.delReturn(OnPreOrderResult));
			Debug.Log(msg);
		}
	}

	//1단계 발주요청
	public void OnPreOrderResult(bool bSuccess, string strOutput) {
		Debug.Log("################### OnPreOrderResult");
		if (bSuccess) {
			string[] splitter = new string[] {","}; 
			
			// Output is expected as the order number and bill code separated by a comma; both are
			// stored in fields for the later steps.
			string[] sFinderor = strOutput.Split(splitter, System.StringSplitOptions.None); 
			m_strOrderNo = sFinderor[0];
			m_strBillCode = sFinderor[1];

			BuyItemOrder(m_strOrderNo, m_strBillCode);
		}
		else {
			Tools.ClosePopupLoading();

			switch(strOutput) {
			default:
				strOutput = Tools.GetErrorMsg(strOutput);
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strOutput, null, transform, -10f);					
				break;
			}
		}
	}


	//2단계 발주 요청
	public void BuyItemOrder(string strOrderNo, string strBillCode)
	{
		m_signature	= string.Empty;
		m_json		= string.Empty;
		
		// Sent with the signature and json fields just emptied and the order number stored by
		// OnPreOrderResult.
		m_client.DoBuyCashOrder(m_signature, m_json, m_strOrderNo, new ClientMgr.delReturn(OnOrderResult));
	}


	//3단계 2단계 승인 결과. 2단계 성공시 3단계(아이템 넘겨주고)
	public void OnOrderResult(bool bSuccess, string strError) 
	{
		Debug.Log("################### OnOrderResult");
		if(bSuccess) {
			// Success moves on to the finishing step with the same stored order number.
			m_client.DoBuyCashOrderFinish(m_strOrderNo, "S", "N", new ClientMgr.delReturn(OnOrderFinishResult));
		}
		else {
			Tools.ClosePopupLoading();
			m_strError	= strError;
			switch( m_strError) {
			case "-2012101":
				strError	= Tools.GetErrorMsg(strError);
				// This yes/no popup has no reply handler, so either answer only closes it.
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, null, transform, -10f);					
				break;
			default:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strError, null, transform, -10f);					
				break;
			}
		}
	}

	//4단계 결과 처리
	public void OnOrderFinishResult(bool bSuccess, string strError) 
	{
		Debug.Log("################### OnOrderFinishResult");
		if(bSuccess) {
			// Last step of the chain: closes loading, shows the success message and plays the
			// purchase sound.
			Tools.ClosePopupLoading();
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, (int)UIShopCash.SHOP_MSG.SM_SUCCESS, null, transform, -10f);					
			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
		}
		else 
		{
			Tools.ClosePopupLoading();
			m_strError	= strError;
			switch( m_strError) {
			case "-2012101":
				strError	= Tools.GetErrorMsg(strError);
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, null, transform, -10f);					
				break;
			default:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strError, null, transform, -10f);					
				break;
			}
		}
	}
}
