/*
 * One cell of the coin shop: it draws an item's count and price with digit sprites, hiding leading
 * zeros, and passes the item to the parent UIShopCoin when its buy button is pressed. Set must run
 * first, since it wires the button and stores the item and parent; a null item hides the cell.
 */
using UnityEngine;

public class ShopCellCoin : MonoBehaviour {
	private const int MAX_COUNT_CIPHER	= 6;
	private const int MAX_PRICE_CIPHER	= 5;

	public UIButton		m_btnBuy;
	public PackedSprite	m_desc;
	
	public PackedSprite[]	m_numCount	= new PackedSprite[MAX_COUNT_CIPHER];
	public PackedSprite[]	m_numPrice	= new PackedSprite[MAX_PRICE_CIPHER];

	public UnityEngine.Transform m_transCount;
	public UnityEngine.Transform m_transPrice;	

	public PackedSprite m_priceComma;

	private UIShopCoin	m_parent	= null;
	private ItemInfo	m_item		= null;

	public void Set(ItemInfo item, UIShopCoin parent, int seq) {
		Init();
		m_item	= item;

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
		m_btnBuy.methodToInvoke				= "OnBuy";

		// Replaces m_transPrice with the child named "4_itemPrice".
		m_transPrice = transform.FindChild("4_itemPrice");
	}

	void DrawCount() {
		bool bFind			= false;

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
		// Same left shift as the count in the cash cell, 0.12 per unused slot, but placed at y
		// -0.45.
		m_transCount.localPosition = new Vector3( -(MAX_COUNT_CIPHER - (maxIdx + 1)) * 0.12f, -0.45f, -0.05f);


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
		// A zero price draws a single 0 in the ones place.
		if (bFind == false) {
			m_numPrice[0].Hide(false);
			m_numPrice[0].PlayAnim(0, 0);
		}

		//xxx.xxx 에서 3자리를 넘어가면 컴마 표시~
		int maxIdx	= Tools.GetMaxCipher(m_item.m_price);
		m_priceComma.Hide(maxIdx < 3);
	}


	//실제 구매 창 호출	
	public void OnBuy() {
		// This cell opens no purchase window itself; it only forwards its item to the parent.
		m_parent.OnBuy(m_item);
	}
}
