/*
 * Shows a paged list of contacts, eight per page, where each row is a button that sends an SMS
 * invite after a yes/no confirmation. CellSMSInvitation rows pass clicks to
 * PopupSMSInvitation.SendClick. That method stores the contact in m_sentInfo until the
 * confirmation callback and the server result callback have both run. ShowPopup has to run first:
 * it clears the rows, wires the tabs, and calls Init. Init finds or creates the ContactMgr and
 * registers OnInitContact, which selects the current group and computes the page count. The paging
 * buttons change m_page, and SetPage refills the rows and updates the button states; closing plays
 * an animation and then destroys both the contact manager object and the popup.
 */
using UnityEngine;
using System.Collections;

public class CellSMSInvitation : MonoBehaviour
{
	public SpriteText   m_txtName;
	public UIButton     m_btn;
	
	ContactInfo m_info;
	PopupSMSInvitation m_parent;
	
	/// <summary>
	/// Hides the row; SetPage uses this for slots that have no contact.
	/// </summary>
	public void Clear()
	{
		gameObject.SetActive( false);
	}

	/// <summary>
	/// Activates the row and binds its button to OnClick by method name. The button is enabled only
	/// if the parent's contact manager reports that CanSend allows this contact, so the parent's
	/// m_contactMgr must already be set.
	/// </summary>
	public void Set(ContactInfo info, PopupSMSInvitation parent)
	{
		gameObject.SetActive( true);
		
		m_parent = parent;
		m_info   = info;

		m_btn.scriptWithMethodToInvoke = this;
		m_btn.methodToInvoke = "OnClick";
		
		m_txtName.Text = m_info.m_strName;
		if( parent.m_contactMgr.CanSend( m_info))
		{
			m_btn.SetControlState( UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_btn.SetControlState( UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	public void OnClick()
	{
		m_parent.SendClick( m_info);
	}
}

public class PopupSMSInvitation : UIPopup
{	
	/// <summary>
	/// Rows per page; m_cell must hold this many entries.
	/// </summary>
	private const int MAX_CELL_COUNT = 8;
	
	/// <summary>
	/// Indices into m_btn for the four paging buttons.
	/// </summary>
	private const int PAGING_FIRST = 0;
	private const int PAGING_PREV  = 1;
	private const int PAGING_NEXT  = 2;
	private const int PAGING_LAST  = 3;
	private const int MAX_PAGING_BUTTON = 4;
	
	public ContactMgr     m_contactMgr;
	public GameObject     m_goPopup;

	GlobalMgr m_global;
	ClientMgr m_client;
	public UIButton             m_btnClose;
	public UITabName              m_tab;
	
	int m_group = 0;
	/// <summary>
	/// Holds the contact from SendClick until OnInviteResult; a later click replaces it.
	/// </summary>
	ContactInfo m_sentInfo;
	public SpriteText m_txtPageIinfo;
	public int m_page = 0;
	/// <summary>
	/// Is 0 when the contact list is empty.
	/// </summary>
	public int m_maxPage;
	public SpriteText             m_txtCount;
	public CellSMSInvitation[] m_cell     = new CellSMSInvitation[MAX_CELL_COUNT];
	public UIButton[] m_btn    = new UIButton[MAX_PAGING_BUTTON];
	
	/// <summary>
	/// Cells are cleared before Init, so no stale rows show before the contact manager calls back
	/// through OnInitContact.
	/// </summary>
	public void ShowPopup( Transform transParent, float zPos)
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		ClearCell();
		m_tab.Init(this);
		Init();
		transform.position = new Vector3(0, 0, transParent.position.z + zPos);
		m_global.AddPopup(this);
		m_goPopup.GetComponent<Animation>().Play("PopupAppearVertical");
	}
	
	/// <summary>
	/// Re-reads the invite count every frame, so any change to m_smsInviteCount appears without an
	/// explicit refresh.
	/// </summary>
	void Update()
	{
		m_txtCount.Text = m_global.m_myCharInfo.m_smsInviteCount.ToString();
	}
	
	void Init()
	{
		m_global 	= GlobalMgr.instance;
		m_client   = m_global.GetClientMgr();
		
		// Reuses an existing object named ContactMgr; otherwise it instantiates the prefab from
		// Resources.
		GameObject goMgr = GameObject.Find( "ContactMgr");
		if( goMgr == null)
		{
			GameObject pref = Resources.Load( "Common/pref/prefContactMgr") as GameObject;
            goMgr = Instantiate( pref) as GameObject;
		}
		m_contactMgr = goMgr.GetComponent<ContactMgr>();
		// The callback is registered before Init so that initialisation can report back through
		// it.
		m_contactMgr.SetInitDel( OnInitContact);
		m_contactMgr.Init();
		
		// Paging and close buttons call back by method name, so these strings must match the
		// method names below.
		for(int i = 0; i < MAX_PAGING_BUTTON; ++i)
		{
			m_btn[i].scriptWithMethodToInvoke = this;
		}
		m_btnClose.scriptWithMethodToInvoke = this;
		
		m_btn[PAGING_FIRST].methodToInvoke = "OnClickPageFirst";
		m_btn[PAGING_PREV ].methodToInvoke = "OnClickPagePrev";
		m_btn[PAGING_NEXT ].methodToInvoke = "OnClickPageNext";
		m_btn[PAGING_LAST ].methodToInvoke = "OnClickPageLast";
		
		m_btnClose.methodToInvoke = "ClosePopup";
	}
	
	public void OnInitContact()
	{
		OnSelectGroup( m_group);
	}
	
	public void SendClick( ContactInfo info)
	{
		m_sentInfo = info;
		
		// The message is the contact's name followed by a localised text looked up by numeric
		// code.
		string strMsg = m_sentInfo.m_strName + " " + Tools.GetErrorMsg( 1082101);
			
		Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMsg, OnSendConfirm, transform, -5);
	}
	
	public void OnSendConfirm( UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		// Only a yes answer sends the invite; any other answer drops the request.
		switch( answer)
		{
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			{
				Tools.ShowPopupLoading( transform, _POPUP_UP_POS);	
				m_client.DoSmsInvite( m_sentInfo, OnInviteResult);
			}
			break;
		}
	}
	
	/// <summary>
	/// Both outcomes redraw the page and ask the client to refresh character info. On success the
	/// contact goes into the sent list first, so the redraw re-runs CanSend against the updated
	/// list.
	/// </summary>
	public void OnInviteResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		if(bSuccess)
		{
			string strMsg = m_sentInfo.m_strName + Tools.GetErrorMsg( 1082100);
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, transform, _POPUP_UP_POS);
			m_contactMgr.AddSentList( m_sentInfo);
		}
		else
		{
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, _POPUP_UP_POS);
		}
		SetPage();
		m_client.DoRefreshCharInfo(null);
	}
	public void OnSelectGroup( int group)
	{
		m_group = group;
		m_tab.SetGroup( m_group);
		m_page = 0;
		// For example, 17 contacts give ceil(17 / 8) = 3 pages and 0 contacts give 0 pages. The
		// page is reset to 0 before the redraw.
		m_maxPage    = Mathf.CeilToInt( (float)(m_contactMgr.m_contactList.GetCount()) / MAX_CELL_COUNT);
		SetPage();
	}
	
	public void OnClickPageFirst()
	{
		m_page = 0;
		OnClickPage();
	}
	
	public void OnClickPagePrev()
	{
		// Never goes below the first page.
		m_page --;
		if( m_page < 0)
		{
			m_page = 0;
		}
		OnClickPage();
	}
	
	/// <summary>
	/// Clamped to the last page; with zero pages this would set m_page to -1, but the button is
	/// then disabled.
	/// </summary>
	public void OnClickPageNext()
	{
		m_page ++;
		if( m_page >= m_maxPage)
		{
			m_page = m_maxPage - 1;
		}
		OnClickPage();		
	}
	
	public void OnClickPageLast()
	{
		// The Last button is disabled on the last page by SetPageInfo.
		m_page = m_maxPage - 1;
		OnClickPage();
	}
	
	void OnClickPage()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON);
		
		SetPage();
	}
	
	private void ClearCell()
	{
		for(int i = 0; i < MAX_CELL_COUNT; ++ i)
		{	
			m_cell[i].Clear();
		}
	}
	
	/// <summary>
	/// Slot i shows list index i + page * 8; page 2, slot 3 reads index 19. A null from GetAt, past
	/// the end of the list, hides that slot.
	/// </summary>
	public void SetPage()
	{
		for(int i = 0; i < MAX_CELL_COUNT; ++ i)
		{		
			ContactInfo info = m_contactMgr.m_contactList.GetAt( i + (m_page * MAX_CELL_COUNT));
			if( info == null)
			{		
				m_cell[i].Clear();
			}
			else
			{
				m_cell[i].Set( info, this);
			}		
		}	
		SetPageInfo();
	}
	
	private void SetPageInfo()
	{				
		// The label is one-based, so page index 0 of 3 shows "1 / 3".
		m_txtPageIinfo.Text = (m_page + 1) + " / " + m_maxPage;
		
		// First and Prev are disabled on page 0; Next and Last are disabled at or past the last
		// page.
		m_btn[PAGING_FIRST].SetControlState( m_page == 0 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);		
		m_btn[PAGING_PREV] .SetControlState( m_page == 0 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);		
		m_btn[PAGING_NEXT] .SetControlState( m_page >= m_maxPage - 1 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);		
		m_btn[PAGING_LAST] .SetControlState( m_page >= m_maxPage - 1 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
	}
	
	public void ClosePopup()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		// The popup leaves the global popup stack at once, while its destruction waits for the
		// close animation.
		m_global.PopPopup();		
		StartCoroutine( coClosePopup());
	}
	
	IEnumerator coClosePopup()
	{		
		m_goPopup.GetComponent<Animation>().Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		// The contact manager object is destroyed with the popup, so the next Init creates a fresh
		// one from the prefab.
		DestroyImmediate( m_contactMgr.gameObject);
		DestroyImmediate( gameObject);		
	}
	
	public override void OnEscape()
	{
		ClosePopup();
	}
		
	public void OnClickBanner()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON);
		// Passes false, so closing the status popup does not reopen this popup.
		Tools.ShowPopupSmsInvitationStatus( transform, -5, false);
	}
}
