/*
 * Draws one subscription row under an event detail image. Set binds the button, shows the
 * subscription count and places the row by its index, and a click is passed up to
 * EventDetailItem.OnSubscript with this row's info.
 */
using UnityEngine;

public class EventDetailSubscriptCell : MonoBehaviour {
    public const float ROW_GAP = -1.1f;
    public UIButton m_btnSubscript;
    public SpriteText   m_txtCount;
    private float m_rowSeq;
    private EventSubscriptInfo m_info;
    private EventInfo   m_eventInfo;
    private EventDetailItem m_parent;

    public void Set(EventSubscriptInfo info, EventInfo eventInfo, EventDetailItem parent, int rowSeq) {
        m_btnSubscript.scriptWithMethodToInvoke = this;
        m_btnSubscript.methodToInvoke = "OnClick";
        m_info      = info;
        m_eventInfo = eventInfo;
        m_rowSeq    = rowSeq;
        m_parent    = parent;
        m_txtCount.Text = info.m_subscriptCount.ToString();

        // Rows step down by ROW_GAP from y = -3.67; row 2, for example, sits at -3.67 + 2 * -1.1 =
        // -5.87.
        transform.localPosition = new Vector3(5.03f, -3.67f + ROW_GAP * m_rowSeq, -0.2f);

        // The button is enabled only when the event's remaining count is at least this entry's
        // needed count, so equal counts enable it.
        if (m_eventInfo.m_detailHeader.m_remainCount >= info.m_needCount) {
            m_btnSubscript.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        } else {
            m_btnSubscript.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
    }

    public void OnClick() {
        m_parent.OnSubscript(m_info);
    }
}
