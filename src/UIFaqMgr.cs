/*
 * Shows an FAQ popup. After the server fetch succeeds it builds one question cell and one answer
 * cell per entry. Question cells toggle their answer through OnClick, which rebuilds the scroll
 * list from the stored objects and scrolls to the toggled answer. A failed fetch shows only an
 * error popup and builds nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIFaqMgr : MoreUIMgr
{
	public UIButton m_btnClose;
	public UIScrollList m_list;

	ClientMgr m_client;
	GlobalMgr m_global;

	UIListItem m_selectedItem;
	/// <summary>
	/// Holds the cell objects in display order, Q0, A0, Q1, A1 and so on, so three FAQ entries give
	/// six objects; UpdateList rebuilds the scroll list from this order.
	/// </summary>
	public List<GameObject> m_goList = new List<GameObject>();

	public override void Show( bool bShow )
	{
		if(bShow)
		{
			GlobalMgr.instance.AddPopup( this );
            gameObject.SetActive( true );
			Init();
			GetComponent<Animation>().Play("Appear4Way");
		}
		else
		{if(gameObject.activeInHierarchy)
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
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		Tools.ShowPopupLoading(transform,_POPUP_UP_POS);
		
		m_client.DoGetFaQInfo( OnFaQResult );
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}

	public void OnFaQResult( bool bSuccess, string error )
	{
		Tools.ClosePopupLoading();

		if( !bSuccess )
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(error), null, transform, _POPUP_UP_POS);
			return;
		}

		// Cleared so the first build does not scroll to an item from an earlier opening.
		m_selectedItem = null;
		
		MakeList();
	}
	
	void MakeList()
	{
		// Clears the scroll list before new cells are made, while m_goList is cleared separately
		// just below.
		m_list.ClearList(true);
		
		GameObject preCellQ = Resources.Load("More/pref/prefFaQListQ") as GameObject;
		GameObject preCellA = Resources.Load("More/pref/prefFaQListA") as GameObject;
		
		m_goList.Clear();
		
		for(int i=0; i<m_global.m_faqList.GetCount(); i++)
		{
			FaQInfo info = m_global.m_faqList.GetAt( i );

			GameObject objQ = GameObject.Instantiate( preCellQ ) as GameObject;
			FaQCellQ cellQ = objQ.GetComponent<FaQCellQ>();
			
			GameObject objA = GameObject.Instantiate( preCellA ) as GameObject;
			FaQCellA cellA = objA.GetComponent<FaQCellA>();
			cellA.Set( info.m_strA );

			// The question cell gets its own answer cell and OnClick, so a click hands that answer
			// back for toggling.
			cellQ.Set( info.m_strQ, cellA, OnClick );
	
			m_goList.Add( objQ );
			m_goList.Add( objA );
		}
		
		UpdateList();
	}
	
	public void OnClick( FaQCellA answer )
	{
		answer.Toggle();
		
		m_selectedItem = answer.GetComponent<UIListItem>();
		
		UpdateList();
	}
	
	public void UpdateList()
	{
		// Re-adds every stored object instead of inserting one, so the list reflects any answer's
		// new toggle state.
		m_list.ClearList(false);
		
		for( int i=0; i<m_goList.Count; i++)
			m_list.AddItem( m_goList[i] );
		
		if( m_selectedItem == null )
			return;
			
		// Scrolls to the last toggled answer over 0.3 seconds and skips this when nothing has been
		// clicked yet.
		m_list.ScrollToItem( m_selectedItem, 0.3f );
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
