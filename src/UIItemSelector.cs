/*
 * Lists the shop's item category in ITEM_COUNT slots, keeps one selected, and shows that item's
 * image, description and price. Start fills the slots and selects item 0, and Update pushes the
 * player's held counts into the slots every frame.
 */
using UnityEngine;

public class UIItemSelector : MonoBehaviour 
{
	private const int MAX_PRICE_CIPHER = 4;

	private ItemInfo m_selectedItem;
	
	private int m_selectedItemSeq = GlobalDefine.ITEM_INVALID_SEQ;

	public UIItemSlot[] m_slot = new UIItemSlot[Item.ITEM_COUNT];
	
	public SpriteText m_txtItemDesc;
	
	public PackedSprite[] m_priceNum = new PackedSprite[MAX_PRICE_CIPHER];

	public CharacterInfo m_myCharInfo;
	
	public PackedSprite m_itemImage;

	public PackedSprite m_priceCommna;
	
	private GlobalMgr m_global;
	
	// Use this for initialization
	private void Start () 
	{
		Init();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		UpdateItemCount();
	}
	
	private void Init()
	{
		m_global = GlobalMgr.instance;

		m_myCharInfo = m_global.m_myCharInfo;
		
		for(int i = 0; i < Item.ITEM_COUNT; i++)
		{
			ItemInfo item = m_global.m_itemShopInfo.GetItem(GlobalDefine.SHOP_CATEGORY_ITEM, i);

			m_slot[i].SetItem(item, this);
		}
		
		UpdateItemCount();
		
		OnSelect(0, m_global.m_itemShopInfo.GetItem(GlobalDefine.SHOP_CATEGORY_ITEM, 0));
	}
	
	public void UpdateItemCount()
	{
		for(int i = 0; i < Item.ITEM_COUNT; i++)
		{
			m_slot[i].UpdateItemCount(m_myCharInfo.m_itemAsset.ITEM[i]);
		}
	}
		
	public void ShowAddAni()
	{
		m_slot[m_selectedItemSeq].ShowAddAni();
	}
	
	/// <summary>
	/// Selected is used as a slot index: the matching slot's button is disabled and every other
	/// slot is reset.
	/// </summary>
	public void OnSelect(int selected, ItemInfo obj)
	{
		for(int i = 0; i < Item.ITEM_COUNT; i++)
		{
			m_slot[i].OnSelected(i == selected);
		}
	
		m_selectedItemSeq = selected;
	
		m_selectedItem = obj;
		
		ShowDesc();
	}
	
	public int GetSelectedItemSeq()
	{
		return m_selectedItemSeq;
	}
	
	public ItemInfo GetSelectedItem()
	{
		return m_selectedItem;
	}

	/// <summary>
	/// Looks the item up again by m_selectedItemSeq, which also picks the image animation, instead
	/// of using m_selectedItem.
	/// </summary>
	public void ShowDesc()
	{
		m_itemImage.PlayAnim(m_selectedItemSeq);
		
		ItemInfo itemInfo = m_global.m_itemShopInfo.GetItem(GlobalDefine.SHOP_CATEGORY_ITEM, m_selectedItemSeq);
		
		m_txtItemDesc.Text = itemInfo.m_desc;
			
		DrawPrice(itemInfo.m_price);
	}

	
	/// <summary>
	/// Digits stay hidden until the first nonzero one from the top place; a price of 0 shows a
	/// single 0 in the lowest slot, and the comma shows only when GetMaxCipher returns 3 or more.
	/// </summary>
	public void DrawPrice(int price)
	{
		bool isVisible = false;
		
		for(int i = (MAX_PRICE_CIPHER - 1); i >= 0; i--)
		{
			int cipher = Tools.GetCipherNum(price, i);
			
			if(cipher != 0 )
			{
				isVisible = true;
			}
			
			m_priceNum[i].Hide(!isVisible);
			m_priceNum[i].PlayAnim(0, cipher);
		}
		
		if(!isVisible)
		{
			m_priceNum[0].Hide(false);
			m_priceNum[0].PlayAnim(0, 0);
		}
		
		int maxCipher = Tools.GetMaxCipher(price);
		
		m_priceCommna.Hide(maxCipher < 3);
	}
}
