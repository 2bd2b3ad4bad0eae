// Issue 14: the More scene: account (password, terms, phone, log out, withdraw), settings,
// notices, FAQ, Q&A, events, the candy shop and MoreMgr's tabs. My profile from More is in
// ProfileTests, the SMS_INVITE event's stamps in FriendChatTests.
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class MoreTests : GameTest
{
	/// <summary>
	/// Found by number, so Me becomes null once the member has withdrawn.
	/// </summary>
	const long ME = 1001;
	const string SHOP = "prefPopupCandyShop(Clone)";

	static Member Me
	{
		get { return Server.m_state.Find(ME); }
	}

	// From the lobby into the More scene, then page (a tab of the selector) when given.
	void OpenMore(int page = -1)
	{
		EnterLobby();
		// btn_5 is the footer's More button; the scene counts as ready only once m_tab_0 invokes
		// OnSelect_0.
		Do("tap btn_5");
		Assert.True(Until(() => InScene("More") && Find<UIButton>("m_tab_0")?.methodToInvoke == "OnSelect_0"), "no More scene" + Tail);
		if (page < 0)
			return;
		Do("tap m_tab_" + page);
		Assert.True(Until(() => Active("m_uiMgr_" + page)), "no page " + page + Tail);
		Engine.RunSeconds(0.6f);
	}

	// Waits for the small popup, checks its text and answers OK.
	void Answer(string text)
	{
		// Unlike the lobby's Answer, the text is always checked and the popup must be gone before
		// the test goes on.
		Assert.True(Until(() => Active("Popup/m_btnOK") && Engine.Find("prefPopupLoading(Clone)") == null), "no popup" + Tail);
		Assert.Equal(text, PopupText);
		Do("tap Popup/m_btnOK");
		Assert.True(Until(() => !Active("Popup")), "the popup stays" + Tail);
		Engine.RunSeconds(0.5f);
	}

	void ChangePassword(string old, string pwd, string confirm)
	{
		// Fields 0, 1 and 2 of m_accountPwd take the old password, the new one and its
		// confirmation; the short wait lets the typing land.
		Do("type m_accountPwd 0 " + old, "type m_accountPwd 1 " + pwd, "type m_accountPwd 2 " + confirm);
		Engine.RunSeconds(0.2f);
		Do("tap m_btnChange");
	}

	[Fact]
	public void AccountShowsTheIdAndChangesThePassword()
	{
		OpenMore(0);
		Assert.Equal("test01@example.com", Find<SpriteText>("m_uiMgr_0/m_txtID").Text);
		ChangePassword("123456", "abcdefg", "abcdefg");
		Answer(Msg(1000001));
		Assert.Equal("abcdefg", Me.m_pwd);
		// A fresh Setting loaded from storage proves that the password was saved, not only changed
		// in memory.
		Setting saved = new Setting();
		saved.Load();
		Assert.Equal("abcdefg", saved.m_Pwd);
	}

	[Theory]
	[InlineData("123456", "abc12", "abc12", 2000011)]
	[InlineData("123456", "abcdefg", "abcdefh", 2000012)]
	[InlineData("999999", "abcdefg", "abcdefg", -1010105)]
	public void PasswordMistakesShowTheirMessageAndChangeNothing(string old, string pwd, string confirm, int code)
	{
		OpenMore(0);
		ChangePassword(old, pwd, confirm);
		Answer(Msg(code));
		Assert.Equal("123456", Me.m_pwd);
		Assert.Equal("123456", Setting.instance.m_Pwd);
	}

	[Fact]
	public void TermsButtonOpensTheTermsWithoutCheckboxes()
	{
		OpenMore(0);
		Do("send m_uiMgr_0 OnShowTerms");
		// Opened from More, the terms list 14 cells and show no checkboxes; back closes them and
		// leaves the account page.
		Assert.True(Until(() => Engine.Objects.Count(o => o.activeInHierarchy && o.name == "prefTermCell(Clone)") == 14), "no terms" + Tail);
		Assert.False(Active("PopupTerms/m_check_0") || Active("PopupTerms/m_check_1"));
		Do("back");
		Assert.True(Until(() => !Active("PopupTerms")), "the terms stay" + Tail);
		Assert.True(Active("m_uiMgr_0"));
	}

	[Fact]
	public void PhoneCertificationBindsTheNumber()
	{
		Me.m_hpCertified = false;
		Me.m_hp = "";
		OpenMore(0);
		// The certified flag stays hidden until the number is bound.
		Assert.False(Active("m_accountPhone/flag"));
		Do("type m_accountPhone 0 13912345678");
		Engine.RunSeconds(0.2f);
		Do("tap m_btnGetCert");
		Answer(Msg(1000000));
		// Server.LastSmsCode is the code the server sent for the number typed.
		Do("type m_accountPhone 1 " + Server.LastSmsCode);
		Engine.RunSeconds(0.2f);
		Do("tap m_btnDoCert");
		Answer(Msg(1000002));
		Assert.True(Me.m_hpCertified);
		Assert.Equal("13912345678", Me.m_hp);
		Assert.True(Active("m_accountPhone/flag"));
	}

	[Theory]
	[InlineData(false, "1391234567", 2000008, null)]
	[InlineData(false, "23912345678", 2000008, null)]
	[InlineData(false, "1391234567a", 2000008, null)]
	[InlineData(false, "13800000002", 0, "该号码已与其他用户名绑定\n请尝试使用其他号码或者向客服申诉")]
	[InlineData(true, "13912345678", 0, "此账号已进行过手机认证,\n需要重新认证,请通过意见反馈\n与客服进行申诉")]
	public void PhoneNumberChecks(bool certified, string phone, int code, string text)
	{
		Me.m_hpCertified = certified;
		OpenMore(0);
		Do("type m_accountPhone 0 " + phone);
		Engine.RunSeconds(0.2f);
		Do("tap m_btnGetCert");
		Assert.True(Until(() => Active("Popup/m_btnOK")), "no popup" + Tail);
		// The loading popup must be gone by the time the answer shows.
		Assert.False(Active("prefPopupLoading(Clone)"), "the loading stays over the popup");
		Answer(code != 0 ? Msg(code) : text);
		Assert.Equal("", Me.m_smsCode);
	}

	[Theory]
	[InlineData(0, "Logo")]
	[InlineData(1, "Intro")]
	public void LogOutAfterConfirming(int page, string scene)
	{
		OpenMore(page);
		Do("send m_uiMgr_" + page + " OnLogout");
		Assert.True(Until(() => Active("Popup/m_btnNo")), "no question" + Tail);
		// No keeps the member logged in, in More, with the auth intact.
		Do("tap Popup/m_btnNo");
		Engine.RunSeconds(1f);
		Assert.True(InScene("More") && Me.m_auth.Length > 0);
		Do("send m_uiMgr_" + page + " OnLogout");
		Assert.True(Until(() => Active("Popup/m_btnYes")), "no question" + Tail);
		Assert.Equal(Msg(2900000), PopupText);
		Do("tap Popup/m_btnYes");
		Assert.True(Until(() => InScene(scene)), "not in " + scene + Tail);
		// Yes clears the auth on the server, turns auto login off and empties the saved password.
		Assert.Equal("", Me.m_auth);
		Assert.Equal(0, Setting.instance.m_autoLogin);
		Assert.Equal("", Setting.instance.m_Pwd);
		// Waiting past a heartbeat shows that no refused beat raises a popup after the logout.
		Engine.RunSeconds(Config.instance.HEART_BEAT_TIME + 5f);
		Assert.Null(PopupText);
	}

	[Fact]
	public void WithdrawRemovesTheMemberAndReturnsToIntro()
	{
		OpenMore(0);
		Do("send m_uiMgr_0 OnWithdraw");
		Assert.True(Until(() => Active("PopupWithdraw/btnOK")), "no withdraw popup" + Tail);
		Do("tap PopupWithdraw/btnOK");
		Answer(Msg(2010000));
		Assert.True(Until(() => InScene("Intro")), "not in Intro" + Tail);
		// The member is removed from the server state, and no heartbeat popup follows.
		Assert.Null(Me);
		Engine.RunSeconds(Config.instance.HEART_BEAT_TIME + 5f);
		Assert.Null(PopupText);
	}

	[Fact]
	public void SoundAndVibrationTogglesAreSavedAndTheMusicFollows()
	{
		OpenMore(1);
		AudioSource bgm = Find<AudioSource>("prefBGMMgr(Clone)");
		Assert.True(bgm.isPlaying);
		Do("tap m_checkBGM");
		Assert.False(bgm.isPlaying);
		Do("tap m_checkEffect", "tap m_checkVibrate");
		Setting saved = new Setting();
		saved.Load();
		// All three toggles are off in the saved settings; turning the music on again saves 1.
		Assert.Equal((0, 0, 0), (saved.m_BGM, saved.m_effect, saved.m_vibrate));
		Do("tap m_checkBGM");
		Assert.True(bgm.isPlaying);
		saved.Load();
		Assert.Equal(1, saved.m_BGM);
	}

	[Fact]
	public void PushTogglesAreSentAndChatFollowsAll()
	{
		OpenMore(1);
		// Turning All off sends "N" for both pushes and turns the chat toggle off; turning Chat on
		// sends "Y" for both and turns All on again.
		Do("tap m_checkMessageAll");
		Assert.True(Until(() => Me.m_push == "N"), "not sent" + Tail);
		Assert.Equal("N", Me.m_chatPush);
		Assert.Equal(0, Find<UIStateToggleBtn>("m_checkMessageChat").StateNum);
		Do("tap m_checkMessageChat");
		Assert.True(Until(() => Me.m_push == "Y" && Me.m_chatPush == "Y"), "not sent" + Tail);
		Assert.Equal(1, Find<UIStateToggleBtn>("m_checkMessageAll").StateNum);
		Setting saved = new Setting();
		saved.Load();
		Assert.Equal((1, 1), (saved.m_messageAll, saved.m_messageChat));
		bool answered = false;
		// A direct call confirms that the server answers the setting update with success.
		GlobalMgr.instance.GetClientMgr().DoUpdateMsgSetting(GlobalMgr.instance.m_myInfo, GlobalMgr.instance.m_myCharInfo, Setting.instance, (ok, error) => answered = ok);
		Assert.True(Until(() => answered, 5f), "no answer" + Tail);
	}

	[Fact]
	public void HomepageOpensTheAddress()
	{
		OpenMore(1);
		Do("tap m_btnGoHomePage");
		Assert.Contains("OpenURL: http://" + (System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1") + "/Intro/intro.php", Log);
	}

	[Theory]
	[InlineData(3, "prefNoticeListQ(Clone)", "prefNoticeListA(Clone)", "- 欢迎加入", "感谢您的支持,祝您游戏愉快。")]
	[InlineData(4, "prefFaQListQ(Clone)", "prefFaQListA(Clone)", "- 糖果有什么用?", "")]
	public void NoticesAndFaqListTheRowsAndOpenAnAnswer(int page, string q, string a, string last, string lastAnswer)
	{
		OpenMore(page);
		// "#1" needs at least two rows; the answer's text stays hidden until its question is
		// tapped.
		Assert.True(Until(() => Active(q + "#1")), "no rows" + Tail);
		Assert.Equal(last, Find<SpriteText>(q + "/m_txt").Text);
		Assert.True(Find<SpriteText>(a + "/m_txt").IsHidden());
		Do("tap " + q);
		Assert.False(Find<SpriteText>(a + "/m_txt").IsHidden());
		if (lastAnswer.Length > 0)
			Assert.Equal(lastAnswer, Find<SpriteText>(a + "/m_txt").Text);
	}

	[Fact]
	public void QnaSendsTheKindTitleAndBody()
	{
		OpenMore(5);
		Do("tap m_btnInput_0");
		// Pick(1) selects kind 1 of the selector.
		Pick(1);
		Assert.Equal("支付问题", Find<SpriteText>("m_uiMgr_5/m_txt_0").Text);
		Do("type m_uiMgr_5 0 充值问题", "type m_uiMgr_5 1 钻石没有到账");
		Engine.RunSeconds(0.2f);
		Do("tap m_uiMgr_5/m_btnOK");
		Answer(Msg(2900102));
		// The server stores the member number, the kind, the title and the body.
		Assert.Equal(new[] { "1001", "1", "充值问题", "钻石没有到账" }, Server.m_state.m_qna.Single());
	}

	[Theory]
	[InlineData("", "钻石没有到账", 2900100)]
	[InlineData("充值问题", "", 2900101)]
	public void QnaRefusesAnEmptyTitleOrBody(string title, string body, int code)
	{
		OpenMore(5);
		if (title.Length > 0)
			Do("type m_uiMgr_5 0 " + title);
		if (body.Length > 0)
			Do("type m_uiMgr_5 1 " + body);
		Engine.RunSeconds(0.2f);
		Do("tap m_uiMgr_5/m_btnOK");
		Answer(Msg(code));
		Assert.Empty(Server.m_state.m_qna);
	}

	[Fact]
	public void EventsListOpenTheDetailAndSubscribe()
	{
		OpenMore(6);
		Assert.True(Until(() => Active("prefEventCell(Clone)#1")), "no events" + Tail);
		// The event image is downloaded under persistentDataPath.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "event/event2.png")));
		Do("tap prefEventCell(Clone)#1");
		Assert.True(Until(() => Active("Subscript_0/m_btnSubscript")), "no detail" + Tail);
		Assert.Equal("PopupAppearVertical", Find<Animation>("prefPopupEventDetail(Clone)/m_goBG").lastPlayed);
		Do("tap Subscript_0/m_btnSubscript");
		Answer(Msg(-2015900));
		// Subscribing records one entry under the key "2/1", and the detail then shows 4
		// remaining.
		Assert.Equal(1, Me.m_subscripts["2/1"]);
		Assert.True(Until(() => Find<SpriteText>("prefPopupEventDetail(Clone)/m_item/m_txtRemain")?.Text == "4"), "remain" + Tail);
	}

	[Fact]
	public void TabsShowOnePageAndBackLeavesPageThenScene()
	{
		// With candypopup "0" the candy shop tab m_tab_7 is not shown.
		Server.m_state.m_lists["isshow.json"] = "{\"result\":\"1\",\"data\":{\"firstpopup\":\"0\",\"secondpopup\":\"0\",\"candypopup\":\"0\"}}";
		OpenMore(3);
		Assert.False(Active("m_tab_7"));
		Do("tap m_tab_4");
		Assert.True(Until(() => Active("m_uiMgr_4") && !Active("m_uiMgr_3")), "two pages" + Tail);
		MoreMgr more = Find<MoreMgr>("Main Camera");
		Assert.Equal(MoreMgr.MODE_FAQ, more.m_curMode);
		// The first back returns from the page to MODE_SELECT in More; the second leaves for the
		// Lobby.
		Do("back");
		Assert.True(Until(() => !Active("m_uiMgr_4")), "the page stays" + Tail);
		Assert.Equal(MoreMgr.MODE_SELECT, more.m_curMode);
		Assert.True(InScene("More"));
		Do("back");
		Assert.True(Until(() => InScene("Lobby")), "not back in the lobby" + Tail);
	}

	// ---- candy shop ----

	// The shop with candy at the server (-1: the demo member's), the amount row (-1: none) and the
	// account typed.
	void OpenShop(int candy, int amount = -1, string account = null)
	{
		// The candy is set before entering, so the client sees the amount.
		if (candy >= 0)
			Me.m_items[State.CANDY_GROUP] = candy;
		OpenMore();
		Do("tap m_tab_7");
		Assert.True(Until(() => Active(SHOP + "/m_btnInput")), "no candy shop" + Tail);
		if (amount >= 0)
		{
			Do("tap m_btnInput");
			Pick(amount);
		}
		if (account != null)
			Do("type " + SHOP + " 0 " + account);
		Engine.RunSeconds(0.5f);
	}

	[Fact]
	public void CandyShopSendsAnOrderThatCanBeCancelled()
	{
		OpenShop(-1, 0, "buyer@example.com");
		Do("tap " + SHOP + "/m_btnPay");
		Assert.True(Until(() => Active("prefPopupCandyShopOrderCell(Clone)/m_btnCancel")), "no order" + Tail);
		// Fields 2, 3 and 5 of the order are the amount "100", the account and the status "0". At
		// 10 candy a yuan, 100 takes all 1000 candy.
		Assert.Equal(new[] { "100", "buyer@example.com", "0" }, Server.m_state.m_exchanges.Single().Where((f, i) => i == 2 || i == 3 || i == 5));
		Assert.Equal(0, Me.m_items[State.CANDY_GROUP]);
		Assert.Equal("buyer@example.com", Find<SpriteText>("prefPopupCandyShopOrderCell(Clone)/m_txtAccount").Text);
		Do("tap prefPopupCandyShopOrderCell(Clone)/m_btnCancel");
		Assert.True(Until(() => Find<UIButton>("prefPopupCandyShopOrderCell(Clone)/m_btnCancel").IsHidden()), "not cancelled" + Tail);
		// Cancelling sets the status to "2" and returns the 1000 candy.
		Assert.Equal("2", Server.m_state.m_exchanges.Single()[5]);
		Assert.Equal(1000, Me.m_items[State.CANDY_GROUP]);
		Do("tap prefPopupCandyShopOrder(Clone)/m_btnClose");
		// Closing the order list brings the shop back.
		Assert.True(Until(() => Active(SHOP) && !Active("prefPopupCandyShopOrder(Clone)")), "the shop does not come back" + Tail);
	}

	// Pay shows only with an amount, the candy for it (10 a yuan), and an account that looks like
	// an e-mail or an 11-digit phone number; with neither amount nor account it shows too.
	[Theory]
	[InlineData(1000, -1, null, true)]
	[InlineData(1000, -1, "a@b.com", false)]
	[InlineData(1000, 0, "a@b.com", true)]
	[InlineData(1000, 0, "13912345678", true)]
	[InlineData(1000, 0, "ab.com", false)]
	[InlineData(1000, 0, "a.b@com", false)]
	[InlineData(999, 0, "a@b.com", false)]
	public void CandyShopPayNeedsAmountCandyAndAccount(int candy, int amount, string account, bool pay)
	{
		OpenShop(candy, amount, account);
		Assert.Equal(pay, Active(SHOP + "/m_btnPay"));
	}

	[Theory]
	[InlineData("waiting", "亲，请在11号11：00后提交订单")]
	[InlineData("uncertified", "找不到您的信息")]
	[InlineData("no candy", "写的信息错误\n再试试一下")]
	public void CandyShopErrorCodesShowTheirText(string fault, string text)
	{
		if (fault == "waiting")
			Server.m_state.m_exchanges.Add(new[] { ME.ToString(), "7", "100", "a@b.com", "2024-01-01 00:00:00", "0" });
		OpenShop(1000, 0, "a@b.com");
		// These two lacks are set after the shop opened, so the client allows Pay and the server
		// refuses. The shop then closes and no order is added.
		if (fault == "uncertified")
			Me.m_hpCertified = false;
		if (fault == "no candy")
			Me.m_items[State.CANDY_GROUP] = 0;
		Do("tap " + SHOP + "/m_btnPay");
		Answer(text);
		Assert.False(Active(SHOP));
		Assert.Equal(fault == "waiting" ? 1 : 0, Server.m_state.m_exchanges.Count);
	}

	[Fact]
	public void CandyShopAsksForPhoneCertificationFirst()
	{
		// Set before entering, so the client asks for certification itself, without a request, and
		// no loading popup is left behind.
		Me.m_hpCertified = false;
		OpenShop(1000, 0, "a@b.com");
		Do("tap " + SHOP + "/m_btnPay");
		Assert.True(Until(() => Active("prefCommonPopup(Clone)")), "no notice" + Tail);
		Assert.StartsWith("为确保安全性,请先完成手机认证", Find<UICommonPopup>("prefCommonPopup(Clone)").m_txt.Text);
		Assert.False(Active("prefPopupLoading(Clone)"), "the loading popup stays" + Tail);
		Assert.Empty(Server.m_state.m_exchanges);
	}
}
