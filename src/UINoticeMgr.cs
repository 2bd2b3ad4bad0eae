/*
 * Shows a notice popup with the same title-and-content pattern as the FAQ popup, adding a
 * formatted date to each title cell. The parameterless Show activates the object, opens a loading
 * popup, wires the close button and requests notices, and Show(true) also registers the popup and
 * plays the appear animation. OnNoticeResult builds the list whatever the result, so a failed
 * fetch shows whatever the shared notice list holds. Clicking a title toggles its content and
 * rebuilds the scroll list.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UINoticeMgr : MoreUIMgr {
	public UIButton m_btnClose;
	public UIScrollList m_list;

	ClientMgr m_client;
	GlobalMgr m_global;

	UIListItem m_selectedItem;
	public List<GameObject> m_goList = new List<GameObject>();

    /// <summary>
    /// Fetches and wires the close button without registering the popup or animating, so calling it
    /// alone skips AddPopup.
    /// </summary>
    public void Show()
    {
		gameObject.SetActive( true );
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		Tools.ShowPopupLoading(transform,_POPUP_UP_POS);
		
		m_client.DoGetNoticeInfo( OnNoticeResult );
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
    }

    public void OnNoticeResult(bool bSuccess, string error)
    {
		Tools.ClosePopupLoading();

		// The success flag and error are ignored, and a new build starts with no selected item, so
		// it does not scroll.
		m_selectedItem = null;
		
		MakeList();
	}
    private void MakeList()
    {
        m_list.ClearList(true);

        GameObject preCellQ = Resources.Load("More/pref/prefNoticeListQ") as GameObject;
        GameObject preCellA = Resources.Load("More/pref/prefNoticeListA") as GameObject;

        // m_goList holds title and content objects in alternating order, which UpdateList replays
        // into the scroll list.
        m_goList.Clear();

        for (int i = 0; i < m_global.m_noticeList.GetCount(); i++)
        {
            NoticeInfo info = m_global.m_noticeList.GetAt(i);

            GameObject objQ = GameObject.Instantiate(preCellQ) as GameObject;
            NoticeCellQ cellQ = objQ.GetComponent<NoticeCellQ>();

            GameObject objA = GameObject.Instantiate(preCellA) as GameObject;
            NoticeCellA cellA = objA.GetComponent<NoticeCellA>();
            cellA.Set(info.m_strContent);

            // Each title cell shows the notice date formatted by Tools.GetDateFormat and toggles
            // its own content cell through OnClick.
            cellQ.Set(info.m_strTitle, Tools.GetDateFormat( info.m_date ), cellA, OnClick);

            m_goList.Add(objQ);
            m_goList.Add(objA);
        }

        UpdateList();
    }
    public void OnClick(NoticeCellA answer)
    {
        answer.Toggle();

        m_selectedItem = answer.GetComponent<UIListItem>();

        UpdateList();
    }

    public void UpdateList()
    {
        // The whole list is rebuilt from m_goList on each toggle, and it scrolls to the toggled
        // content only after a click.
        m_list.ClearList(false);

        for (int i = 0; i < m_goList.Count; i++)
            m_list.AddItem(m_goList[i]);

        if (m_selectedItem == null)
            return;

        m_list.ScrollToItem(m_selectedItem, 0.3f);
    }

	public override void Show( bool bShow )
	{
		if(bShow)
		{
			gameObject.SetActive( true );
			GlobalMgr.instance.AddPopup( this );
            Show();
			GetComponent<Animation>().Play("Appear4Way");
		}

		else
		{
			// Coroutines cannot start on an inactive object in Unity, so closing an already hidden
			// popup does nothing.
			if(gameObject.activeInHierarchy)
				StartCoroutine(coClose());
		}
	}

    IEnumerator coClose()
    {
        GlobalMgr.instance.PopPopup();
        GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds( 0.5f );
        gameObject.SetActive( false );
    }
			
	public override void OnEscape()
	{
		OnClose();
	}
	
	public void OnClose() 
	{
		MoreMgr moreMgr = Camera.main.GetComponent<MoreMgr>();
		
		if(moreMgr == null)
		{
			Show( false );
		}
		else
		{
			moreMgr.OnBack();	
		}
	}

}
