/*
 * Draws a notice title row with its time. Set fills both texts, routes the list item's click to
 * OnClick and resets the state icon. Each click hands the linked body cell to the supplied
 * delegate and flips the icon.
 */
using UnityEngine;

public class NoticeCellQ : MonoBehaviour
{
    private UIListItem      m_item;
    public SpriteText       m_txt;
    public SpriteText       m_txtTime;

    private NoticeCellA     m_answer;
    public  delClick        m_del;
    
    public PackedSprite     m_state;
    public int              m_stateSeq;

    public void Set(string txt, string strTime, NoticeCellA answer, delClick del) {
        m_txt.Text          = "- " + txt;
        m_txtTime.Text      = strTime;
        m_del               = del;
        m_answer            = answer;
        m_item              = GetComponent<UIListItem>();
        // UIListItem calls OnClick by name, so that method must keep its name.
        m_item.scriptWithMethodToInvoke	= this;
        m_item.methodToInvoke           = "OnClick";

        //stateSeq 0 - arrow, 1 - check
        m_stateSeq          = 0;
        m_state.PlayAnim(m_stateSeq);
    }

    public void OnClick() {
        m_del(m_answer);
        // Alternates the icon between 0 and 1 on each click, independent of whether the delegate
        // actually showed the body.
        m_stateSeq          = 1 - m_stateSeq;
        m_state.PlayAnim(m_stateSeq);
    }

    public delegate void delClick(NoticeCellA answer);
};
