/*
 * One row of a UIScrollSelector. Set stores the row's index, code and text, shows animation 0 of
 * the background and binds the row's click to OnSelect, which reports all three values to the
 * parent. SetSelected switches the background between animations 1 and 0.
 */
using UnityEngine;

public class UIScrollSelectorCell : MonoBehaviour 
{
	public UIListItem m_item;
	public PackedSprite m_bg;
	public SpriteText m_txt;
	
	UIScrollSelector m_parent;
	int m_index;
	int m_code;
	string m_strDesc;
	
	public void Set(int idx, int code, string desc, UIScrollSelector parent)
	{
		m_index = idx;
		m_code = code;
        m_bg.PlayAnim(0);
        m_strDesc = desc;
		m_txt.Text = m_strDesc;
		
		m_parent = parent;
		
		m_item.scriptWithMethodToInvoke = this;
        m_item.methodToInvoke = "OnSelect";
	}

    public void SetSelected(bool bSelect)
    {
        if (bSelect)
        {
            m_bg.PlayAnim(1);
        }
        else
        {
            m_bg.PlayAnim(0);
        }
    }

    public void OnSelect()
    {
        m_parent.OnSelect(m_index, m_code, m_strDesc);
    }
}
