/*
 * Shows a popup that lists users from the global rate-user list, each as a friend-list cell whose
 * click sends an invite. ShowPopup must run right after the popup is created: it fetches the
 * global and client managers, registers the popup, clears the shared list and shows loading. Start
 * then plays the appear animation and issues the list request. On success coCreateList fills the
 * scroll list from the shared list and closes the loading popup. Closing pops the popup stack,
 * plays the disappear animation and destroys the object after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGradeList : UIPopup
{
	public GameObject m_goPopup;
	public UIButton m_btnClose;
	public UIScrollList m_list;
    public GameObject m_goNoData;
	
	private GlobalMgr m_global;
	private ClientMgr m_client;
	
	// Use this for initialization
	void Start () 
	{
		// The no-data marker stays hidden until coCreateList knows the list size.
		m_goNoData.SetActive(false);
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		
		// Uses m_client set in ShowPopup, so ShowPopup must already have run when Start is called.
		m_client.DoProfileGradeUserList(OnResult);
	}
	
    public void ShowPopup(Transform transParent, float zGap)
    {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_global.AddPopup(this);
		
		transform.position = new Vector3(0,0,transParent.position.z+ zGap);
		
		m_goPopup.transform.localScale = new Vector3(0,0,1.0f);
	
		// The list is emptied before the request so coCreateList never shows rows from an earlier
		// opening.
		m_global.m_rateUserList.Clear();
		
		Tools.ShowPopupLoading(transform, -5.0f);
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	public void OnResult(bool bSuccess, string strError)
	{
		// On failure only the loading popup closes; no rows are built and the no-data marker stays
		// hidden.
		if(bSuccess)
			StartCoroutine(coCreateList());
    	else
			Tools.ClosePopupLoading();
	}
	
	IEnumerator coCreateList()
	{
		List<UserInfo> userList =  m_global.m_rateUserList;
	    GameObject prefCell = Resources.Load("Friend/pref/prefUIFriendListCell") as GameObject;

		m_goNoData.SetActive( userList.Count == 0);
		
	    for(int seq=0 ; seq<userList.Count ;++seq)
	    {
	    	UserInfo user = userList[seq];
	    	
	    	UIListItem item = m_list.CreateItem(prefCell);
	        UIFriendListCell cell = item.GetComponent<UIFriendListCell>();

	    	cell.Set( user, (int)UIFriendListCell.LIST_TYPE.LT_PROFILE, new UIFriendListCell.OnClick( OnClick ), null);
	    	// Yields after items 0, 3, 6 and so on, so cells are added a few per frame; 7 users
	    	// give three waits plus the final one.
	    	if(seq % 3 == 0)
	        	yield return new WaitForSeconds(0.01f);
	    }

	    yield return new WaitForSeconds(0.01f);
		Tools.ClosePopupLoading();
    }
    
    /// <summary>
    /// Invites the row's member; the last code is "M" or "F" from the viewer's own gender.
    /// </summary>
    public void OnClick(int type, UserInfo user)
    {
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		if(m_global.m_myInfo.m_gender == USER_GENDER.UG_MALE)
			m_client.DoInviteFriend(user.m_no, "R", "I", "M", OnInviteResult);
		else
			m_client.DoInviteFriend(user.m_no, "R", "I", "F", OnInviteResult);
    }
    
	public void OnInviteResult(bool bSuccess, string strError)
	{
		if(bSuccess)
		{
			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_GF);
			GameObject go = Resources.Load("Game/pref/prefPopupInviteFriendfinished") as GameObject;
			GameObject goPopup = GameObject.Instantiate(go) as GameObject;

			PopupInviteFriendfinished popup = goPopup.GetComponent<PopupInviteFriendfinished>();
	        popup.ShowPopup(transform, -5.0f);
		}
        else
        {
			// Only error "-2015101" gets a yes/no popup, whose yes answer opens the VIP shop
			// through OnShowVipReply; every other error gets an OK popup.
			switch(strError)
			{
				case "-2015101":
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg(strError), OnShowVipReply, transform, -5.0f);
					break;
				default:
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5.0f);
					break;
			}
		}
        // Runs on both paths, after the follow-up popup has been opened.
        Tools.ClosePopupLoading();
	}

	public void OnShowVipReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
    {
        switch (answer)
        {
            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
            	Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_VIP, this.transform, -5, null);
                break;
        };
    }
    
	public void OnClose()
	{
		// Disabled first so a second tap during the 0.5 s close animation cannot pop the popup
		// stack again.
		m_btnClose.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_global.PopPopup();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine(coClose());
	}
	
    IEnumerator coClose()
    {
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(this.gameObject);
    }
    
    public override void OnEscape()
    {
    	OnClose();
    }    
}
