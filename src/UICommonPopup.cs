/*
 * Message popup that registers itself with GlobalMgr when shown, shows its text (empty for null)
 * at the given depth with its animation, and unregisters and destroys itself on close or escape.
 * ShowPopup must run first, because closing uses the GlobalMgr it stores.
 */
using UnityEngine;

public class UICommonPopup : UIPopup
{
    public SpriteText m_txt;
    public UIButton m_btnOK;

    GlobalMgr m_global;

    public void ShowPopup(string strText, float zPos)
    {
        m_global = GlobalMgr.instance;
        m_global.AddPopup(this);

        if (strText == null)
        {
            m_txt.Text = string.Empty;
        }
        else
        {
            m_txt.Text = strText;
        }

        transform.position = new Vector3(0, 0, zPos);

        GetComponent<Animation>().Play();
    }

    public void OnClose()
    {
        m_global.PopPopup();

        DestroyImmediate(gameObject, false);
    }

    public override void OnEscape()
    {
        OnClose();
    }
}
