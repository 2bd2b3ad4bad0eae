/*
 * Each tab change clears the list and asks ClientMgr for that tab's list; OnGetList then reads the
 * answer from the GlobalMgr list that matches m_curTab. The static m_bShowFriend keeps, across
 * scene loads, whether the friend tab was the last one shown, so returning to the scene reopens
 * it, and any other tab clears it. Tapping a friend hands the member to ChatUI through a static
 * field before loading the chat scene.
 */
using UnityEngine;

/// <summary>
/// The Friend scene: friends, invites sent and invites received, a tab each. A friend's row opens
/// a chat with that member; an invite's row opens the member's profile.
/// </summary>
public class UIFriend : UIPopup
{
	public const int TAB_FRIEND = 0;
	public const int TAB_INVITE = 1;
	public const int TAB_INVITED = 2;
	public const int MAX_TAB = 3;

	/// <summary>
	/// Indexed by the TAB_ constants, so the order must follow them.
	/// </summary>
	static readonly int[] TAB_LIST_TYPE = {
		(int)UIFriendListCell.LIST_TYPE.LT_FRIEND,
		(int)UIFriendListCell.LIST_TYPE.LT_INVITE,
		(int)UIFriendListCell.LIST_TYPE.LT_INVITED,
	};

	/// <summary>
	/// Whether the friend tab opens; reset at launch, so a session starts on the invites received.
	/// </summary>
	public static bool m_bShowFriend = false;

	public UIButton[] m_tab = new UIButton[MAX_TAB];
	public UIScrollList m_list;
	public GameObject m_goNoData;
	public Transform m_layerProfile;

	GlobalMgr m_global;
	ClientMgr m_client;
	int m_curTab;

	void Start()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		for (int i = 0; i < MAX_TAB; i++)
		{
			m_tab[i].scriptWithMethodToInvoke = this;
			// Builds OnTab_0 to OnTab_2, which must match the public methods below.
			m_tab[i].methodToInvoke = "OnTab_" + i;
		}

		m_global.AddPopup(this);

		OnSelect(m_bShowFriend ? TAB_FRIEND : TAB_INVITED);
	}

	public void OnSelect(int tab)
	{
		m_curTab = tab;
		m_bShowFriend = (tab == TAB_FRIEND);

		for (int i = 0; i < MAX_TAB; i++)
		{
			// The current tab's button is disabled so it cannot be pressed again; the others are
			// enabled.
			m_tab[i].SetControlState((i == tab) ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}

		m_list.ClearList(true);
		m_goNoData.SetActive(false);

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		switch (tab)
		{
		case TAB_FRIEND:	m_client.GetFriendList(OnGetList);		break;
		case TAB_INVITE:	m_client.GetInviteList(OnGetList);		break;
		case TAB_INVITED:	m_client.GetInvitedList(OnGetList);		break;
		}
	}

	public void OnGetList(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (!bSuccess)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, _POPUP_UP_POS);
			return;
		}

		// For example, tab 1 (TAB_INVITE) reads m_inviteList; tab 0 keeps m_friendList.
		FriendList list = m_global.m_friendList;
		if (m_curTab == TAB_INVITE)
		{
			list = m_global.m_inviteList;
		}
		else if (m_curTab == TAB_INVITED)
		{
			list = m_global.m_invitedList;
		}

		GameObject pref = Resources.Load("Friend/pref/prefUIFriendListCell") as GameObject;
		int count = list.GetCount();
		for (int i = 0; i < count; i++)
		{
			UIFriendListCell cell = m_list.CreateItem(pref).GetComponent<UIFriendListCell>();
			cell.Set(list.GetAt(i), TAB_LIST_TYPE[m_curTab], OnClick, m_layerProfile);
		}

		// The no-data mark shows only for an empty list; after an error it stays hidden, because
		// OnSelect hid it.
		m_goNoData.SetActive(count == 0);
	}

	public void OnClick(int type, UserInfo user)
	{
		if (type == (int)UIFriendListCell.LIST_TYPE.LT_FRIEND)
		{
			// ChatUI.Start reads this, opens the room with this member, and clears it.
			ChatUI.m_startUser = user;
			m_global.GoScene(GameDefine.MENU_SCENE_NAME[(int)GameDefine.SCENE_TYPE.SCENE_CHAT]);
		}
		else
		{
			m_global.m_showProfile.m_no = user.m_no;
			// The profile opens on m_layerProfile, 10 units nearer in z.
			Tools.ShowPopupProfile(m_layerProfile, -10f);
		}
	}

	void OnTab(int tab)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_TAB);
		OnSelect(tab);
	}

	public void OnTab_0() { OnTab(TAB_FRIEND); }
	public void OnTab_1() { OnTab(TAB_INVITE); }
	public void OnTab_2() { OnTab(TAB_INVITED); }

	public void OnBack()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_global.PopPopup();
		m_global.GoPrevScene();
	}

	public override void OnEscape()
	{
		OnBack();
	}
}
