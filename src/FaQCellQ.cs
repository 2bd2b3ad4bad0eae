/*
 * Draws the question row of the FAQ list. Set labels it, routes the list item's click to OnClick
 * and resets the state icon. Each click passes the linked answer cell to the supplied delegate and
 * flips the icon.
 */
using UnityEngine;

public class FaQCellQ : MonoBehaviour
{
    private UIListItem      m_item;
    public SpriteText       m_txt;
    private FaQCellA        m_answer;
    public  delClick        m_del;
    
    public PackedSprite     m_state;
    public int              m_stateSeq;

    public void Set(string txt, FaQCellA answer, delClick del) {
        m_del               = del;
        m_txt.Text          = "- " + txt;
        m_answer            = answer;
        m_item              = GetComponent<UIListItem>();
        m_item.scriptWithMethodToInvoke	= this;
        m_item.methodToInvoke           = "OnClick";

        //stateSeq 0 - arrow, 1 - check
        m_stateSeq          = 0;
        m_state.PlayAnim(m_stateSeq);
    }

    public void OnClick() {
        m_del(m_answer);
        // 1 - seq alternates between 0 and 1, so the icon follows this row's click count rather
        // than reading the answer's own state.
        m_stateSeq          = 1 - m_stateSeq;
        m_state.PlayAnim(m_stateSeq);
    }

    public delegate void delClick(FaQCellA answer);
};
