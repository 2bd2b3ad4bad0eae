/*
 * Popup list for picking one entry, which reports the pick through a delSelected callback. Set
 * registers the popup, clears the list and starts a MakeList coroutine. That coroutine shows a
 * loading popup, builds one cell per entry after a short wait, and sets m_bInit; until then,
 * selection, OK and cancel are ignored. Cells report clicks to OnSelect, which stores the pick and
 * highlights only that cell; OnOK or OnCancel then calls the callback and closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScrollSelector : UIPopup
{
    public delegate void delSelected(bool bSelect, int selected, string strDesc);

    const float FADE_ANI_TIME = 0.2f;

    public GameObject m_goSelector;
    public UIScrollList m_list;

    UIScrollSelectorCell[] m_cell;

    delSelected m_del;

    /// <summary>
    /// -1 means nothing is picked, and OnOK does nothing until a cell sets it.
    /// </summary>
    int m_selected = -1;
    public string m_strDesc;
    int m_code;
    
    UIButton m_btnCancel;

    bool m_bNeedMakeList, m_bInit;

    public FadeEffector m_effector;

    GlobalMgr m_global;

    void Init()
    {
        // The cancel button is the UIButton on this same object.
        m_btnCancel = GetComponent<UIButton>();
        m_btnCancel.scriptWithMethodToInvoke = this;
        m_btnCancel.methodToInvoke = "OnCancel";

        m_global = GlobalMgr.instance;

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		m_global.AddPopup(this);
    }

    //리스트 세팅 
    public void Set(List<Code> list, delSelected del, Transform trans, bool bGoLast = false)
    {
        Init();

        m_del = del;

        m_list.ClearList(true);
        m_selected = -1;

        m_bNeedMakeList = true;

        StartCoroutine(MakeList(list, bGoLast));
    }

    IEnumerator MakeList(List<Code> list, bool bGoLast)
    {
		Tools.ShowPopupLoading(this.transform, -1.0f);
		m_selected = -1;

        // Yielding lets at least one frame pass, so the loading popup can appear before the cells
        // are built.
        yield return new WaitForSeconds(0.01f);

        int codeCount = list.Count;

        m_cell = new UIScrollSelectorCell[codeCount];

        GameObject pref = Resources.Load("Common/pref/prefUIScrollSelectorCell") as GameObject;

        int seq = 0;
		while (seq < codeCount)
        {
            UIListItem item = m_list.CreateItem(pref);
            m_cell[seq] = item.GetComponent<UIScrollSelectorCell>();
            // Each cell keeps its position as its index and the entry's own code, and the code is
            // what OnOK returns.
            m_cell[seq].Set(seq, list[seq].m_code, list[seq].m_desc, this);

            seq++;
        }

        if (bGoLast)
        {
            // 1.0 scrolls to the end of the list.
            m_list.ScrollListTo(1.0f);
        }

        m_bInit = true;

		Tools.ClosePopupLoading();
    }


    public void Set(List<string> strDesc, delSelected del, Transform trans, bool bGoLast = false, bool bAsc = true)
    {
        Init();

        m_del = del;

        m_list.ClearList(true);
        m_selected = -1;

        StartCoroutine(MakeList(strDesc, bGoLast, bAsc));
    }

    /// <summary>
    /// Here the code is the string's index. When descending, the items are added in reverse order,
    /// so cell index still matches list order while the display runs last to first.
    /// </summary>
    IEnumerator MakeList(List<string> strDesc, bool bGoLast, bool bAsc)
    {
		Tools.ShowPopupLoading(this.transform, -1.0f);
		m_selected = -1;

        yield return new WaitForSeconds(0.01f);

        int codeCount = strDesc.Count;

        m_cell = new UIScrollSelectorCell[codeCount];

        GameObject pref = Resources.Load("Common/pref/prefUIScrollSelectorCell") as GameObject;

        if(bAsc)
        {
            int seq = 0;
		    while (seq < codeCount)
            {
                UIListItem item = m_list.CreateItem(pref);
                m_cell[seq] = item.GetComponent<UIScrollSelectorCell>();
                m_cell[seq].Set(seq, seq, strDesc[seq], this);

                seq++;
            }
        }
        else
        {
            // With entries a, b, c the rows are created in the order c, b, a, yet m_cell[2] is
            // still the c row, so picking it reports index 2 and code 2.
            int seq = codeCount-1;
		    while (seq >= 0)
            {
                UIListItem item = m_list.CreateItem(pref);
                m_cell[seq] = item.GetComponent<UIScrollSelectorCell>();
                m_cell[seq].Set(seq, seq, strDesc[seq], this);

                seq--;
            }
        }

        if (bGoLast)
        {
            m_list.ScrollListTo(1.0f);
        }

        m_bInit = true;

		Tools.ClosePopupLoading();
    }

    public void OnSelect(int idx, int code, string desc)
    {
        if (!m_bInit)
        {
            return;
        }

        m_selected = idx;
        m_strDesc = desc;
        m_code = code;

        int cellCount = m_cell.Length;
        for (int seq = 0; seq < cellCount; seq++)
        {
            // SetSelected runs on every cell, so only one cell stays highlighted.
            m_cell[seq].SetSelected(seq == idx);
        }
    }

	public void OnOK()
	{
        if (!m_bInit)
        {
            return;
        }

        if (m_selected < 0)
        {
            return;
        }

        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        // Cancel is disabled here, and hidden in OnCancel, before the callback runs and the popup
        // closes.
        m_btnCancel.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        m_del(true, m_code, m_strDesc);
        Close();
	}

	public void OnCancel()
	{
        if (!m_bInit)
        {
            return;
        }

        m_btnCancel.Hide(true);

        // Cancel reports false with code -1, and the description passed is whatever m_strDesc last
        // held: the last picked text or the inspector value.
        m_del(false, -1, m_strDesc);
        Close();
	}

    void Close()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
        
        m_global.PopPopup();

        // Destruction waits FADE_ANI_TIME, 0.2 s, after unregistering from GlobalMgr.
        Destroy(gameObject, FADE_ANI_TIME);
    }
    
    IEnumerator Release()
    {
        yield return new WaitForSeconds(1);

        DestroyImmediate(gameObject, false);
    }

    public override void OnEscape()
    {
        OnCancel();
    }

}
