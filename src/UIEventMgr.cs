/*
 * Shows a popup listing events fetched from the server. Init clears the shared event list, opens a
 * loading popup whose rotation is switched off after one second, and requests the list. OnResult
 * then builds one cell per event, and a no-data image is shown only when there are none. Cells
 * report clicks to OnClick, which picks the popup by event type and detail type.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UIEventMgr : MoreUIMgr
{
	public UIScrollList m_list;
	public PackedSprite m_imgNoData;
	public UIButton m_btnClose;
	
	GlobalMgr m_global;
	ClientMgr m_client;
	UserInfo m_myInfo;
	Config m_config;
	
	GameObject m_prefCell;
	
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
		{
			if(gameObject.activeInHierarchy)
				StartCoroutine(coClose());
		}
	}
	
	IEnumerator coClose()
	{
		GlobalMgr.instance.PopPopup();
		GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds( 0.5f );
        gameObject.SetActive(false);
    }
	
	public void Init()
	{
		// The static rotation flag is turned on here and turned off one second later by
		// coStopLoadingRotation.
		PopupLoading.isRotation = true;
		Tools.ShowPopupLoading(transform,_POPUP_UP_POS);
		StartCoroutine(coStopLoadingRotation());
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_myInfo = m_global.m_myInfo;

		// Cleared before the request so events from an earlier opening are not shown again.
		m_global.m_eventList.Clear();
		
		m_client.DoGetEventList( m_myInfo, OnResult );
		
		m_imgNoData.Hide( true );
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	public void OnResult( bool bSuccess, string strErr )
	{
		// The success flag and error are ignored, and the list is built from whatever m_eventList
		// holds, which can be empty and then shows the no-data image.
		SetList();
	}
	
	private void SetList()
	{
		m_config = Config.instance;
		m_list.ClearList(true);
		
		// The cell prefab is loaded once and kept for later rebuilds.
		if ( m_prefCell == null )
		{
			m_prefCell = Resources.Load( "Event/pref/prefEventCell" ) as GameObject; 
		}
		
		UIEventCell cell;
		
		int nCount = m_global.m_eventList.GetCount();
		
		// Hide(nCount != 0) shows the no-data image only when the count is zero.
		m_imgNoData.Hide( nCount != 0 );
		for ( int i = 0; i < nCount; ++i )
		{
			EventInfo info = m_global.m_eventList.GetAt(i);
			
			// Each cell is created off-screen at z -1000 and gets the scroll list and this manager
			// through Set; it is not added to the list here.
			GameObject obj = GameObject.Instantiate( m_prefCell, new Vector3(0,0,-1000), Quaternion.Euler(0,0,0) ) as GameObject;
			cell = obj.GetComponent<UIEventCell>();
			cell.Set( info, m_list, this );
		}
		
		// Setting this static flag is how this popup signals the loading popup to close;
		// ClosePopupLoading is not called.
		PopupLoading.iscloseloading = true;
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
	
	public void OnClick( EventInfo info )
	{
		// Type 1 with detail "SMS_INVITE" opens the invitation-status popup, type 1 with any other
		// detail does nothing, and every other type opens the generic detail popup.
		switch ( info.m_eventType )
		{
		case 1:
			{
				switch( info.m_eventDetailType )
				{
				case "SMS_INVITE":
					{
						Tools.ShowPopupSmsInvitationStatus( transform, -30f, true );
					}
					break;
				}
			}
			break;
			
		default:
			{
				Tools.ShowEventDetailPopup(info, transform, _POPUP_UP_POS);
			}			
			break;
		}
	}
	private IEnumerator coStopLoadingRotation()
	{
		yield return new WaitForSeconds(1f);
		PopupLoading.isRotation = false;
	}
}
