/*
 * Draws a notice body cell that expands under its title. Set measures the text, stretches the
 * middle sprite and places the two edge sprites, then starts collapsed. Toggle flips between
 * hidden at zero list height and shown at the measured height.
 */
using UnityEngine;

public class NoticeCellA : MonoBehaviour
{
    public  SpriteText      m_txt;

    const float WIDTH = 5.47f;
    const float HEIGHT_GAP = 0.1f;
    /// <summary>
    /// Sprites 0 and 2 frame the text above and below, and sprite 1 fills between them; all three
    /// must be assigned before Set.
    /// </summary>
    public SimpleSprite[] m_cell = new SimpleSprite[MAX_CELL];
    public const float OUTLINE_HEIGHT = 0.24f;

    public const int MAX_CELL = 3;
    private float           m_height;
    private UIListItem      m_item;
    private bool            m_bShow;

    public void Set(string txt) {
        m_txt.Text          = txt;
        Vector3 topLeft     = m_txt.TopLeft;
        Vector3 bottomRight = m_txt.BottomRight;
        // Negated because y decreases from TopLeft down to BottomRight, which gives a positive
        // text height.
        float height        = -(bottomRight.y - topLeft.y);
        m_item              = GetComponent<UIListItem>();
        // Text 2.0 tall gives 2.0 + 0.2 + 0.48 = 2.68 in total, and the middle sprite is sized to
        // 2.68 - 0.48 = 2.2.
        m_height            = height + HEIGHT_GAP * 2f + OUTLINE_HEIGHT * 2f;

        m_bShow             = false;

        // With text 2.0 tall, the top sprite goes to (2.0 + 0.1) * 0.5 + 0.1 = 1.15 and the bottom
        // one to -1.15.
        m_cell[0].transform.localPosition               = new Vector3(0f, (height + HEIGHT_GAP) * 0.5f + HEIGHT_GAP, -0.01f);
        m_cell[1].SetSize(WIDTH, m_height - OUTLINE_HEIGHT * 2f);
        m_cell[2].transform.localPosition               = new Vector3(0f, -((height + HEIGHT_GAP) * 0.5f + HEIGHT_GAP), -0.01f);

        Show(m_bShow);
    }

    public void Toggle() {
        m_bShow             = !m_bShow;
        Show(m_bShow);
    }

    private void Show(bool bShow) {
        for (int i = 0; i < MAX_CELL; i++) {
            m_cell[i].Hide(!bShow);
        }

        if (bShow) {
            m_txt.Hide(false);
            m_item.SetSize(WIDTH, m_height);
        } else {
            m_txt.Hide(true);
            // The list item stays in the list with zero height while collapsed.
            m_item.SetSize(WIDTH, 0f);
        }
    }
}
