/*
 * Runs the chat scene as two views in one object: the room list, and one open room. m_room stays
 * null while the list shows and is set only after the server confirms that a room has started.
 * Server calls go through ClientMgr with callbacks, and those callbacks read the results from
 * GlobalMgr (m_chatRoomList, m_chatRoom) rather than from their arguments. While a room is open,
 * Update keeps at most one poll out at a time, asking from the last message held, and each answer
 * schedules the next poll. The IMGUI text field draws only while m_bShowInput is set: each popup
 * that opens clears it, and that popup's close or reply callback sets it again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Chat scene: the list of chat rooms, and one open room with its messages (ChatListCell,
/// ChatListCellGift), the text input, candy gifts (PopupGiveCandy) and the leave, block and report
/// confirms (ChatPopup). An open room asks for new messages every POLL_TIME seconds.
/// </summary>
public class ChatUI : UIPopup
{
	/// <summary>
	/// The gap is counted from the end of the previous poll, because OnPollResult sets the next
	/// time, not Update.
	/// </summary>
	const float POLL_TIME = 3f;
	/// <summary>
	/// The most characters GUI.TextField lets the player type.
	/// </summary>
	const int MAX_CHAT_LENGTH = 200;
	/// <summary>
	/// The status value that OnBlock sends with the other member's number.
	/// </summary>
	const int BLOCK_STATUS_BLOCK = 1;

	/// <summary>
	/// Set before the scene loads to open the room with this member at once.
	/// </summary>
	public static UserInfo m_startUser = null;

	public GameObject m_goRoomList;
	public UIScrollList m_listRoom;
	public GameObject m_goRoom;
	public UIScrollList m_listChat;
	public SpriteText m_txtName;
	public SimpleSprite m_inputArea;
	public UIButton m_btnSend;
	public UIButton m_btnGift;
	public UIButton m_btnOut;
	public UIButton m_btnBlock;
	public UIButton m_btnReport;
	public UIButton m_btnBack;
	public ChatPopup m_popup;

	GlobalMgr m_global;
	ClientMgr m_client;
	// The open room; null while the room list shows.
	ChatRoom m_room;
	/// <summary>
	/// One cell per message, in the room list's order, so cell i always shows chat i;
	/// UpdateChatList relies on this index match.
	/// </summary>
	List<ChatListCell> m_cells = new List<ChatListCell>();

	GUISkin m_guiSkin;
	/// <summary>
	/// The screen rectangle of m_inputArea, computed once in Start; the text field is drawn there
	/// every OnGUI.
	/// </summary>
	Rect m_rcInput;
	string m_input = string.Empty;
	bool m_bShowInput;

	/// <summary>
	/// True while a poll request is out, so Update never sends a second one before OnPollResult.
	/// </summary>
	bool m_bPolling;
	/// <summary>
	/// The Time.time when the next poll may go; 0 makes Update poll on the next frame.
	/// </summary>
	float m_nextPollTime;

	void Start()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_guiSkin = GUISkinManager.GetMgr().m_skinInputChat;
		m_rcInput = Tools.GetSpriteGUIRect(m_inputArea);

		SetButton(m_btnSend, "OnSend");
		SetButton(m_btnGift, "OnGift");
		SetButton(m_btnOut, "OnClickOut");
		SetButton(m_btnBlock, "OnClickBlock");
		SetButton(m_btnReport, "OnClickReport");
		SetButton(m_btnBack, "OnBack");

		m_global.AddPopup(this);

		// UIFriend.OnClick sets m_startUser before loading this scene. It is cleared after use so
		// a later load of the scene opens on the list.
		if (m_startUser != null)
		{
			OpenRoom(m_startUser);
			m_startUser = null;
		}
		else
		{
			ShowRoomList();
		}
	}

	void SetButton(UIButton btn, string method)
	{
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = method;
	}

	void Update()
	{
		// No poll while the list shows, while one is pending, or before the due time.
		if (m_room == null || m_bPolling || Time.time < m_nextPollTime)
		{
			return;
		}

		m_bPolling = true;
		// Passes the index of the last message held, or 0 for an empty room.
		m_client.DoGetChattingListInfo(m_room.m_roomNo, GetLastSeq(), OnPollResult);
	}

	void OnGUI()
	{
		// ChatPopup is not on the popup stack, so the input hides itself while it shows.
		if (!m_bShowInput || m_popup.gameObject.activeInHierarchy)
		{
			return;
		}

		GUI.skin = m_guiSkin;
		// TextField returns the edited text, so assigning it back keeps what was typed; input past
		// MAX_CHAT_LENGTH is refused.
		m_input = GUI.TextField(m_rcInput, m_input, MAX_CHAT_LENGTH);
	}

	// ===================== room list ========================
	void ShowRoomList()
	{
		// Clearing m_room first stops Update from polling and makes late poll or send answers skip
		// the list update.
		m_room = null;
		m_bShowInput = false;
		m_goRoom.SetActive(false);
		m_goRoomList.SetActive(true);

		m_listRoom.ClearList(true);

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_client.DoGetChatRoomList(OnRoomListResult);
	}

	public void OnRoomListResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (!bSuccess)
		{
			ShowError(strError);
			return;
		}

		ChatRoomList list = m_global.m_chatRoomList;
		list.Sort();

		GameObject pref = Resources.Load("Friend/pref/prefUIFriendListCell") as GameObject;
		// Sorted oldest first, so the latest room goes on top.
		for (int i = list.GetCount() - 1; i >= 0; i--)
		{
			ChatRoom room = list.GetAt(i);
			UIFriendListCell cell = m_listRoom.CreateItem(pref).GetComponent<UIFriendListCell>();
			// Rooms reuse the friend list cell in chat mode; tapping a row calls OnSelectRoom with
			// the room's other member.
			cell.Set(room.m_otherUser, (int)UIFriendListCell.LIST_TYPE.LT_CHAT, OnSelectRoom, transform);
			// The cell's description line shows the room's last message instead.
			cell.m_txtDesc.Text = room.m_lastChat;
		}
	}

	public void OnSelectRoom(int type, UserInfo user)
	{
		OpenRoom(user);
	}

	// ===================== room ========================
	void OpenRoom(UserInfo user)
	{
		m_goRoomList.SetActive(false);
		m_goRoom.SetActive(true);
		// The tapped member's name shows at once; OnStartChatResult replaces it with the name in
		// the room data.
		m_txtName.Text = user.m_name;

		m_listChat.ClearList(true);
		// Clearing the cells with the list restarts the index match at 0 for the new room.
		m_cells.Clear();

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_client.DoStartChat(user.m_no, OnStartChatResult);
	}

	public void OnStartChatResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (!bSuccess)
		{
			ShowError(strError);
			return;
		}

		// m_room is set only on success; on failure it stays null, so OnErrorReply sees the room
		// view with no room and goes back to the list.
		m_room = m_global.m_chatRoom;
		m_txtName.Text = m_room.m_otherUser.m_name;

		// bNew false, so gifts already in the room do not play the gift sound when it opens.
		UpdateChatList(false);

		m_bShowInput = true;
		m_nextPollTime = Time.time + POLL_TIME;
	}

	public void OnPollResult(bool bSuccess, string strError)
	{
		// Both are reset even when the poll fails, so polling goes on; a failed poll shows no
		// error.
		m_bPolling = false;
		m_nextPollTime = Time.time + POLL_TIME;

		// The room may have been left while the poll was out, so a late answer is dropped.
		if (bSuccess && m_room != null)
		{
			UpdateChatList(true);
		}
	}

	/// <summary>
	/// The room's list keeps each message at its place, so the cells made so far are updated and
	/// the rest are added.
	/// </summary>
	void UpdateChatList(bool bNew)
	{
		ChatList list = m_room.m_chatList;
		int count = list.GetCount();
		int made = m_cells.Count;

		for (int i = 0; i < count; i++)
		{
			Chat chat = list.GetAt(i);
			// For example, with 5 cells made and 7 messages, cells 0 to 4 get new text and read
			// counts and cells 5 and 6 are created. If the list holds fewer messages than cells,
			// the extra cells are left as they are.
			if (i < made)
			{
				m_cells[i].UpdateChat(chat);
				m_cells[i].UpdateReadCount(chat);
				continue;
			}

			m_cells.Add(MakeCell(chat));

			// The sound plays only for cells added by a poll, and only for candy gifts whose
			// m_state minus one equals Chat.CHATTER_OTHER.
			if (bNew && chat.m_messageType == Chat.MESSAGE_TYPE_CANDY_GIFT && chat.m_state - 1 == Chat.CHATTER_OTHER)
			{
				Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_CANDY_GIFT_RECEIVED);
			}
		}

		// The view scrolls to the end only when cells were added, so read-count updates leave the
		// scroll position alone.
		if (count > made)
		{
			m_listChat.ScrollListTo(1f);
		}
	}

	ChatListCell MakeCell(Chat chat)
	{
		// Gift messages use their own prefab, which gets no photo or name.
		if (chat.m_messageType == Chat.MESSAGE_TYPE_CANDY_GIFT)
		{
			ChatListCellGift gift = m_listChat.CreateItem(Resources.Load("Chat/pref/prefChatListCellGift") as GameObject).GetComponent<ChatListCellGift>();
			gift.Set(chat);
			return gift;
		}

		ChatListCell cell = m_listChat.CreateItem(Resources.Load("Chat/pref/prefChatListCell") as GameObject).GetComponent<ChatListCell>();
		cell.Set(this, chat, m_room.m_otherUser.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL), m_room.m_otherUser.m_name);
		return cell;
	}

	int GetLastSeq()
	{
		int count = m_room.m_chatList.GetCount();
		return (count > 0) ? m_room.m_chatList.GetAt(count - 1).m_chatIndex : 0;
	}

	public void OnSend()
	{
		// Blank or whitespace-only input is ignored; the text is sent untrimmed.
		if (m_room == null || m_input.Trim().Length == 0)
		{
			return;
		}

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		string str = m_input;
		// The field is cleared before the answer, so the text is gone even if sending fails.
		m_input = string.Empty;
		m_client.DoSendChat(m_room.m_otherUser.m_no, str, m_global.m_myInfo.m_name, GetLastSeq(), Chat.MESSAGE_TYPE_NORMAL, OnSendResult);
	}

	public void OnSendResult(bool bSuccess, string strError)
	{
		if (!bSuccess)
		{
			ShowError(strError);
		}
		else if (m_room != null)
		{
			// bNew false here as well, so a sent candy gift does not play the received-gift sound.
			UpdateChatList(false);
		}
	}

	public void OnGift()
	{
		if (m_room == null)
		{
			return;
		}

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		// The input hides while the gift popup is open; OnGiveCandyClose brings it back.
		m_bShowInput = false;

		GameObject objPopup = Instantiate(Resources.Load("Chat/pref/prefPopupGiveCandy")) as GameObject;
		objPopup.GetComponent<PopupGiveCandy>().ShowPopup(m_room.m_otherUser, transform, _POPUP_UP_POS, OnGiveCandyClose);
	}

	/// <summary>
	/// Asks for the room at once, so a gift's message shows.
	/// </summary>
	public void OnGiveCandyClose()
	{
		m_bShowInput = (m_room != null);
		m_nextPollTime = 0f;
	}

	public void OnOtherProfile()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_bShowInput = false;

		// Reads m_room without checking it, so it must only be called while a room is open.
		m_global.m_showProfile.m_no = m_room.m_otherUser.m_no;
		Tools.ShowPopupProfile(transform, _POPUP_UP_POS);

		// Hooks the close callback on the profile that just opened; if none is found, the input
		// stays hidden until another callback sets it.
		UIProfile profile = FindObjectOfType(typeof(UIProfile)) as UIProfile;
		if (profile != null)
		{
			profile.SetDel(OnProfileClose);
		}
	}

	public void OnProfileClose()
	{
		m_bShowInput = (m_room != null);
	}

	// ===================== leave, block, report ========================
	public void OnClickOut()
	{
		ShowConfirm(ChatPopup.POPUP_TYPE_EXIT);
	}

	public void OnClickBlock()
	{
		ShowConfirm(ChatPopup.POPUP_TYPE_BLOCK);
	}

	public void OnClickReport()
	{
		ShowConfirm(ChatPopup.POPUP_TYPE_REPORT);
	}

	void ShowConfirm(int type)
	{
		if (m_room == null)
		{
			return;
		}

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_popup.ShowPopup(type, this);
	}

	/// <summary>
	/// Leaving and blocking both end in OnLeaveResult, which reloads the room list on success.
	/// </summary>
	public void OnOut()
	{
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_client.DoChatRoomOut(m_room.m_otherUser.m_no, OnLeaveResult);
	}

	public void OnBlock()
	{
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_client.DoUpdateFriendBlockStatus(BLOCK_STATUS_BLOCK, m_room.m_otherUser.m_no, OnLeaveResult);
	}

	public void OnLeaveResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			ShowRoomList();
		}
		else
		{
			ShowError(strError);
		}
	}

	public void OnReport()
	{
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_client.DoReportChat(m_room.m_otherUser.m_no, OnReportResult);
	}

	/// <summary>
	/// A report that succeeds shows nothing, and the room stays open.
	/// </summary>
	public void OnReportResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (!bSuccess)
		{
			ShowError(strError);
		}
	}

	// ===================== messages, back ========================
	void ShowError(string strError)
	{
		// The input hides behind the error popup; OnErrorReply decides what comes back.
		m_bShowInput = false;
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), OnErrorReply, transform, _POPUP_UP_POS);
	}

	/// <summary>
	/// A room that failed to open goes back to the list.
	/// </summary>
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		// An open room gets its input back. The room view with no room means the start failed, so
		// the list reloads. A failed room list load leaves the screen as it is.
		if (m_room != null)
		{
			m_bShowInput = true;
		}
		else if (m_goRoom.activeInHierarchy)
		{
			ShowRoomList();
		}
	}

	/// <summary>
	/// From a room back to the list; from the list back to the previous scene.
	/// </summary>
	public void OnBack()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// This also covers a room view whose room never opened.
		if (m_goRoom.activeInHierarchy)
		{
			ShowRoomList();
			return;
		}

		m_global.PopPopup();
		m_global.GoPrevScene();
	}

	public override void OnEscape()
	{
		// Escape closes the leave, block or report confirm before it leaves anything.
		if (m_popup.gameObject.activeInHierarchy)
		{
			m_popup.OnCancel();
		}
		else
		{
			OnBack();
		}
	}
}
