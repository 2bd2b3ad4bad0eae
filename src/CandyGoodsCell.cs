using UnityEngine;

/// <summary>
/// One gifticon row of the candy shop: its picture, description and candy price.
/// </summary>
public class CandyGoodsCell : MonoBehaviour
{
	public UIThumbNail m_img;
	public SpriteText m_txtDesc;
	public SpriteText m_txtPrice;

	public void Set(CandyGoods goods)
	{
		m_img.Set(goods.m_imgURL);
		m_txtDesc.Text = goods.m_desc;
		m_txtPrice.Text = goods.m_price.ToString();
	}
}
