/*
 * Lets the player pick an amount of candy to give another user, shows the gem cost beside their
 * own gem balance, and sends the gift through the client manager. ShowPopup runs first and stores
 * the target user, the placement and the close callback. Unity's Start then runs Init, which reads
 * the shared GlobalMgr state, wires the buttons and draws the starting numbers. The add buttons
 * change the candy count and recompute the cost, OnGive sends the request, and OnGiveResult either
 * posts a gift chat message and closes or shows an error popup. Every close goes through
 * ClosePopup, which pops the popup from the global stack, animates it out, runs the close callback
 * and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;

public class PopupGiveCandy : UIPopup {
	/// <summary>
	/// Init overwrites this with the candy item's price divided by its count, so the value set here
	/// or in the Inspector does not last past Init.
	/// </summary>
	public float CANDY_PRICE = 1f;
	public const int MAX_GIVE_COUNT = 999999;
	public const int MAX_GIVE_CIPHER = 6;
	public const int MAX_GEM_CIPHER = 6;

	public UnityEngine.GameObject 	m_goPopup;
	public UnityEngine.GameObject	m_anchorNumGive;

	public PackedSprite[]	m_numGive	= new PackedSprite[MAX_GIVE_CIPHER];
	public PackedSprite[]	m_numMyGem	= new PackedSprite[MAX_GIVE_CIPHER];
	public PackedSprite[]	m_numUseGem	= new PackedSprite[MAX_GIVE_CIPHER];
	public PackedSprite		m_dotGive;
	public PackedSprite		m_dotMyGem;
	public PackedSprite		m_dotUseGem;

	public const int MAX_ADD_COUNT_BUTTON = 5;
	/// <summary>
	/// Amount each add button applies, by button index; index 0 is handled in OnAdd as a reset, not
	/// as adding zero.
	/// </summary>
	static readonly	int[] 		m_addCount = new int[]{0, 100, 500, 1000, 5000};

	public UIButton[]	m_btnAddCount	= new UIButton[MAX_ADD_COUNT_BUTTON];


	private int m_useGemCount = 0;
	private int m_giveCandyCount = 0;

	public UIButton 	m_btnCancel;
	public UIButton 	m_btnGive;
	public UIButton		m_btnClose;

	private GlobalMgr	m_global	= null;
	private UserInfo	m_myInfo	= null;
	private UserInfo	m_targetUser= null;

	private CharacterInfo m_myCharInfo = null;
	private ClientMgr	m_client	= null;

	private ItemInfo	m_candyItemInfo = null;

	//팝업 Close Delegate
	public delegate void delOnPopupClose();
	public delOnPopupClose m_delPopupClose = null;


	private void Start()
	{
		Init();

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		m_goPopup.GetComponent<UnityEngine.Animation>().Play("Appear4Way");
		m_global.AddPopup(this);
	}

	public void ShowPopup(UserInfo targetUser, UnityEngine.Transform transParent, float zDelta,delOnPopupClose delClose)
	{
		m_targetUser		= targetUser;
		// Placed zDelta along z from the parent's depth, so it layers relative to the caller
		// rather than at a fixed depth.
		transform.position	= new UnityEngine.Vector3(0f, 0f, transParent.position.z + zDelta);

		// Starts at zero scale until Start plays the appear animation.
		m_goPopup.transform.localScale	= new UnityEngine.Vector3(0f, 0f, 1f);

		m_delPopupClose = delClose;
	}

	void Init() {
		m_global	= GlobalMgr.instance;
		m_myInfo	= m_global.m_myInfo;
		m_myCharInfo= m_global.m_myCharInfo;
		m_client	= m_global.GetClientMgr();

		m_candyItemInfo = m_global.m_itemShopInfo.CANDY_ITEM_INFO;

		// Gems per candy, as a float: for example, an item priced 10 with a count of 100 gives
		// 0.1.
		CANDY_PRICE = (float)m_candyItemInfo.m_price / (float)m_candyItemInfo.m_count;

		//닫기 버튼
		m_btnCancel.scriptWithMethodToInvoke	= this;
		m_btnCancel.methodToInvoke				= "OnCancel";

		//거래
		m_btnGive.scriptWithMethodToInvoke	= this;
		m_btnGive.methodToInvoke			= "OnGive";

		//닫기
		m_btnClose.scriptWithMethodToInvoke	= this;
		m_btnClose.methodToInvoke			= "ClosePopup";

		//초기값
		m_giveCandyCount	= 0;
		// Cost is candies times the per-candy price, truncated to an int, then multiplied by 4;
		// with a count of 0 it is 0.
		m_useGemCount		= (int)(m_giveCandyCount * CANDY_PRICE) * 4;

		//추가 버튼 설정
		for( int i=0; i<MAX_ADD_COUNT_BUTTON; i++) {
			m_btnAddCount[i].scriptWithMethodToInvoke	= this;
			m_btnAddCount[i].methodToInvoke				= "OnAdd_" + i;
		}
		UpdateCandyInfo();

	}

	void OnAdd(int seq) {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// Seq 0 clears both the count and the cost together.
		if (seq == 0) {
			m_giveCandyCount	= 0;
			m_useGemCount		= 0;
		}
		else
		{
			// An addition that would go past MAX_GIVE_COUNT is ignored and the count stays as it
			// was, though the display is still redrawn. Example at 0.1 per candy: adding 500 to
			// 500 gives 1000 candies and (int)(100) * 4 = 400 gems.
			if( MAX_GIVE_COUNT >= (m_giveCandyCount + m_addCount[seq])  ) {
				m_giveCandyCount	+= m_addCount[seq];
				m_useGemCount		= (int)(m_giveCandyCount * CANDY_PRICE) * 4;
			}
		}
		UpdateCandyInfo();
	}


	/// <summary>
	/// Redraws three numbers: candies to give, the player's current gems and the gems this gift
	/// would use. For each, the separator dot shows only once GetMaxCipher returns 3 or more.
	/// </summary>
	void UpdateCandyInfo() {
		//보낼 젤리
		float dotPos	= Tools.GetMaxCipher(m_giveCandyCount);
		m_dotGive.Hide (!(3 <= dotPos) );
		// The give-count digits shift right by 0.14 for each step of GetMaxCipher, starting from
		// -0.68.
		m_anchorNumGive.transform.localPosition	= new UnityEngine.Vector3(-0.68f + (dotPos * 0.14f), 0f, -0.1f);

		Tools.DrawSpriteNum (m_giveCandyCount, MAX_GIVE_CIPHER, m_numGive, false);

		//현재내가소유한 젬
		dotPos			= Tools.GetMaxCipher(m_myCharInfo.m_assetInfo.m_cash);
		m_dotMyGem.Hide(!(3 <= dotPos) );
		Tools.DrawSpriteNum (m_myCharInfo.m_assetInfo.m_cash, MAX_GEM_CIPHER, m_numMyGem, false);

		//사용하는 젬
		dotPos			= Tools.GetMaxCipher(m_useGemCount);
		m_dotUseGem.Hide(!(3 <= dotPos) );
		Tools.DrawSpriteNum (m_useGemCount, MAX_GEM_CIPHER, m_numUseGem, false);
	}

	public void OnAdd_0() {
		OnAdd(0);
	}

	public void OnAdd_1() {
		OnAdd(1);
	}

	public void OnAdd_2() {
		OnAdd(2);
	}

	public void OnAdd_3() {
		OnAdd(3);
	}

	public void OnAdd_4() {
		OnAdd(4);
	}


	//거래하기
	public void OnGive() {

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// A zero count sends nothing: it shows an OK message popup and returns before the loading
		// popup opens.
		if( 0 == m_giveCandyCount) {
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK 
			                           						, Tools.GetErrorMsg(-7100001)
			                           						, null
			                           						, transform
			                           						);
			return;
		}

		Tools.ShowPopupLoading(transform);

		// The amount is sent in item packs by integer division, so with a pack count of 100, 500
		// candies become 5.
		m_client.DoGiveCandy(
				m_targetUser,
				m_candyItemInfo,
				m_giveCandyCount/m_candyItemInfo.m_count,
				new ClientMgr.delReturn(OnGiveResult));
	}

	public void OnGiveResult(bool bSuccess, string errCode) {
		// Closes the loading popup opened in OnGive, on both success and failure.
		Tools.ClosePopupLoading();
		if( bSuccess ) {

			//채팅보내기 
			string str		= Tools.GetErrorMsg(7100000);
			str				= str.Replace("#FROM#", m_global.m_myInfo.m_name);
			str				= str.Replace("#TO#", m_targetUser.m_name);
			str				= str.Replace("#COUNT#", m_giveCandyCount.ToString());

			m_client.DoSendChat(m_targetUser.m_no, str , m_myInfo.m_name, 0, Chat.MESSAGE_TYPE_CANDY_GIFT, null);
			ClosePopup();
		}
		else {
			switch( errCode ) {
			// For this code the popup asks yes or no and routes the answer to OnErrorReply; any
			// other code only gets an OK popup.
			case "-2019501":
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO 
			                           						, Tools.GetErrorMsg(errCode)
			                           						, new UICommonPopupSmall.OnReply(OnErrorReply)
			                           						, transform
			                           						,-5f
			                           						);
				break;
			default:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK 
			                           						, Tools.GetErrorMsg(errCode)
			                           						, null
			                           						, transform
			                           						,-5f
			                           						);
				break;
			}
		}
	}
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch (answer)
		{
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			{
				// Yes opens the shop on the gold category and closes this popup; No leaves this
				// popup open.
				Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_GOLD, transform, -1f);
				ClosePopup();
			}	break;
			
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			{
			
			}	break;
		}
	}

	//팝업 닫기
	public void OnCancel() {
		ClosePopup();
	}

	//팝업 닫기
	public void ClosePopup() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		StartCoroutine(coClosePopup());
	}
	IEnumerator coClosePopup() {
		// The popup leaves the global stack at once; the callback runs only after the 0.3 second
		// disappear wait, while the object still exists, right before DestroyImmediate.
		m_global.PopPopup();
		m_goPopup.GetComponent<UnityEngine.Animation>().Play("Disappear4Way");

		Tools.PlayCommonSound (CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		yield return new UnityEngine.WaitForSeconds(0.3f);

		///화면사라지면서 쓰던 콜백함수
		if (m_delPopupClose != null)
		{
			m_delPopupClose();
		}

		DestroyImmediate(gameObject);
	}
	
	/// <summary>
	/// Escape behaves the same as the cancel and close buttons.
	/// </summary>
	public override void OnEscape() {
		ClosePopup();
	}
}
