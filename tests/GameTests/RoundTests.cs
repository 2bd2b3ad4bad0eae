using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Issue 11: the block round (C1) and its result (C2-C6), then the round's rules and the result's
// failure paths. The demo member 1001 plays; the server stand-in's state sets up the items.
public class RoundTests : GameTest
{
	private static Member Me
	{
		get { return Server.m_state.Find(1001); }
	}

	private static long Target
	{
		get { return GlobalMgr.instance.m_targetUser.m_no; }
	}

	private static UIButton.CONTROL_STATE State(string name)
	{
		return Find<UIButton>(name).controlState;
	}

	private static Block[] Blocks
	{
		get { return Engine.Objects.Select(o => o.GetComponent<Block>()).Where(b => b != null).ToArray(); }
	}

	// The grid as rows from the top (row 7) down, a digit per block type, '.' where none is.
	private static string Grid
	{
		get
		{
			Block[] blocks = Blocks;
			return string.Join("/", Enumerable.Range(0, 8).Reverse().Select(y => new string(Enumerable.Range(0, 8)
				.Select(x => blocks.Where(b => b.m_x == x && b.m_y == y).Select(b => (char)('0' + b.m_type)).DefaultIfEmpty('.').First()).ToArray())));
		}
	}

	// Deals the types of Grid's form onto the blocks.
	private static void Deal(string grid)
	{
		string[] rows = grid.Split('/');
		foreach (Block b in Blocks)
			b.SetType(rows[7 - b.m_y][b.m_x] - '0');
	}

	// From the lobby, a Silver round up to the moment the blocks take taps.
	private void StartSilver(bool fromLobby = true)
	{
		if (fromLobby)
		{
			EnterLobby();
			Do("tap m_radio_0", "tap m_uiMode_0/m_btnStart");
		}
		Assert.True(Until(() => InScene("Game_block") && Find<UITimer>("m_uiTimer")?.IsRunning() == true), "the round did not start" + Tail);
	}

	private void TapPair()
	{
		Block[] blocks = Blocks;
		Block b = blocks.First(a => blocks.Any(o => o.m_type == a.m_type && Math.Abs(o.m_x - a.m_x) + Math.Abs(o.m_y - a.m_y) == 1));
		Do("tap " + b.name);
		Engine.RunSeconds(1f);
	}

	// The round ends with blocks left: the bomb popup.
	private void UseItemPopup()
	{
		Assert.True(Until(() => Engine.Find("PopupUseItem") != null, 90f), "no bomb popup" + Tail);
	}

	// The result's coins, then its buttons.
	private void Result()
	{
		Assert.True(Until(() => Text("m_txtCoin")?.Length > 0, 10f), "no result: " + PopupText + Tail);
		Engine.RunSeconds(2.5f);
	}

	// Time over, the bomb clears the rest: a cleared round that offers the invite.
	private void ClearedRound()
	{
		Me.m_items[0] = 1;
		StartSilver();
		UseItemPopup();
		Do("tap m_btnYes");
		Result();
	}

	// Time over, no bomb: a round lost.
	private void LostRound()
	{
		StartSilver();
		UseItemPopup();
		Do("tap m_btnNo");
		Result();
	}

	private void Again()
	{
		GameMgr first = Find<GameMgr>("_Manager");
		Do("send m_popupResult OnAgain");
		Assert.True(Until(() => Find<GameMgr>("_Manager") != first), "Game_block did not reload: " + PopupText + Tail);
		StartSilver(false);
	}

	private static int Number(string text)
	{
		return int.Parse(text.Replace(",", ""));
	}

	private static bool Finished()
	{
		return Until(() => Engine.Find("prefPopupInviteFriendfinished(Clone)") != null, 5f);
	}

	// C1: photo, a time item, taps, a shuffle, a pause, the bomb at time over, the result.
	[Fact]
	public void PlayARound()
	{
		Me.m_items[0] = Me.m_items[1] = Me.m_items[2] = 1;
		int coin = Me.m_coin;
		StartSilver();
		Assert.NotNull(Find<GameMgr>("_Manager").m_texPhoto);
		Assert.Equal("75", Text("m_txtTime"));
		Assert.Equal(new[] { 1, 0, 1 }, Me.m_items.Take(3));
		TapPair();
		string remain = Text("m_uiGame/m_txtRemainCount");
		Assert.True(Number(remain) < 64 && Number(Text("m_txtScore")) > 0);
		string grid = Grid;
		Do("send _Manager OnReshuffle");
		Assert.NotEqual(grid, Grid);
		Assert.Equal(0, Me.m_items[2]);

		Assert.Null(Engine.Find("m_btnResume"));
		Do("back");
		Assert.NotNull(Engine.Find("m_btnResume"));
		string time = Text("m_txtTime");
		Engine.RunSeconds(3f);
		Assert.Equal(time, Text("m_txtTime"));
		Do("tap m_btnResume");
		Engine.RunSeconds(2f);
		Assert.Null(Engine.Find("m_btnResume"));
		Assert.NotEqual(time, Text("m_txtTime"));

		UseItemPopup();
		Assert.Equal(remain, Text("PopupUseItem/m_txtRemainCount"));
		Do("tap m_btnYes");
		Result();
		Assert.Equal(0, Me.m_items[0]);
		int score = Number(Text("m_txtScore"));
		Assert.Equal(Tools.FormatNumber(score / 100), Text("m_txtCoin"));
		Assert.Equal(coin + score / 100, Me.m_coin);
		Assert.Equal(score, Me.m_maxScore);
	}

	// C2: with a free invite left the item invite, with none the daily free one.
	[Theory]
	[InlineData(1, "m_btnAddFriendItem")]
	[InlineData(0, "m_btnAddFriendDailyFree")]
	public void InviteTheRevealedPerson(int freeInvites, string button)
	{
		Me.m_items[4] = 1;
		Me.m_freeInvite = freeInvites;
		ClearedRound();
		Do("tap " + button);
		Assert.True(Finished(), "no invite: " + PopupText + Tail);
		Assert.True(Me.m_invites.ContainsKey(Target));
		Assert.Equal(1 - freeInvites, Me.m_items[4]);
		Assert.Equal(freeInvites, Me.m_freeAccept);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State(button));
	}

	// C3: an empty memo is refused, too few gems offer the shop, then the memo goes at its price;
	// the back key then closes the shop, the invite popup and the result in turn.
	[Fact]
	public void SendAMemoWithTheInvite()
	{
		Me.m_items[4] = 1;
		ClearedRound();
		Do("tap m_btnAddFriendItem");
		Assert.True(Finished(), Tail);
		Do("tap m_btnSendMsg", "wait 1");
		Assert.Equal("5", Text("prefPopupSendMsg(Clone)/m_txtPrice"));
		Do("tap prefPopupSendMsg(Clone)/m_btnOK");
		Assert.Equal(ErrorMsg.instance.GetMsg(2900101), PopupText);
		Do("tap Popup/m_btnOK", "wait 1");

		Me.m_gem = 4;
		Do("type prefPopupSendMsg(Clone) 0 hello", "tap prefPopupSendMsg(Clone)/m_btnOK");
		Assert.Equal(Tools.GetErrorMsg("-2019101"), PopupText);
		Do("tap Popup/m_btnYes", "wait 1");
		Assert.NotNull(Engine.Find("prefPopupShop(Clone)/m_shop_2"));
		Assert.Null(Engine.Find("prefPopupSendMsg(Clone)"));

		Me.m_gem = 100;
		Do("back", "wait 1", "tap m_btnSendMsg", "wait 1", "type prefPopupSendMsg(Clone) 0 nice to meet you", "tap prefPopupSendMsg(Clone)/m_btnOK");
		Assert.Equal(Tools.GetErrorMsg(2019000), PopupText);
		Assert.Equal("nice to meet you", Server.m_state.Find(Target).m_box.Last().m_contents);
		Assert.Equal(95, Me.m_gem);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State("m_btnSendMsg"));
		Do("tap Popup/m_btnOK", "wait 1", "back", "wait 1");
		Assert.Null(Engine.Find("prefPopupInviteFriendfinished(Clone)"));
		Do("back");
		Assert.True(Until(() => InScene("Lobby")), Tail);
	}

	// C4: the revealed person's profile over the result.
	[Fact]
	public void ViewTheRevealedProfile()
	{
		ClearedRound();
		Do("send m_popupResult OnProfile");
		Assert.True(Until(() => Text("Cell_Basic_Name/m_txtValue") == Server.m_state.Find(Target).m_name, 5f), "no profile" + Tail);
		Do("back", "wait 1");
		Assert.Null(Engine.Find("prefPopupProfile(Clone)"));
		Do("back");
		Assert.Equal(ErrorMsg.instance.GetMsg(2500000), PopupText);
	}

	// C6: a cleared round with the invite unused asks before leaving; no keeps the result.
	[Fact]
	public void LeaveTheResult()
	{
		ClearedRound();
		Do("send m_popupResult OnExit");
		Assert.Equal(ErrorMsg.instance.GetMsg(2500000), PopupText);
		Do("tap Popup/m_btnNo", "wait 1", "back");
		Assert.Equal(ErrorMsg.instance.GetMsg(2500000), PopupText);
		Do("tap Popup/m_btnYes");
		Assert.True(Until(() => InScene("Lobby")), Tail);
	}

	[Theory]
	[InlineData(4, false, 0, 4582)]
	[InlineData(5, false, 1, 6960)]
	[InlineData(8, false, 1, 17226)]
	[InlineData(9, false, 2, 21692)]
	[InlineData(12, false, 2, 38222)]
	[InlineData(13, false, 3, 44776)]
	[InlineData(3, true, 0, 750)]
	public void JudgeThresholdsAndScores(int count, bool bomb, int judge, int score)
	{
		Judge.DoJudge(count, bomb, out int j, out int s);
		Assert.Equal((judge, score), (j, s));
	}

	[Fact]
	public void ComboCountsBreaksWithinTwoSecondsAndWeighsThem()
	{
		Combo combo = new Combo();
		Assert.Equal(new[] { 1, 2, 3, 1, 2 }, new[] { 1f, 2.5f, 4.5f, 7f, 7.5f }.Select(combo.CheckCombo));
		Assert.Equal(new[] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.5f }, Enumerable.Range(1, 7).Select(Combo.GetComboWeight));
	}

	// A tap breaks its type's blocks joined side by side (not the diagonal ones), the blocks above
	// fall into the gaps, and a break within two seconds scores the combo's weight.
	[Fact]
	public void TapBreaksTheJoinedGroupAndTheBlocksAboveFall()
	{
		StartSilver();
		Deal("10101010/01010101/10101010/01010101/20101010/02010101/12121010/22210101");
		Do("tap block_1_1", "wait 1");
		Assert.Equal("...01010/1.110101/0.001010/10110101/01001010/20110101/01021010/10110101", Grid);
		Assert.Equal("59", Text("m_uiGame/m_txtRemainCount"));
		Assert.Equal("6,960", Text("m_txtScore"));
		Do("tap block_2_0", "wait 1");
		Assert.Equal("8,491", Text("m_txtScore"));
	}

	// In a pause, and after time over under the bomb popup, a tap breaks nothing and scores nothing.
	[Fact]
	public void TapsInAPauseOrAfterTimeOverBreakNothing()
	{
		StartSilver();
		Deal("10101010/01010101/10101010/01010101/20101010/02010101/12121010/22210101");
		Do("back", "tap block_1_1", "wait 1", "tap m_btnResume");
		UseItemPopup();
		Do("tap block_1_1", "wait 1");
		Assert.Equal("64", Text("PopupUseItem/m_txtRemainCount"));
		Assert.Equal(0, GlobalMgr.instance.m_gameScore);
		Assert.Equal(64, Blocks.Length);
	}

	// With no group left the round ends before its time: a single block does not break, the last
	// pair ends it; without a bomb the lost result offers nothing and leaves without asking.
	[Fact]
	public void RoundEndsWhenNoGroupIsLeft()
	{
		StartSilver();
		Deal("22101010/01010101/10101010/01010101/10101010/01010101/10101010/01010101");
		Do("tap block_3_3", "wait 1");
		Assert.Equal("64", Text("m_uiGame/m_txtRemainCount"));
		Do("tap block_0_7");
		UseItemPopup();
		Assert.NotEqual("0", Text("m_txtTime"));
		Assert.Equal("62", Text("PopupUseItem/m_txtRemainCount"));
		Do("tap m_btnYes", "tap m_btnNo");
		Result();
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State("m_btnProfile"));
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State("m_btnAddFriendItem"));
		Do("send m_popupResult OnExit");
		Assert.True(Until(() => InScene("Lobby")), Tail);
	}

	// All blocks cleared: perfect, and only the perfect invite is offered.
	[Fact]
	public void PerfectRoundOffersThePerfectInvite()
	{
		int coin = Me.m_coin;
		StartSilver();
		Deal("00000000/00000000/00000000/00000000/00000000/00000000/00000000/00000000");
		Do("tap block_4_4");
		Result();
		Assert.NotNull(Engine.Find("m_uiPerfect"));
		Assert.Equal("1,071,202", Text("m_txtScore"));
		Assert.Equal(coin + 10712, Me.m_coin);
		Assert.Null(Engine.Find("m_btnAddFriendDailyFree"));
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State("m_btnAddFriendItem"));
		Do("tap m_btnAddFriendPerfectFree");
		Assert.True(Finished(), Tail);
		Assert.True(Me.m_invites.ContainsKey(Target));
	}

	// The end of the game is sent again after a failure, from the error popup's OK.
	[Fact]
	public void ResultSendsTheEndAgainAfterAFailure()
	{
		Member me = Me;
		StartSilver();
		TapPair();
		UseItemPopup();
		Server.m_state.m_members.Remove(1001);
		Do("tap m_btnNo", "wait 1");
		Assert.Equal(Tools.GetErrorMsg("-1010104"), PopupText);
		Assert.Equal("", Text("m_txtCoin"));
		Server.m_state.m_members[1001] = me;
		Do("tap Popup/m_btnOK");
		Result();
		Assert.Equal(Tools.FormatNumber(Number(Text("m_txtScore")) / 100), Text("m_txtCoin"));
	}

	// An invite without an accept item offers the VIP shop and can be tried again; one already
	// sent still ends as sent.
	[Fact]
	public void InviteFailures()
	{
		ClearedRound();
		Do("tap m_btnAddFriendItem");
		Assert.Equal(Tools.GetErrorMsg("-2015101"), PopupText);
		Do("tap Popup/m_btnYes", "wait 1");
		Assert.NotNull(Engine.Find("prefPopupShop(Clone)/m_shop_5"));
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, State("m_btnAddFriendItem"));
		Do("back", "wait 1");
		Me.m_friends[Target] = DateTime.Now;
		Do("tap m_btnAddFriendItem");
		Assert.True(Finished(), PopupText + Tail);
		Assert.Equal(0, Me.m_items[4]);
	}

	// Play again without hearts offers the heart shop; with hearts again it starts.
	[Fact]
	public void PlayAgainWithoutHearts()
	{
		LostRound();
		Me.m_life = 0;
		Do("send m_popupResult OnAgain");
		Assert.Equal(Tools.GetErrorMsg("-2010901"), PopupText);
		Do("tap Popup/m_btnYes", "wait 1");
		Assert.NotNull(Engine.Find("prefPopupShop(Clone)/m_shop_4"));
		Me.m_life = 1;
		Do("back", "wait 1");
		Again();
	}
}
