/*
 * Shows a popup listing blocked users, each as a friend-list cell in block mode, built from the
 * shared blocked list after a server fetch. Picking unblock on a cell stores that user and asks
 * yes/no. A Yes sends a block-status update, and success reloads the whole list by calling Init
 * again. Show(true) registers the popup, loads the list and plays the appear animation, while
 * closing pops it, animates and deactivates after half a second. OnClose goes through MoreMgr on
 * the main camera when one is there and otherwise hides this popup directly.
 */
using System.Collections;
using UnityEngine;

public class UIBlockedFriendMgr : MoreUIMgr 
{
	public UIButton m_btnClose;
	public UIScrollList m_list;
	public Transform m_layerProfile;
	/// <summary>
	/// Mirrors the cells created in SetList so OnEditMode can reach each of them.
	/// </summary>
	UIFriendListCellList m_cellList = new UIFriendListCellList();
	
	GlobalMgr m_global;
	ClientMgr m_client;

	/// <summary>
	/// Holds the user from the latest OnUnblock until the Yes answer arrives; a second OnUnblock
	/// before answering replaces it.
	/// </summary>
	UserInfo m_actionUser = null;
	bool m_editMode = false;
	
	public override void Show( bool bShow )
	{
		if(bShow){
            gameObject.SetActive( true );
			GlobalMgr.instance.AddPopup( this );
			Init();
			GetComponent<Animation>().Play("Appear4Way");
		}
		else{
			// Coroutines cannot start on an inactive object in Unity, so closing an already hidden
			// popup does nothing.
			if(gameObject.activeInHierarchy)
				StartCoroutine(coClose());
		}
	}
	
	IEnumerator coClose()
	{
		// The popup is removed from the global stack at once, before the 0.5 second disappear
		// animation finishes.
		GlobalMgr.instance.PopPopup();
		GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds( 0.5f );
        gameObject.SetActive(false);
    }
	
	public void OnEditMode()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		
		// Flips the flag and pushes the new value to every cell currently built.
		m_editMode = ! m_editMode;
		
		for(int i=0; i<m_cellList.GetCount(); i++)
		{
			m_cellList.GetAt(i).OnEditMode( m_editMode );
		}		
	}

	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		// Init runs on every Show and after every successful unblock, so each call clears the list
		// and fetches it again from the server.
		m_list.ClearList(true);
		Tools.ShowPopupLoading( transform,_POPUP_UP_POS );
		m_client.GetBlockedList( OnGetList );
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	public void OnGetList( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		// A Yes over friend-list cells opens the still spinner too; the reload ends it.
		Tools.ClosePopupLoadingStill();
		
		if( bSuccess )
		{
			SetList();
		}
		else
		{
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), null, transform,_POPUP_UP_POS );
		}
	}
	
	void SetList()
	{
		GameObject preCell = Resources.Load( "Friend/pref/prefUIFriendListCell" ) as GameObject;
		
		// Reset because the freshly built cells are never told to enter edit mode.
		m_editMode = false;

		// remove
		m_cellList.Clear();

		// set
		FriendList friendList = m_global.m_blockedList;
        int friendCount = friendList.GetCount();
        for( int i=0; i<friendCount; i++ )
        {
            UserInfo user = friendList.GetAt( i );

            UIListItem item = m_list.CreateItem( preCell );
            UIFriendListCell uiCell = item.GetComponent<UIFriendListCell>();
			// Each cell gets OnUnblock as its callback, which hands back the cell's user.
			uiCell.Set( user, (int)UIFriendListCell.LIST_TYPE.LT_BLOCK, OnUnblock, m_layerProfile );
			m_cellList.Add( uiCell );
        }
	}
	
	public void OnUnblock( int type, UserInfo user )
	{
		m_actionUser = user;
		
		Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(2900200), OnReply, transform,_POPUP_UP_POS );
	}	
	
	public void OnReply( UICommonPopupSmall.POPUP_ANSWER_TYPE answer )
	{
		switch( answer )
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			{
				Tools.ShowPopupLoading( transform ,_POPUP_UP_POS);
				
				// Sends status value 2 for the stored user; OnUpdateResult closes the loading
				// popup.
				m_client.DoUpdateFriendBlockStatus( 2, m_actionUser.m_no, OnUpdateResult );
			}
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			{
			}
			break;
		}
	}
	
	public void OnUpdateResult( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		
		if ( bSuccess )
		{
			// Success re-runs Init, which clears and re-fetches the list rather than removing one
			// cell.
			Init ();
		}
		else
		{
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), OnReply, transform ,_POPUP_UP_POS);
		}  		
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
			Show(false);
		}
		else
		{
			moreMgr.OnBack();	
		}
	}
}
