// Issue 13: friend lists, chat, candy gifts, blocked members, SMS invites and their stamps.
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through Engine with scripted commands (tap, send, type, back, wait) and checks
/// both the visible objects and the server's state for friends, chat rooms, candy gifts, blocking
/// and SMS invitations. Each test first seeds Server.m_state or a Member directly, then walks the
/// screens from the lobby with the helpers below. Until polls frames until its condition holds, and
/// Tail is appended to every failure message. The private helpers only chain these calls in the
/// order the screens need, such as OpenSmsStamps before OpenSmsInvitation.
/// </summary>
public class FriendChatTests : GameTest
{
	/// <summary>
	/// The member numbers of the player and the other members; the report check expects the text
	/// "1001 reports 1003", that is ME reporting LILY.
	/// </summary>
	const long ME = 1001, LILY = 1003, JACK = 1005, LEO = 1006, ANNA = 1004;
	/// <summary>
	/// Entries split by ## and name from number by ||. NoNumber and Carl (not starting with 1) are
	/// dropped, leaving nine, sorted by name Amy, Bob, Dan, Eve, Fay, Gus, Hal, Ivy | Jo, so eight
	/// fill page one and Jo alone is on page two.
	/// </summary>
	const string CONTACTS = "Ivy||13200000009##Amy||13912345678##Bob||138-0000-0002##NoNumber##Carl||22345##Dan||13700000004##Eve||13600000005##Fay||13500000006##Gus||13400000007##Hal||13300000008##Jo||13100000010";
	const string SMS = "prefPopupSMSInvitation(Clone)";

	/// <summary>
	/// Hides the base class's member of that name and matches the exact name of active objects
	/// only.
	/// </summary>
	new static GameObject[] Active(string name)
	{
		return Engine.Objects.Where(o => o.activeInHierarchy && o.name == name).ToArray();
	}

	// The texts of the active texts whose path holds path, in the order they were made.
	static string[] Texts(string path)
	{
		// The match is on a substring of the path, so "/m_cell_" picks up every cell of the page.
		return Engine.Objects.Where(o => o.activeInHierarchy && Engine.PathOf(o).Contains(path) && o.GetComponent<SpriteText>() != null).Select(o => o.GetComponent<SpriteText>().Text).ToArray();
	}

	// The number that a row of digit sprites (name_0 = ones) shows.
	static int Digits(string name)
	{
		// Reads sprites name_5 down to name_0 and skips hidden ones, each frame being one digit:
		// for 800, name_2 shows 8, name_1 and name_0 show 0, and higher ones are hidden.
		int n = 0;
		for (int i = 5; i >= 0; --i)
		{
			PackedSprite s = Find<PackedSprite>(name + "_" + i);
			if (!s.IsHidden())
				n = n * 10 + s.currentFrame;
		}
		return n;
	}

	static Room AddRoom(params string[] lilyLines)
	{
		// Room 500 between ME and LILY, with lines numbered from 1 and all sent by LILY; it is
		// added to the server alone, so the client only sees it by loading or polling.
		Room room = new Room { m_seq = 500, m_users = new[] { ME, LILY } };
		for (int i = 0; i < lilyLines.Length; ++i)
			room.m_lines.Add(new ChatLine { m_seq = i + 1, m_from = LILY, m_text = lilyLines[i] });
		Server.m_state.m_rooms.Add(room);
		return room;
	}

	// A footer button, then the scene it opens, started.
	void Go(string button, string scene)
	{
		Do("tap " + button);
		Assert.True(Until(() => InScene(scene)), "no scene " + scene + Tail);
		// One more second lets the new scene finish starting before the next command.
		Engine.RunSeconds(1f);
	}

	// From the lobby through the friend list into the chat room with lily.
	void OpenChatWithLily()
	{
		EnterLobby();
		Go("btn_2", "Friend");
		Do("send UIFriend OnTab_0");
		Assert.True(Until(() => Shows("\"莉莉\"")), "no friend" + Tail);
		Do("tap prefUIFriendListCell(Clone)");
		// A nonzero room number shows that the client has joined the room, not only shown the
		// scene.
		Assert.True(Until(() => InScene("Chat") && GlobalMgr.instance.m_chatRoom.m_roomNo != 0), "no room" + Tail);
	}

	void GiveCandy(params int[] adds)
	{
		Do("send ChatUI OnGift");
		Assert.True(Until(() => Engine.Find("prefPopupGiveCandy(Clone)") != null), "no gift popup" + Tail);
		foreach (int add in adds)
			Do("send prefPopupGiveCandy(Clone) OnAdd_" + add);
	}

	// More, events, the SMS_INVITE event: the stamps popup, which opens the invitation popup on close.
	void OpenSmsStamps()
	{
		Go("btn_5", "More");
		Do("tap m_tab_6");
		Assert.True(Until(() => Engine.Find("prefEventCell(Clone)") != null), "no events" + Tail);
		Do("tap prefEventCell(Clone)#0");
		Assert.True(Until(() => Engine.Find("prefPopupSMSInvitationStatus(Clone)") != null), "no stamps" + Tail);
		// Two more seconds pass before the caller taps anything in the stamps popup.
		Engine.RunSeconds(2f);
	}

	void OpenSmsInvitation(string contacts)
	{
		OpenSmsStamps();
		Do("tap m_btnX");
		Assert.True(Until(() => Engine.Find("ContactMgr") != null), "no invitation popup" + Tail);
		// The contact string arrives as a message, in place of the device's address book.
		Do("send ContactMgr OnContactResult " + contacts);
	}

	static bool Enabled(string button)
	{
		return Find<UIButton>(button).controlState != UIButton.CONTROL_STATE.DISABLED;
	}

	[Fact]
	public void FriendSceneListsFriendsAndInvitesAndOpensChatOrProfile()
	{
		// ME has invited ANNA and LEO has invited ME; the scene opens on received invites, and tab
		// 1 lists the sent ones.
		Member(ME).m_invites[ANNA] = DateTime.Now;
		Member(LEO).m_invites[ME] = DateTime.Now;
		EnterLobby();
		Do("tap btn_2");
		Assert.True(Until(() => InScene("Friend") && Shows("\"小李\"")), "invites received" + Tail);
		Do("send UIFriend OnTab_1");
		Assert.True(Until(() => Texts("prefUIFriendListCell(Clone)/m_txtName").SequenceEqual(new[] { "安娜" })), "invites sent" + Tail);
		Do("tap prefUIFriendListCell(Clone)");
		Assert.True(Until(() => Engine.Find("prefPopupProfile(Clone)") != null && GlobalMgr.instance.m_showProfile.m_no == ANNA), "profile" + Tail);
		Do("send UIFriend OnTab_0");
		Assert.True(Until(() => Texts("prefUIFriendListCell(Clone)/m_txtName").SequenceEqual(new[] { "莉莉" })), "friends" + Tail);
		Do("tap prefUIFriendListCell(Clone)");
		Assert.True(Until(() => InScene("Chat") && Find<SpriteText>("m_goRoom/m_txtName").Text == "莉莉"), "chat" + Tail);
	}

	[Fact]
	public void ChatListsRoomsSendsPollsAndConfirmsReportBlockAndLeave()
	{
		Room room = AddRoom("hi");
		EnterLobby();
		Go("btn_3", "Chat");
		Assert.True(Until(() => Texts("m_txtDesc").Contains("hi")), "room list" + Tail);
		Do("tap prefUIFriendListCell(Clone)");
		Assert.True(Until(() => Texts("m_txtChat").SequenceEqual(new[] { "hi" })), "room" + Tail);
		// The first OnSend comes before any text is typed, and the room still ends with only one
		// new line.
		Do("send ChatUI OnSend", "type ChatUI 0 hello lily", "send ChatUI OnSend");
		Assert.True(Until(() => Texts("m_txtChat").SequenceEqual(new[] { "hi", "hello lily" })), "sent" + Tail);
		Assert.Equal(2, room.m_lines.Count);
		// Added on the server only, so it can reach the screen just by polling within five
		// seconds.
		room.m_lines.Add(new ChatLine { m_seq = 3, m_from = LILY, m_text = "are you there" });
		Assert.True(Until(() => Texts("m_txtChat").Last() == "are you there", 5f), "poll" + Tail);
		Do("tap prefThumbNail(Clone)/m_btnProfile");
		Assert.True(Until(() => Engine.Find("prefPopupProfile(Clone)") != null && GlobalMgr.instance.m_showProfile.m_no == LILY), "profile" + Tail);
		Do("back", "wait 1");

		// The report only shows as console output, so Console.Out is captured and always restored
		// in finally.
		StringWriter console = new StringWriter();
		TextWriter was = Console.Out;
		Console.SetOut(console);
		try
		{
			// OK without ticking m_check leaves the popup open; only after the tick does OK send
			// the report and close it.
			Do("send ChatUI OnClickReport", "tap m_btnOK", "wait 1");
			Assert.NotNull(Engine.Find("ChatUI/m_popup"));
			Do("tap m_check", "tap m_btnOK", "wait 1");
		}
		finally
		{
			Console.SetOut(was);
		}
		Assert.Contains("report: 1001 reports 1003", console.ToString());
		Assert.Null(Engine.Find("ChatUI/m_popup"));

		Do("send ChatUI OnClickBlock", "tap m_check", "tap m_btnOK");
		Assert.True(Until(() => Member(ME).m_blocked.Contains(LILY) && Engine.Find("m_goRoomList") != null), "block" + Tail);
		Do("wait 1", "tap prefUIFriendListCell(Clone)", "wait 1", "send ChatUI OnClickOut", "tap m_check", "tap m_btnOK");
		// Leaving removes the only room from the server and empties the list.
		Assert.True(Until(() => Server.m_state.m_rooms.Count == 0 && Engine.Find("m_goRoomList") != null && Active("prefUIFriendListCell(Clone)").Length == 0), "leave" + Tail);
	}

	// Rooms of the same last time sort as equals: more than 16 of them are all listed.
	[Fact]
	public void ChatListsSeventeenRoomsOfTheSameTime()
	{
		DateTime since = DateTime.Now;
		// All seventeen rooms share m_since, with partners 2000 to 2016.
		for (int i = 0; i < 17; ++i)
			Server.m_state.m_rooms.Add(new Room { m_seq = 600 + i, m_users = new[] { ME, 2000L + i }, m_since = since });
		EnterLobby();
		Go("btn_3", "Chat");
		Assert.True(Until(() => Active("prefUIFriendListCell(Clone)").Length == 17, 5f), "room list" + Tail);
	}

	[Fact]
	public void GiveCandySendsTheGiftAndItsMessageShowsInTheChat()
	{
		OpenChatWithLily();
		GiveCandy();
		Do("send prefPopupGiveCandy(Clone) OnGive");
		Assert.Equal("请选择要赠送的糖果数量", PopupText);
		// OK closes the notice about choosing an amount; two adds then show 800 gems to spend.
		Do("tap m_btnOK", "send prefPopupGiveCandy(Clone) OnAdd_1", "send prefPopupGiveCandy(Clone) OnAdd_1");
		Assert.Equal(800, Digits("m_numUseGem"));
		Do("send prefPopupGiveCandy(Clone) OnGive");
		Assert.True(Until(() => Texts("prefChatListCellGift(Clone)/m_text").SequenceEqual(new[] { "小明送给莉莉 200颗糖果" }), 5f), "gift message" + Tail);
		// The gift moves 200 candies to LILY, ME is left with 200 gems, and the gift is kept as
		// the room's only line with m_extra 1.
		Assert.Equal(200, Member(ME).m_gem);
		Assert.Equal(200, Member(LILY).m_items[State.CANDY_GROUP]);
		Assert.Equal(1, Server.m_state.m_rooms.Single().m_lines.Single().m_extra);
	}

	[Fact]
	public void GiveCandyWithTooFewGemsOffersTheGemShop()
	{
		// One add costs more than 100 gems, so giving offers the shop in mode 2 and spends
		// nothing.
		Member(ME).m_gem = 100;
		OpenChatWithLily();
		GiveCandy(1);
		Do("send prefPopupGiveCandy(Clone) OnGive");
		Assert.True(Until(() => PopupText != null), "no shortage popup" + Tail);
		Do("tap m_btnYes");
		Assert.True(Until(() => Engine.Find("prefPopupShop(Clone)") != null && Find<PopupShop>("prefPopupShop(Clone)").m_mode == 2), "no gem shop" + Tail);
		Assert.Equal(100, Member(ME).m_gem);
		Assert.Equal(0, Member(LILY).m_items[State.CANDY_GROUP]);
	}

	[Fact]
	public void BlockedPageUnblocksInEditModeAfterConfirmAndReloads()
	{
		Member(ME).m_blocked.UnionWith(new[] { LILY, JACK });
		EnterLobby();
		Go("btn_5", "More");
		Do("tap m_tab_2");
		Assert.True(Until(() => Active("prefUIFriendListCell(Clone)").Length == 2), "blocked list" + Tail);
		Do("tap prefUIFriendListCell(Clone)");
		// Outside edit mode, tapping a cell opens no popup.
		Assert.Null(Find<UICommonPopupSmall>("Popup"));
		Do("send m_uiMgr_2 OnEditMode", "tap prefUIFriendListCell(Clone)");
		Assert.Equal("确定要解除屏蔽吗?", PopupText);
		// The test expects the tapped cell to be the last one made, so its name must be gone after
		// the reload.
		string unblocked = Texts("prefUIFriendListCell(Clone)/m_txtName").Last();
		Do("tap m_btnYes");
		Assert.True(Until(() => Member(ME).m_blocked.Count == 1 && Active("prefUIFriendListCell(Clone)").Length == 1), "unblock" + Tail);
		Assert.DoesNotContain(unblocked, Texts("prefUIFriendListCell(Clone)/m_txtName"));
		// No loading popup is left over once the list has reloaded.
		Assert.Null(Engine.Find("prefPopupLoadingStill(Clone)"));
	}

	[Fact]
	public void SmsInvitationPagesContactsAndInvitesOneOnce()
	{
		EnterLobby();
		OpenSmsInvitation(CONTACTS);
		Assert.Equal("1 / 2", Find<SpriteText>("m_txtPageIinfo").Text);
		Do("tap " + SMS + "/m_btn_2");
		Assert.Equal("2 / 2", Find<SpriteText>("m_txtPageIinfo").Text);
		Assert.Equal(new[] { "Jo" }, Texts("/m_cell_"));
		// Back on page one, cell 1 is Bob; the confirmation starts with his name.
		Do("tap " + SMS + "/m_btn_0", "tap m_cell_1/m_btn");
		Assert.StartsWith("Bob ", PopupText);
		Do("tap m_btnYes");
		Assert.True(Until(() => Member(ME).m_smsInvite == 1 && Find<SpriteText>(SMS + "/m_txtCount").Text == "1"), "invite" + Tail);
		Assert.False(Enabled("m_cell_1/m_btn"));
		// Only the invited contact is disabled, while the others can still be tapped.
		Assert.True(Enabled("m_cell_0/m_btn"));
	}

	[Fact]
	public void SmsStampsShowTheGoalsReachedAndTheBannerReopensThem()
	{
		// With 25 invites the first three stamps show and the last two stay hidden.
		Member(ME).m_smsInvite = 25;
		EnterLobby();
		OpenSmsStamps();
		Assert.Equal("25", Find<SpriteText>("m_txtCount").Text);
		Assert.Equal(new[] { false, false, false, true, true }, Enumerable.Range(0, 5).Select(i => Find<PackedSprite>("m_stamp_" + i).IsHidden()));
		// Closing the stamps opens the invitation popup; its banner reopens the stamps, and
		// closing them again leaves exactly one invitation popup.
		Do("tap m_btnX");
		Assert.True(Until(() => Engine.Find(SMS) != null && Engine.Find("prefPopupSMSInvitationStatus(Clone)") == null), "no invitation" + Tail);
		Do("send " + SMS + " OnClickBanner");
		Assert.True(Until(() => Engine.Find("prefPopupSMSInvitationStatus(Clone)") != null), "banner" + Tail);
		Do("wait 2", "tap m_btnX", "wait 2");
		Assert.Null(Engine.Find("prefPopupSMSInvitationStatus(Clone)"));
		Assert.Single(Active(SMS));
	}

	// ---- rules ----

	[Theory]
	[InlineData("NULL", "", "")]
	[InlineData("Zoe||13900000001##Amy||139-0000-0002", "Amy,Zoe", "13900000002,13900000001")]
	[InlineData("NoNumber##Carl||22345##Dan||##Eve||+8613900000003##Fay||1##", "Fay", "1")]
	public void ContactMgrKeepsNamedNumbersStartingWithOne(string native, string names, string phones)
	{
		// "NULL" gives no contacts and no page label. Hyphens are removed, and contacts are sorted
		// by name. Empty, "+86" and non-1 numbers are dropped, while "1" alone is kept. A trailing
		// ## adds nothing.
		EnterLobby();
		OpenSmsInvitation(native);
		Assert.Equal(names, string.Join(",", Texts("/m_cell_")));
		Assert.Equal(phones, string.Join(",", Find<ContactMgr>("ContactMgr").m_contactList.m_list.Select(c => c.m_strPhoneNo)));
		Assert.Equal(names.Length == 0 ? "" : "1 / 1", Find<SpriteText>("m_txtPageIinfo").Text);
	}

	[Fact]
	public void ContactInvitedWithin168HoursCannotBeInvitedAgain()
	{
		EnterLobby();
		// Saves contacts sent 1, 167 and 169 hours ago, whose numbers are 13 followed by the hours
		// in nine digits, such as 13000000001 for Amy.
		string file = Tools.GetDefaultLocalPath() + "/ssh.lib";
		ContactDic sent = new ContactDic();
		foreach ((string name, int hours) in new[] { ("Amy", 1), ("Bob", 167), ("Carl", 169) })
			sent.Add(new ContactInfo(name, "13" + hours.ToString("000000000")) { m_sentTime = DateTime.Now.AddHours(-hours) });
		sent.SaveToFile(file);
		OpenSmsInvitation("Amy||13000000001##Bob||13000000167##Carl||13000000169##Dan||13000000999");
		// Amy and Bob fall within 168 hours and are disabled; Carl and the unsent Dan can be
		// invited.
		Assert.Equal(new[] { false, false, true, true }, Enumerable.Range(0, 4).Select(i => Enabled("m_cell_" + i + "/m_btn")));
		Do("tap m_cell_1/m_btn");
		// Tapping a disabled contact asks nothing.
		Assert.Null(PopupText);
		sent.LoadFromFile(file);
		// Three entries were saved but two come back, so the one older than 168 hours is no longer
		// in the file.
		Assert.Equal(2, sent.GetCount());
	}

	// A reply that repeats known messages (the gift's asks from sequence 0) updates them in place:
	// lily has read mine meanwhile.
	[Fact]
	public void ChatMergesMessagesBySequenceNumber()
	{
		Room room = AddRoom("one", "two");
		room.m_lines[0].m_from = ME;
		Member(ME).m_gem = 1000;
		OpenChatWithLily();
		Assert.True(Until(() => Texts("m_txtChat").SequenceEqual(new[] { "one", "two" })), "room" + Tail);
		Assert.Equal(new[] { "1", "" }, Texts("m_txtRead"));
		room.m_lines[0].m_text = "one (edited)";
		room.m_lines[0].m_read = true;
		// The line is edited and marked read on the server only; the gift's reply later brings
		// both changes to the screen.
		GiveCandy(1);
		Do("send prefPopupGiveCandy(Clone) OnGive");
		Assert.True(Until(() => Active("prefChatListCellGift(Clone)").Length == 1), "gift" + Tail);
		Engine.RunSeconds(4f);
		Assert.Equal(new[] { "one (edited)", "two" }, Texts("m_txtChat"));
		Assert.Equal(new[] { "", "" }, Texts("m_txtRead"));
		Assert.Single(Active("prefChatListCellGift(Clone)"));
	}
}
