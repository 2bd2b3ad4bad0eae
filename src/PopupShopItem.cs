/*
 * Draws a shop entry: item and pay-method icons chosen by shop type, and the item count and price
 * as rows of digit sprites. Set picks which sprite set each number uses from the shop type and
 * positions the two rows, and DrawSpriteNum fills up to six digit places plus one comma.
 */
using UnityEngine;

public class PopupShopItem : MonoBehaviour
{
	const int MAX_CIPHER = 6;

	ItemInfo m_item;
	int		 m_shopType;
	public PackedSprite m_imgItem;
	public Transform m_transItemCount;
	public PackedSprite[] m_imgItemCount = new PackedSprite[MAX_CIPHER];
	public PackedSprite m_imgItemCountComma;
	public PackedSprite m_imgPaymethod;
	public Transform m_transItemPrice;
	public PackedSprite[] m_imgItemPrice = new PackedSprite[MAX_CIPHER];
	public PackedSprite m_imgItemPriceComma;

	ClientMgr.delReturn m_del;
	
	GlobalMgr m_global;
	ClientMgr m_client;

	string[] m_skus;
	string m_signature;
	string m_json;

	public void Set(int shopType, ItemInfo item, ClientMgr.delReturn del)
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_item = item;
		m_shopType = shopType;
		
		m_del = del;

		m_imgItem.PlayAnim(m_shopType);
		m_imgPaymethod.PlayAnim(m_shopType);

		// Shop types outside the three cases leave both sprite types at 0 and both rows at x -0.2.
		int countType = 0;
		int priceType = 0;
		float itemCountX = -0.2f;
		float itemPriceX = -0.2f;
		//다른 결제방식(예: VIP, 기간제 아이템 구매)에서도 쓸 수 있도록 임시로 case문 만듬
		switch (m_shopType)
		{
		case (int)CommonDefine.ITEM_TYPE.CASH_TYPE_COIN:
			countType	= (int)CommonDefine.ITEM_TYPE.ITEM_TYPE_CASH;
			priceType	= (int)CommonDefine.ITEM_TYPE.ITEM_TYPE_COIN;
			break;

		case (int)CommonDefine.ITEM_TYPE.CASH_TYPE_CASH:
			countType	= (int)CommonDefine.ITEM_TYPE.ITEM_TYPE_COIN;
			priceType	= (int)CommonDefine.ITEM_TYPE.ITEM_TYPE_CASH;
			break;

		case (int)CommonDefine.ITEM_TYPE.CASH_TYPE_GOOGLE:
			itemCountX = -0.5f;
			countType	= (int)CommonDefine.ITEM_TYPE.CASH_TYPE_GOOGLE;
			priceType	= (int)CommonDefine.ITEM_TYPE.ITEM_TYPE_CASH;
			break;
		}

		DrawSpriteNum(countType, m_item.m_count, MAX_CIPHER, m_imgItemCount, m_imgItemCountComma);
		m_transItemCount.localPosition = new Vector3(itemCountX, 0f, -0.1f);
		DrawSpriteNum(priceType, m_item.m_price, MAX_CIPHER, m_imgItemPrice, m_imgItemPriceComma);
		m_transItemPrice.localPosition = new Vector3(itemPriceX, 0f, -0.1f);
	}

	//return MaxComma;
	public int DrawSpriteNum(int type, int num, int maxCipher, PackedSprite[] img, PackedSprite comma)
	{
		// Walks places from maxCipher - 1 down to 0, hiding leading places until
		// Tools.GetCipherNum gives a nonzero value, after which every place shows; if places 5
		// down to 0 give 0,1,2,5,0,0, place 5 hides, place 4 sets maxComma to 4 and the rest show.
		// img needs at least maxCipher entries.
		bool bComma = false;
		int maxComma = 0;
		for(int i = maxCipher - 1; i >= 0; --i)
		{
			int val = Tools.GetCipherNum(num, i);
			
			if(val != 0 && bComma == false)
			{
				maxComma = i;
				bComma = true;
			}
			
			img[i].Hide(!bComma);
			img[i].PlayAnim(type, val);
			
			// The comma is decided right after place 3, so it shows only when a place at 3 or
			// above was nonzero.
			if(i == 3)
			{
				comma.PlayAnim(type);
				comma.Hide(!bComma);
			}
		}

		// num 0 hides every digit in the loop, so a single zero is forced visible here, drawn in
		// the requested type.
		if(bComma == false)
		{
			img[0].Hide(false);
			img[0].PlayAnim(type, 0);
		}
		return maxComma;
	}
	
	
	/// <summary>
	/// Only shows the loading view.
	/// </summary>
	public void OnBuy()
	{
		Tools.ShowPopupLoading(transform, -50f);
	}
}
