// Issue 10: the lobby: game modes and their starts, game items, the message box, the shop, the
// review reward, the super invite, the tutorial, the footer, the popup sequence, the heartbeat,
// the advertising banner and the hearts recharge. The demo member 1001 (male) plays.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using GameServer;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>
	/// Login id of the demo member. Me resolves it on every read, so a test can change the member's
	/// server-side fields both before and after entering the lobby.
	/// </summary>
	const string ME = "test01@example.com";
	/// <summary>
	/// Names of the cloned popup objects that Active looks for.
	/// </summary>
	const string REVIEW = "prefPopupReview(Clone)";
	const string INVITE = "prefPopupSuperInviteFriend(Clone)";

	static Member Me
	{
		get { return Server.m_state.FindId(ME); }
	}

	static CharacterInfo MyChar
	{
		// The client's own copy of the character, checked against the server-side Member to show
		// that both sides agree after a request.
		get { return GlobalMgr.instance.m_myCharInfo; }
	}

	// The tab the shop shows, 0 while it is hidden.
	static int ShopTab
	{
		get
		{
			PopupShop shop = Find<PopupShop>("prefPopupShop(Clone)");
			// The shop is moved to z <= -10000 instead of being destroyed, so that position counts
			// as hidden; otherwise m_mode is the tab number, for example 2 right after OnShop.
			return shop == null || shop.transform.position.z <= -10000f ? 0 : shop.m_mode;
		}
	}

	// The lobby, with the first visit's tutorial, review and super invite only when asked for.
	void Lobby(bool tutorial = false, bool review = false, bool invite = false, string id = ME)
	{
		// Looked up by id, so the same setup serves the second account in
		// ReviewAndInviteShowWhenDue.
		Member m = Server.m_state.FindId(id);
		// All three "Y"/"N" flags are written before EnterLobby, so a test sees only the
		// first-visit popups it asked for and no leftovers from the stored member.
		m.m_tutorial = tutorial ? "Y" : "N";
		m.m_review = review ? "Y" : "N";
		m.m_superInvite = invite ? "Y" : "N";
		EnterLobby(id);
	}

	// Waits for the small popup, checks its text and answers with the button.
	void Answer(string text, string button = "m_btnOK")
	{
		// Both conditions must hold at once, with a limit of 40f for Until.
		Assert.True(Until(() => Active("Popup/" + button) && Engine.Find("prefPopupLoading(Clone)") == null, 40f), "no popup" + Tail);
		// Null skips the text check, for answers whose message is not fixed, such as the shop's
		// buys.
		if (text != null)
			Assert.Equal(text, PopupText);
		Do("tap Popup/" + button);
		// Gives the popup's closing time to run before the next step.
		Engine.RunSeconds(0.6f);
	}

	// ---- B1-B4: modes and starts ----

	[Fact]
	public void ModeTabsShowOnePanel()
	{
		Lobby();
		// For each of the three mode tabs, only panel i may be active, and the choice is saved in
		// Setting as the last selected mode.
		for (int i = 0; i < 3; i++)
		{
			Do("tap m_radio_" + i);
			Engine.RunSeconds(0.6f);
			for (int j = 0; j < 3; j++)
				Assert.True(Active("LobbyMgr/m_uiMode_" + j) == (i == j), "tab " + i + ", panel " + j + Tail);
			Assert.Equal(i, Setting.instance.m_lastSelectedMode);
		}
		// Closing the VIP panel hides it; the log must also hold no exception from all the
		// switching.
		Do("tap m_uiMode_2/m_btnClose");
		Engine.RunSeconds(0.6f);
		Assert.False(Active("LobbyMgr/m_uiMode_2"));
		Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void SilverStartPaysAHeartAndOpensTheGame()
	{
		Lobby();
		Do("tap m_radio_0", "tap m_uiMode_0/m_btnStart");
		Assert.True(Until(() => Active("LobbyMgr/m_fxStart")), "no start effect" + Tail);
		Assert.True(Until(() => InScene("Game_block")), "no game" + Tail);
		// The heart is paid on the server: Me reads the server's record, which holds 4 after the
		// start.
		Assert.Equal(4, Me.m_life);
		// The partner that the start picked has the gender F.
		Assert.Equal("F", Server.m_state.Find(GlobalMgr.instance.m_targetUser.m_no).m_gender);
	}

	[Fact]
	public void GoldStartSendsTheChosenArea()
	{
		Lobby();
		// Ticks the area condition, opens its selector, and Pick(18) chooses row 18 of the list.
		Do("tap m_radio_1", "tap m_uiMode_1/m_cell_0/m_btnUse", "tap m_uiMode_1/m_cell_0/m_btnInput");
		Pick(18);
		Assert.Equal("广东", Find<SpriteText>("m_uiMode_1/m_cell_0/m_txt").Text);
		Do("tap m_uiMode_1/m_btnStart");
		Assert.True(Until(() => InScene("Game_block")), "no game" + Tail);
		Assert.Equal(995, Me.m_gem);
		Assert.Equal(1004, GlobalMgr.instance.m_targetUser.m_no);
		// The conditions sent with the start are the area row 18 and 0 for the age, which was not
		// ticked.
		Assert.Equal(new[] { 18, 0 }, LobbyMgr.info);
	}

	// The area is kept as its address index, as the selector gives it.
	[Fact]
	public void GoldShowsTheSavedArea()
	{
		// The saved value is the selector row, so 18 shows the same text as picking row 18 in
		// GoldStartSendsTheChosenArea.
		Setting.instance.m_lastSelectedGoldCondition[0] = 18;
		Lobby();
		Do("tap m_radio_1");
		Assert.Equal("广东", Find<SpriteText>("m_uiMode_1/m_cell_0/m_txt").Text);
	}

	// Each ticked condition costs its price of the server info in gems; none ticked is refused.
	[Theory]
	[InlineData(true, false, 3)]
	[InlineData(false, true, 4)]
	[InlineData(false, false, 0)]
	public void GoldPriceIsTheSumOfTheTickedConditions(bool area, bool age, int gems)
	{
		// Changes the two prices from 5 to 3 and 4 so the cases can be told apart: area alone
		// costs 3, age alone 4, neither 0. Replace only matches the exact text, so both tags must
		// hold 5 in the list.
		Server.m_state.m_lists["serverinfo.xml"] = Server.m_state.List("serverinfo.xml")
			.Replace("<gold_mode_00_gem>5<", "<gold_mode_00_gem>3<").Replace("<gold_mode_01_gem>5<", "<gold_mode_01_gem>4<");
		Lobby();
		Do("tap m_radio_1");
		if (area)
			Do("tap m_uiMode_1/m_cell_0/m_btnUse");
		if (age)
			Do("tap m_uiMode_1/m_cell_1/m_btnUse");
		// UpdateCondition returns the summed price of the ticked conditions.
		Assert.Equal(gems, Find<UIGameModeGold>("LobbyMgr/m_uiMode_1").UpdateCondition());
		Do("tap m_uiMode_1/m_btnStart");
		if (gems == 0)
		{
			// With nothing ticked the start is refused by a popup and no game opens.
			Answer(Msg(-9100003));
			Assert.False(InScene("Game_block"));
		}
		else
			Assert.True(Until(() => InScene("Game_block")), "no game" + Tail);
		// This holds in all three cases; with none ticked it is 1000 - 0, so nothing was taken.
		Assert.Equal(1000 - gems, Me.m_gem);
	}

	[Fact]
	public void VipStartUsesATicket()
	{
		Lobby();
		Do("tap m_radio_2");
		// The demo member holds two VIP tickets in item slot 3; one is used and no gems are spent.
		Assert.Equal("2", Find<SpriteText>("m_uiMode_2/m_txtVipCount").Text);
		Do("tap m_uiMode_2/m_btnStart");
		Assert.True(Until(() => InScene("Game_block")), "no game" + Tail);
		Assert.Equal(1, Me.m_items[3]);
		Assert.Equal(1000, Me.m_gem);
	}

	// What each refused start shows, and the shop tab that its Yes opens (0: OK only).
	[Theory]
	[InlineData(0, "clientLife", -2010901, "m_btnYes", 4)]
	[InlineData(0, "serverLife", -2010901, "m_btnYes", 4)]
	[InlineData(0, "noMatch", -1030102, "m_btnOK", 0)]
	[InlineData(1, "serverLife", -2010901, "m_btnYes", 4)]
	[InlineData(1, "serverGem", -2012101, "m_btnYes", 2)]
	[InlineData(1, "noMatch", -1030102, "m_btnOK", 0)]
	[InlineData(2, "clientVip", -9100010, "m_btnYes", 5)]
	[InlineData(2, "serverVip", -9100010, "m_btnOK", 0)]
	public void RefusedStartOffersItsShopTab(int mode, string lack, int code, string button, int tab)
	{
		// Lacks named "client..." are set before entering the lobby, so the client sees them and
		// refuses by itself.
		if (lack == "clientLife")
			Me.m_life = 0;
		if (lack == "clientVip")
			Me.m_items[3] = 0;
		Lobby();
		// The server-side lacks are set after the lobby loaded, so the client still believes it
		// has enough and the refusal comes from the server.
		switch (lack)
		{
		case "serverLife":
			Me.m_life = 0;
			break;
		case "serverGem":
			Me.m_gem = 0;
			break;
		case "serverVip":
			Me.m_items[3] = 0;
			break;
		case "noMatch":
			// Blocking the three other members leaves no one to be matched.
			Me.m_blocked.UnionWith(new long[] { 1002, 1003, 1004 });
			break;
		}
		Do("tap m_radio_" + mode);
		// Gold needs a ticked condition; otherwise the zero-price refusal would come first.
		if (mode == 1)
			Do("tap m_uiMode_1/m_cell_0/m_btnUse");
		Do("tap m_uiMode_" + mode + "/m_btnStart");
		// Yes opens the shop on the tab named in the case; OK leaves the shop hidden, so ShopTab
		// stays 0. A VIP lack found by the server offers only OK, while the same lack seen by the
		// client offers Yes and tab 5.
		Answer(Msg(code), button);
		Assert.Equal(tab, ShopTab);
		Assert.False(InScene("Game_block"));
	}

	// ---- B5: game items ----

	[Fact]
	public void ItemSlotBuysItsItemForCoins()
	{
		Lobby();
		Do("tap m_radio_0", "tap m_uiMode_0/m_gameItemShop/m_uiItemSelector/m_slot_1/m_btnSelect");
		// The selector shows the description from the item shop entry GetItem(1, 1).
		Assert.Equal(GlobalMgr.instance.m_itemShopInfo.GetItem(1, 1).m_desc, Find<SpriteText>("m_uiMode_0/m_gameItemShop/m_uiItemSelector/m_txtItemDesc").Text);
		Do("tap m_uiMode_0/m_gameItemShop/m_btnBuy");
		// Waits for the client's count first, then checks the server: one item in slot 1 and 5000
		// - 200 = 4800 coins. The demo member starts with 5000 coins, as the shop cases that leave
		// coins unchanged show.
		Assert.True(Until(() => MyChar.m_itemAsset.ITEM[1].m_count == 1), "not bought" + Tail);
		Assert.Equal(1, Me.m_items[1]);
		Assert.Equal(4800, Me.m_coin);
	}

	[Fact]
	public void ItemBuyWithoutCoinsOffersTheCoinShop()
	{
		Lobby();
		// The coins are zeroed only on the server after entering, so the refusal is the server's;
		// Yes opens tab 3 and slot 0 stays empty.
		Me.m_coin = 0;
		Do("tap m_radio_0", "tap m_uiMode_0/m_gameItemShop/m_btnBuy");
		Answer(Msg(-2011501), "m_btnYes");
		Assert.Equal(3, ShopTab);
		Assert.Equal(0, Me.m_items[0]);
	}

	// ---- B6: message box ----

	[Fact]
	public void MessageBoxGivesTheAttachedItem()
	{
		Lobby();
		Animation ani = Find<Animation>("LobbyMgr/m_popupMsgBox");
		// The box opens by itself on entering the lobby, playing this animation.
		Assert.Equal("PopupAppearVertical", ani.lastPlayed);
		// "#1" is the second cell, so the list needs at least two messages.
		Assert.True(Until(() => Active("prefMsgBoxCell(Clone)#1")), "no list" + Tail);
		Do("tap m_btnReceive#0");
		Answer(Msg(2100000));
		// The attached gift adds 1000 coins to the 5000 the member starts with, and one message
		// remains.
		Assert.Equal(6000, Me.m_coin);
		Assert.Single(Me.m_box);
		Assert.True(Until(() => !Active("prefMsgBoxCell(Clone)#1")), "the list keeps the message" + Tail);
		// Closing plays the disappear animation, and OnGift reopens the box with the appear
		// animation.
		Do("send LobbyMgr/m_popupMsgBox Close");
		Assert.Equal("PopupDisappearVertical", ani.lastPlayed);
		Do("send LobbyMgr OnGift");
		Assert.Equal("PopupAppearVertical", ani.lastPlayed);
	}

	[Fact]
	public void EmptyMessageBoxHidesTheGiftCount()
	{
		Me.m_box.Clear();
		Lobby();
		// With no messages the background of the gift count is hidden.
		Assert.True(Find<SimpleSprite>("m_uiGiftCount/m_BG_0").IsHidden(), "the empty box shows a count" + Tail);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void InviteNoteIsAcceptedOrRefused(bool accept)
	{
		Member anna = Server.m_state.Find(1004);
		// Member 1004 has a pending invite to 1001, which both answers must remove.
		anna.m_invites[1001] = DateTime.Now;
		Me.m_box.Clear();
		// The ##user_name## placeholder is replaced by the sender's name in the detail, as the
		// check below waits for.
		Me.m_box.Add(new Message { m_no = 9, m_key = "U", m_from = 1004, m_fromName = anna.m_name, m_contents = "##user_name##想认识你" });
		Lobby();
		Assert.True(Until(() => Active("prefMsgBoxCell(Clone)")), "no list" + Tail);
		Do("tap m_btnView");
		Assert.True(Until(() => Find<SpriteText>("prefPopupMsgBoxDetail(Clone)/m_txtItem")?.Text == "安娜想认识你"), "no detail" + Tail);
		Do("tap prefPopupMsgBoxDetail(Clone)/m_btnProfile_0");
		Assert.True(Until(() => Active("prefPopupProfile(Clone)")), "no profile" + Tail);
		// The profile button of the detail shows the sender's profile.
		Assert.Equal(1004, GlobalMgr.instance.m_showProfile.m_no);
		Do("back");
		Engine.RunSeconds(1f);
		Do(accept ? "tap prefPopupMsgBoxDetail(Clone)/m_btnOK" : "tap prefPopupMsgBoxDetail(Clone)/m_btnCancel");
		Answer(Msg(accept ? 1100001 : 1100002), "m_btnYes");
		Assert.True(Until(() => !Active("prefPopupMsgBoxDetail(Clone)")), "the detail stays" + Tail);
		// Accepting adds 1004 as a friend and refusing does not; either way the invite and the
		// message are gone.
		Assert.Equal(accept, Me.m_friends.ContainsKey(1004));
		Assert.False(anna.m_invites.ContainsKey(1001));
		Assert.Empty(Me.m_box);
	}

	// ---- B7: shop ----

	// Tab (its button m_tab_(tab-1)), then the first row: what it costs and gives.
	[Theory]
	[InlineData(1, 1000, 4700, 0, 1)]
	[InlineData(3, 990, 6000, 0, 0)]
	[InlineData(4, 998, 5000, 6, 0)]
	[InlineData(5, 990, 5000, 0, 3)]
	public void ShopTabBuysItsFirstRow(int tab, int gem, int coin, int life, int items)
	{
		Lobby();
		Do("send LobbyMgr OnShop");
		Assert.Equal(2, ShopTab);
		// Tab buttons count from 0 and tab numbers from 1, so tab 3 is m_tab_2.
		Do("tap m_selector/m_tab_" + (tab - 1));
		Assert.Equal(tab, ShopTab);
		Assert.True(Until(() => Active("m_btnBuy#0")), "no rows" + Tail);
		Do("tap m_btnBuy#0");
		// Traced from a start of 1000 gems and 5000 coins: tab 1 costs 300 coins for one item in
		// slot 0, tab 3 costs 10 gems for 1000 coins, tab 4 costs 2 gems and leaves 6 hearts, and
		// tab 5 costs 10 gems and brings the VIP tickets from 2 to 3.
		Answer(null);
		Assert.Equal(gem, Me.m_gem);
		Assert.Equal(coin, Me.m_coin);
		// The client's cash has to follow the server's gems.
		Assert.Equal(gem, MyChar.m_assetInfo.m_cash);
		if (life > 0)
			Assert.Equal(life, Me.m_life);
		if (items > 0)
			Assert.Equal(items, tab == 5 ? Me.m_items[3] : Me.m_items[0]);
		Do("send prefPopupShop(Clone) OnClose");
		Engine.RunSeconds(0.6f);
		Assert.Equal(0, ShopTab);
	}

	[Fact]
	public void CashItemGoesToTheStoreUnpaid()
	{
		Lobby();
		Do("send LobbyMgr OnShop");
		Assert.True(Until(() => Active("prefShopCellCash(Clone)#0")), "no rows" + Tail);
		Cmd.Execute("tap m_btnBuy#0");
		// Tapping a cash row starts a store purchase, flagged as 1 by isBuying.
		Assert.Equal(1, IosManager.Instance.isBuying());
		// The first close cancels the pending purchase and leaves the shop open on tab 2; only the
		// second close hides it.
		Cmd.Execute("send prefPopupShop(Clone) OnClose");
		Engine.RunSeconds(0.6f);
		Assert.Equal(2, ShopTab);
		Assert.Equal(0, IosManager.Instance.isBuying());
		Do("send prefPopupShop(Clone) OnClose");
		Engine.RunSeconds(0.6f);
		Assert.Equal(0, ShopTab);
		// A cancelled purchase grants nothing and leaves no order on the server.
		Assert.Equal(1000, Me.m_gem);
		Assert.Empty(Server.m_state.m_orders);
	}

	/// <summary>
	/// Matches the signature of the store library's store_set_paid export.
	/// </summary>
	delegate void StoreSetPaid(int paid);

	[Fact]
	public void CashItemPaidByTheStoreGrantsItsGems()
	{
		Lobby();
		Do("send LobbyMgr OnShop");
		Assert.True(Until(() => Active("prefShopCellCash(Clone)#0")), "no rows" + Tail);
		// Tells the store library to report the next purchase as paid before the row is tapped.
		Marshal.GetDelegateForFunctionPointer<StoreSetPaid>(NativeLibrary.GetExport(Engine.StoreLibrary(), "store_set_paid"))(1);
		Do("tap m_btnBuy#0");
		Answer(null);
		// The first cash row grants 60 gems to the 1000 the member holds, on the server and on the
		// client.
		Assert.Equal(1060, Me.m_gem);
		Assert.Equal(1060, MyChar.m_assetInfo.m_cash);
		Assert.Empty(Server.m_state.m_orders);
	}

	[Fact]
	public void VipButtonsOpenTheVipTab()
	{
		Lobby();
		Do("send LobbyMgr OnVipShop");
		Assert.Equal(5, ShopTab);
		// The VIP shop button of the lobby and the one on the VIP panel both open tab 5.
		Do("send prefPopupShop(Clone) OnClose", "wait 1", "tap m_radio_2", "send m_uiMode_2 OnVipShop");
		Assert.Equal(5, ShopTab);
	}

	// ---- B8, B9, N13: the popup sequence ----

	[Fact]
	public void ReviewRewardIsAskedOnReturnFromTheStore()
	{
		Lobby(review: true);
		Assert.True(Active(REVIEW), "no review" + Tail);
		// The count before the reward, to show that exactly one gift is added.
		int gifts = GlobalMgr.instance.m_msgBoxList.m_showCount;
		Do("tap " + REVIEW + "/m_btnOK");
		// OK opens the store address; the Log records each OpenURL.
		Assert.Contains("OpenURL: " + Config.instance.STORE_URL, Log);
		// A pause followed by a resume stands for coming back from the store, which is what
		// triggers the reward.
		Do("send " + REVIEW + " OnApplicationPause true", "send " + REVIEW + " OnApplicationPause false");
		Answer(GlobalMgr.instance.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 202));
		// The review flag is cleared on the server and one gift appears both in the client's box
		// and in the server's.
		Assert.Equal("N", Me.m_review);
		Assert.Equal(gifts + 1, GlobalMgr.instance.m_msgBoxList.m_showCount);
		Assert.Equal(gifts + 1, Me.m_box.Count);
		Assert.False(Active(REVIEW));
	}

	[Fact]
	public void SuperInviteNeedsAreaAndAgeThenInvites()
	{
		Lobby(invite: true);
		Assert.True(Active(INVITE), "no super invite" + Tail);
		// No area is chosen at first.
		Assert.Equal("不限", Find<SpriteText>(INVITE + "/m_txtArea").Text);
		Do("tap " + INVITE + "/m_btnOK");
		// OK is refused first for lacking the area, then for lacking the age; only with both set
		// does it ask for confirmation (Yes) and then report success.
		Answer(Msg(-9100001));
		Do("tap " + INVITE + "/m_btnArea");
		Pick(1);
		Do("tap " + INVITE + "/m_btnOK");
		Answer(Msg(-9100002));
		Do("tap " + INVITE + "/m_btnAge");
		Pick(1);
		Do("tap " + INVITE + "/m_btnOK");
		Answer(Msg(3000002), "m_btnYes");
		Answer(Msg(3000001));
		Assert.False(Active(INVITE));
		Assert.Equal("N", Me.m_superInvite);
		// The invite reaches member 1002 but not member 1004.
		Assert.Contains(Server.m_state.Find(1002).m_box, b => b.m_from == 1001);
		Assert.DoesNotContain(Server.m_state.Find(1004).m_box, b => b.m_from == 1001);
	}

	// Review, then super invite (closing the one opens the next), then the gift box.
	[Fact]
	public void PopupSequenceRunsInOrder()
	{
		LobbyMgr.startgame = false;
		Lobby(review: true, invite: true);
		Animation box = Find<Animation>("LobbyMgr/m_popupMsgBox");
		// The review comes first: the invite is not shown yet and the gift box has played no
		// animation.
		Assert.True(Active(REVIEW) && !Active(INVITE) && box.lastPlayed == null, "not the review first" + Tail);
		// Each hide button stamps the current time in m_hideInfo and closes its popup, which lets
		// the next one open.
		Do("tap " + REVIEW + "/m_btnHide24");
		Assert.True((DateTime.Now - Setting.instance.m_hideInfo[Setting.HIDE_REVIEW_EVENT]).TotalMinutes < 1);
		Assert.True(Until(() => Active(INVITE) && !Active(REVIEW)), "no super invite next" + Tail);
		Assert.Null(box.lastPlayed);
		Do("tap " + INVITE + "/m_btnHide24");
		Assert.True((DateTime.Now - Setting.instance.m_hideInfo[Setting.HIDE_SUPER_INVITE]).TotalMinutes < 1);
		// The gift box opens only once both popups are gone, and the first-lobby flag is then
		// cleared.
		Assert.Equal("PopupAppearVertical", box.lastPlayed);
		Assert.False(GlobalMgr.instance.m_bFirstLobby);
	}

	// Hidden for 24 hours after its hide button; the super invite only for men with the flag.
	[Theory]
	[InlineData(ME, true, 23, false)]
	[InlineData(ME, true, 25, true)]
	[InlineData(ME, false, 23, false)]
	[InlineData(ME, false, 25, true)]
	[InlineData("test02@example.com", false, 25, false)]
	public void ReviewAndInviteShowWhenDue(string id, bool review, double hoursAgo, bool shown)
	{
		// Stamps the hide time hoursAgo in the past: 23 hours keeps the popup hidden and 25 shows
		// it. The last case uses another account, whose invite stays hidden even after 25 hours.
		Setting.instance.m_hideInfo[review ? Setting.HIDE_REVIEW_EVENT : Setting.HIDE_SUPER_INVITE] = DateTime.Now.AddHours(-hoursAgo);
		Lobby(review: review, invite: !review, id: id);
		Assert.Equal(shown, Active(review ? REVIEW : INVITE));
	}

	// ---- B10: tutorial ----

	[Fact]
	public void TutorialStepsThroughThenIsNotShownAgain()
	{
		Lobby(tutorial: true);
		// The tutorial starts alone, with the gold and VIP panels hidden.
		Assert.True(Active("Tutorial") && !Active("LobbyMgr/m_uiMode_1") && !Active("LobbyMgr/m_uiMode_2"), "no tutorial alone" + Tail);
		for (int step = 1; step <= 6; step++)
		{
			Assert.True(Until(() => Active("Tutorial/m_btnNext")), "no next at step " + step + Tail);
			Do("tap Tutorial/m_btnNext");
			Engine.RunSeconds(0.6f);
			// The silver panel is shown during steps 1 to 3 only.
			Assert.True(Active("LobbyMgr/m_uiMode_0") == (step >= 1 && step < 4), "silver panel at step " + step + Tail);
		}
		// After step 6 a closing popup ends the tutorial; the server flag becomes "N" and Setting
		// records 1 in m_showTutorial.
		Answer(Msg(-9900000));
		Assert.False(Active("Tutorial"));
		Assert.Equal("N", Me.m_tutorial);
		Assert.Equal(1, Setting.instance.m_showTutorial);
		Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
	}

	// ---- B11, N1: footer and heartbeat ----

	[Fact]
	public void FooterButtonsChangeScene()
	{
		Lobby();
		// Buttons 5 and 4 both lead to More, and btn_0 returns to the Lobby, where its own button
		// is disabled.
		foreach ((int btn, string scene) in new[] { (1, "Profile"), (2, "Friend"), (3, "Chat"), (5, "More"), (4, "More"), (0, "Lobby") })
		{
			Do("tap btn_" + btn);
			Engine.RunSeconds(2f);
			Assert.True(InScene(scene), "btn_" + btn + Tail);
		}
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Find<UIButton>("btn_0").controlState);
	}

	// A beat every HEART_BEAT_TIME; its friend and chat counts light the footer's marks.
	[Fact]
	public void HeartbeatFlagsLightTheFooterMarks()
	{
		Lobby();
		// Clears the client flags and raises the server counts, so only a beat can set the flags
		// again.
		Setting.instance.m_bCheckFriend = Setting.instance.m_bCheckChat = false;
		Me.m_checkFriend = 1;
		Me.m_checkChat = 1;
		// No beat arrives before HEART_BEAT_TIME - 3 seconds; by HEART_BEAT_TIME - 1 seconds one
		// has come and set both flags.
		Engine.RunSeconds(Config.instance.HEART_BEAT_TIME - 3f);
		Assert.False(Setting.instance.m_bCheckFriend);
		Engine.RunSeconds(2f);
		Assert.True(Setting.instance.m_bCheckFriend && Setting.instance.m_bCheckChat);
		Assert.True(Until(() => !Find<PackedSprite>("m_iconNew_2").IsHidden() && !Find<PackedSprite>("m_iconNew_3").IsHidden(), 11f), "no marks" + Tail);
		// Opening the friend scene clears the friend flag.
		Do("tap btn_2");
		Assert.False(Setting.instance.m_bCheckFriend);
	}

	[Fact]
	public void HeartbeatKickLogsOutToIntro()
	{
		Lobby();
		// With the auth cleared on the server, the next beat is refused, which shows this message
		// and then logs out: auto login is turned off and the saved ID emptied.
		Me.m_auth = "";
		Answer(ErrorMsg.instance.GetMsg("-9010110"));
		Assert.True(Until(() => InScene("Intro")), "no Intro" + Tail);
		Assert.Equal(0, Setting.instance.m_autoLogin);
		Assert.Equal(string.Empty, Setting.instance.m_ID);
	}

	// ---- N5, N9: banner and hearts ----

	// Whole periods of LIFE_RECHARGE_TIME add a heart each, up to 5; the rest carries over.
	[Theory]
	[InlineData(2, 2 * 600 + 150, 4, 150)]
	[InlineData(3, 599, 3, 599)]
	[InlineData(4, 3 * 600, 5, 0)]
	[InlineData(5, 6000, 5, 6000)]
	public void HeartsRechargeOnePerPeriod(int life, int elapsed, int after, int carry)
	{
		// Each case takes LIFE_RECHARGE_TIME as 600 seconds. For example, 2 hearts and 1350
		// seconds give two whole periods, so 4 hearts with 150 seconds carried. 4 hearts and 1800
		// seconds are capped at 5 with nothing carried. At 5 the clock is not reset, so 6000
		// seconds remain.
		Lobby();
		AssetInfo asset = MyChar.m_assetInfo;
		asset.m_life = life;
		asset.m_lastRechargeTime = DateTime.Now.AddSeconds(-elapsed);
		// A single frame applies the recharge.
		Engine.Frame();
		Assert.Equal(after, asset.m_life);
		// Allows 2 seconds either way for the time the test takes.
		Assert.InRange((DateTime.Now - asset.m_lastRechargeTime).TotalSeconds, carry - 2, carry + 2);
	}
}
