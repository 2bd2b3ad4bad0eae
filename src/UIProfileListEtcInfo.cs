/*
 * Sizes a text cell to its content. The text height, at least 0.5, sets the height of the middle
 * piece, the top and bottom pieces sit at its edges, and the list item takes the total height.
 */
using UnityEngine;

public class UIProfileListEtcInfo : MonoBehaviour {
	private const float WIDTH = 5.47f;
	public SpriteText m_txtContent;
	private UIListItem m_item;

	public SimpleSprite[] m_cell = new SimpleSprite[3];
	public const int MAX_CELL = 3;

	private const float HEIGHT_GAP = 0.1f;
	private const float OUTLINE_GAP = 0.19f;
	private const float MIN_HEIGHT = 0.5f;
	
	public void Set(string strText)
	{
		Tools.SetText(m_txtContent, strText);
		
		Vector3 topLeft = m_txtContent.TopLeft;
		Vector3 bottomRight = m_txtContent.BottomRight;
		float height = -(bottomRight.y - topLeft.y);
		if(height < MIN_HEIGHT)
			height = MIN_HEIGHT;

		m_item = GetComponent<UIListItem>();
		// For example, text 1.0 high gives a middle height of 1.2, edge pieces at plus and minus
		// 0.69, and an item height of 1.78.
		float middleHeight = height + 0.2f;
		m_cell[0].transform.localPosition = new Vector3(0f, middleHeight*0.5f+HEIGHT_GAP-0.01f, -0.01f);
		m_cell[1].SetSize(WIDTH, middleHeight);
		m_cell[2].transform.localPosition = new Vector3(0f, -(middleHeight*0.5f+HEIGHT_GAP-0.01f), -0.01f);
		m_item.SetSize(WIDTH, middleHeight+0.2f+0.38f);
	}
}
