// Issue 9: the start (logo, server check, promo flags), auto-login, login, entering the lobby, the
// join, finding the ID and password, guest play, the local settings, the push id, music and
// sounds; then the rules: the version check, the reply parser, the login's failure codes, the
// join's checks, the settings file.
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>
	/// Path prefix of the join popup, shared by every step and input below.
	/// </summary>
	const string J = "prefPopupJoin(Clone)";
	const string SELECTOR = "prefUIScrollSelector(Clone)";
	const string CELL = "prefUIScrollSelectorCell(Clone)";

	/// <summary>
	/// Tests compare popup text with the mapped message rather than literal strings.
	/// </summary>
	static string Msg(string code)
	{
		return ErrorMsg.instance.GetMsg(code);
	}

	static bool GoNext
	{
		// The intro's next button exists only after a login succeeds, so its presence serves as
		// the success signal throughout.
		get { return Engine.Find("IntroMgr/m_btnGoNext") != null; }
	}

	static AudioSource[] Sources(string manager)
	{
		// Collects the AudioSource of every sound_ object whose path begins with the given
		// manager.
		return Engine.Objects.Where(o => o.name.StartsWith("sound_") && Engine.PathOf(o).StartsWith(manager)).Select(o => o.GetComponent<AudioSource>()).ToArray();
	}

	static string Type(int field, string text)
	{
		// Builds "type <join popup> <field> <text>". The field is the input's index on the current
		// step.
		return "type " + J + " " + field + " " + text;
	}

	// The join, past the terms: both boxes ticked.
	void OpenJoin()
	{
		// Both boxes are needed; TermsComeBeforeTheJoin shows that one alone keeps the terms open.
		Do("send IntroMgr OnShowJoin", "wait 1", "tap m_check_0", "tap m_check_1", "send PopupTerms OnCheck", "wait 1");
	}

	// From the logo, a login that resumes the join at the given step.
	void ResumeJoin(string id, int step)
	{
		Launch();
		// The account's stored join step decides which step the login reopens.
		Login(id, "123456");
		Assert.True(Until(() => Engine.Find(J + "/m_uiStep_" + step) != null), Tail);
	}

	// Opens a selector of the join, picks its cell-th cell (in list order) and confirms.
	void Pick(string input, int cell)
	{
		// "#cell" selects the cell-th matching object. The half-second waits let the selector open
		// and close.
		Do("send " + J + " " + input, "wait 0.5", "tap " + CELL + "#" + cell, "send " + SELECTOR + " OnOK", "wait 0.5");
	}

	// The join's second step; year 0 picks no birthday, -1 this year's January 1st. Months are
	// listed from December, so cell 11 is January.
	void FillProfile(string name, bool gender, int year, bool region)
	{
		if (name.Length > 0)
			Do(Type(0, name));
		if (gender)
			Do("send " + J + " OnGenderF");
		if (year != 0)
		{
			// The year cell is year−1940, so 1990 gives cell 50. −1 uses the current year, which
			// makes the member under 18.
			Pick("OnInputBirthdayY", (year < 0 ? DateTime.Now.Year : year) - 1940);
			Pick("OnInputBirthdayM", 11);
			Pick("OnInputBirthdayD", 0);
		}
		if (region)
		{
			// Region cell 1, then sub-region cell 0. The sub-region selector opens only after a
			// region is chosen.
			Pick("OnInputAddr1", 1);
			Pick("OnInputAddr2", 0);
		}
	}

	// ---- jobs ----

	[Fact]
	public void LaunchFetchesTheFlagsAndOpensIntro()
	{
		// Starts from the Logo scene, whose logo is present at once.
		Engine.LoadFirst("Logo");
		Assert.NotNull(Engine.Find("LogoMgr/m_logoSynergy"));
		Assert.True(Until(() => InScene("Intro")), Tail);
		// When the promo flags are fetched, each is saved as "1".
		Assert.All(new[] { "firstpopup", "secondpopup", "candypopup" }, key => Assert.Equal("1", PlayerPrefs.GetString(key)));
		// The store address is built from the server's host on port 20080.
		Assert.Matches("^http://[0-9.]+:20080/store$", Config.instance.STORE_URL);
	}

	[Fact]
	public void AutoLoginAtTheNextStart()
	{
		Launch();
		Login("test02@example.com", "123456");
		Assert.True(Until(() => GoNext), PopupText + Tail);
		// Restart reboots the game. The saved login then drives the auto-login on the next Launch.
		Restart();
		Launch();
		Assert.True(Until(() => GoNext), "no auto-login" + Tail);
		Assert.Equal("小红", GlobalMgr.instance.m_myInfo.m_name);
	}

	[Fact]
	public void LoginShowsGoNextAndKeepsTheLogin()
	{
		Launch();
		Login("test02@example.com", "123456");
		Assert.True(Until(() => GoNext), PopupText + Tail);
		Setting s = Setting.instance;
		// A successful typed login saves the id, the password and auto-login 1.
		Assert.Equal(("test02@example.com", "123456", 1), (s.m_ID, s.m_Pwd, s.m_autoLogin));
		Assert.Equal(1002, GlobalMgr.instance.m_myInfo.m_no);
	}

	[Fact]
	public void LoginReachesTheLobby()
	{
		EnterLobby();
		Assert.True(InScene("Lobby"));
		// Entering the lobby also loads the item shop, including the candy item.
		Assert.NotEmpty(GlobalMgr.instance.m_itemShopInfo.m_list);
		Assert.NotNull(GlobalMgr.instance.m_itemShopInfo.CANDY_ITEM_INFO);
	}

	[Fact]
	public void JoinInThreeStepsThenGoNext()
	{
		Launch();
		OpenJoin();
		Do(Type(0, "new01@example.com"), Type(1, "abcdef"), Type(2, "abcdef"), "send " + J + " OnJoin1");
		// Step one ends with message 2000014, and the credentials are already saved by then.
		Assert.True(Until(() => PopupText == Msg("2000014")), PopupText + Tail);
		Assert.Equal(("new01@example.com", "abcdef", 1), (Setting.instance.m_ID, Setting.instance.m_Pwd, Setting.instance.m_autoLogin));
		Do("tap Popup/m_btnOK", "wait 1");
		// Name, female gender, 1990, and a region.
		FillProfile("新人", true, 1990, true);
		Do("send " + J + " OnJoin2");
		Assert.True(Until(() => Engine.Find(J + "/m_uiStep_2") != null), PopupText + Tail);
		Do(Type(0, "13900000009"), "wait 0.5", "send " + J + " OnRequestSms");
		Assert.True(Until(() => PopupText == Msg("1000000")), PopupText + Tail);
		UIButton resend = Find<UIButton>(J + "/m_btnReSendMessage");
		// Requesting a code disables resend. It is still disabled after 59 seconds and enabled by
		// 60.5.
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, resend.controlState);
		Engine.RunSeconds(59f);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, resend.controlState);
		Engine.RunSeconds(1.5f);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, resend.controlState);
		// LastSmsCode is the code the server sent to the phone.
		Do("tap Popup/m_btnOK", "wait 1", Type(1, Server.LastSmsCode), "send " + J + " OnJoin3");
		Assert.True(Until(() => GoNext), PopupText + Tail);
		Member m = Server.m_state.FindId("new01@example.com");
		// Birth is stored as yyyyMMdd: year 1990, the January cell and the first day cell. Address
		// is 1/0 from the region cells, and step 2 marks a finished join.
		Assert.Equal(("新人", "F", "19900101", 1, 0, "13900000009", true, 2),
			(m.m_name, m.m_gender, m.m_birth, m.m_addr1, m.m_addr2, m.m_hp, m.m_hpCertified, m.m_step));
	}

	// The join opens behind the terms: one box ticked keeps them, back asks to quit.
	[Fact]
	public void TermsComeBeforeTheJoin()
	{
		Launch();
		Do("send IntroMgr OnShowJoin", "wait 1", "tap m_check_1", "send PopupTerms OnCheck", "wait 1");
		// With one box ticked, the join popup is not created.
		Assert.Null(Engine.Find(J));
		Do("back");
		// Back on the terms asks to quit. No keeps the terms open.
		Assert.True(Until(() => PopupText == Msg("2000013")), PopupText + Tail);
		Do("tap Popup/m_btnNo", "wait 1", "tap m_check_0", "send PopupTerms OnCheck", "wait 1");
		Assert.True(Engine.Find(J + "/m_uiStep_0") != null && Engine.Find("PopupTerms") == null, Tail);
	}

	// The promo banner on Intro opens its link.
	[Fact]
	public void IntroBannerOpensItsLink()
	{
		Launch();
		Do("tap PopupBanner/m_btnLink");
		Assert.Contains(Log, l => l.StartsWith("OpenURL: http://") && l.EndsWith(":20080/banner"));
	}

	// join02 stopped before the phone: the auto-login resumes there, and the phone ends the join.
	[Fact]
	public void AnUnfinishedJoinResumesAtThePhone()
	{
		// The login is saved without typing, so the auto-login on Launch resumes this account's
		// join.
		Setting.instance.m_ID = "join02@example.com";
		Setting.instance.m_Pwd = "123456";
		Setting.instance.Save();
		Launch();
		Assert.True(Until(() => Engine.Find(J + "/m_uiStep_2") != null), Tail);
		Do("wait 1", Type(0, "13900000012"), "send " + J + " OnRequestSms", "wait 1", "tap Popup/m_btnOK", "wait 1");
		Do(Type(1, Server.LastSmsCode), "send " + J + " OnJoin3");
		Assert.True(Until(() => GoNext), PopupText + Tail);
		// Finishing the phone step raises the stored step to 2.
		Assert.Equal(2, Server.m_state.FindId("join02@example.com").m_step);
	}

	[Fact]
	public void FindTheIdAndThePassword()
	{
		Launch();
		Do("send IntroMgr OnShowLogin", "wait 1", "send PopupLogin OnFindAccount", "wait 1", "send PopupAccount OnClickFindID", "send PopupAccount OnClickFindPWD", "wait 1");
		// Find with empty fields shows no popup at all.
		Assert.Null(PopupText);
		Do("type PopupAccount 0 小红", "type PopupAccount 1 13800000002", "send PopupAccount OnClickFindID");
		// Finding the ID shows the account's id as the popup text.
		Assert.True(Until(() => PopupText == "test02@example.com"), PopupText + Tail);
		Do("tap Popup/m_btnOK", "wait 1", "type PopupAccount 2 test01@example.com", "type PopupAccount 3 13800000001", "send PopupAccount OnClickFindPWD");
		Assert.True(Until(() => PopupText == Msg("2000100")), PopupText + Tail);
		Do("tap Popup/m_btnOK", "send PopupAccount OnBack", "wait 1");
		Assert.True(Active("PopupBanner/m_btnClose"));
		Do("back", "wait 1");
		// After the account popup closes, back goes to the banner and closes it.
		Assert.False(Active("PopupBanner/m_btnClose"), "the back key went to the closed popup" + Tail);
	}

	[Fact]
	public void GuestPlaysARoundAndIsAskedToJoin()
	{
		Launch();
		Do("send IntroMgr OnGuestLogin");
		Assert.True(Until(() => Engine.Find("PopupSelectGender") != null), Tail);
		Do("wait 0.5", "tap PopupSelectGender/m_btnM");
		Assert.True(Until(() => InScene("Game_block")), Tail);
		// Choosing M sets guest mode and target gender 1.
		Assert.Equal((true, 1), (GlobalMgr.instance.m_bGuestLogin, GlobalMgr.instance.m_guestTargetGender));
		// A round can last long, so up to 120 seconds are allowed for the result.
		Assert.True(Until(() => Find<UIButton>("m_popupResult/m_btnAddFriendDailyFree")?.methodToInvoke == "OnAddfriendDailyFree", 120f), "no result" + Tail);
		Engine.RunSeconds(3f);
		Assert.Contains(Sources("prefGameSoundMgr"), a => a.isPlaying);
		// A guest's add-friend asks to join. N just closes the request, while Y on the profile
		// request returns to Intro's terms.
		Do("tap m_popupResult/m_btnAddFriendDailyFree", "tap prefPopupPleaseJoin(Clone)/m_btnN", "wait 1");
		Assert.Null(Engine.Find("prefPopupPleaseJoin(Clone)"));
		Do("send m_popupResult OnProfile", "tap prefPopupPleaseJoin(Clone)/m_btnY");
		Assert.True(Until(() => InScene("Intro") && Engine.Find("PopupTerms/m_check_0") != null), Tail);
	}

	[Fact]
	public void PushIdGoesWithTheLogin()
	{
		Launch();
		Login("test01@example.com", "123456");
		Assert.True(Until(() => GoNext), PopupText + Tail);
		Member me = Server.m_state.Find(1001);
		// The first login sends the device id with "%" removed as the registration id.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier.Replace("%", ""), me.m_regId);
		// An AndroidLog line carrying RegistrationID saves the id in prefs. The next login sends
		// it to the server.
		Do("send AndroidManager AndroidLog 9:::RegistrationID:::reg-42");
		Assert.Equal("reg-42", PlayerPrefs.GetString("id"));
		Login("test01@example.com", "123456");
		Assert.True(Until(() => me.m_regId == "reg-42"), me.m_regId + Tail);
	}

	[Fact]
	public void MusicAndSoundsPlayUnlessTurnedOff()
	{
		EnterLobby();
		AudioSource bgm = Find<AudioSource>("prefBGMMgr(Clone)");
		Assert.Equal((true, "bgm_lobby"), (bgm.isPlaying, bgm.clip.name));
		Assert.Contains(Sources("prefCommonSoundMgr"), a => a.isPlaying && a.clip.name == "snd_button_01");
		Setting.instance.m_BGM = 0;
		Setting.instance.m_effect = 0;
		Setting.instance.Save();
		// Zeroed music and effect settings survive the restart and keep both managers silent.
		Restart();
		EnterLobby();
		Assert.False(Find<AudioSource>("prefBGMMgr(Clone)").isPlaying);
		Assert.DoesNotContain(Sources("prefCommonSoundMgr"), a => a.isPlaying);
	}

	// ---- rules and error paths ----

	// Server info with the maintenance window open, a forced or a recommended update, a reply that
	// is not XML (no check), and promo flags that cannot be had.
	[Theory]
	[InlineData("serverinfo.xml", "<inspection_tag>N", "<inspection_tag>Y", "maintenance")]
	[InlineData("serverinfo.xml", "<enforce_version>1.0.0", "<enforce_version>1.0.1", "-9999999 m_btnOK")]
	[InlineData("serverinfo.xml", "<recommend_version>1.0.0", "<recommend_version>1.1.0", "-9999998 m_btnYes")]
	[InlineData("serverinfo.xml", "<recommend_version>1.0.0", "<recommend_version>1.1.0", "-9999998 m_btnNo")]
	[InlineData("serverinfo.xml", "", "<", "1")]
	[InlineData("isshow.json", "", "{\"result\":\"0\"}", "0")]
	public void LaunchStopsOrGoesOn(string file, string from, string to, string expect)
	{
		// An empty "from" replaces the whole list with "to". Otherwise one substring of the
		// server's list is swapped.
		Server.m_state.m_lists[file] = from.Length == 0 ? to : Server.m_state.List(file).Replace(from, to);
		Engine.LoadFirst("Logo");
		// Eight seconds cover the logo, the server check and the promo fetch.
		Engine.RunSeconds(8f);
		// "maintenance", "<code> <button>" for update popups, or a single flag value.
		string[] e = expect.Split(' ');
		if (e[0] == "maintenance")
		{
			Assert.True(InScene("Logo"));
			// The maintenance window's start and end appear on two lines.
			Assert.Matches("2000-01-01 00:00 .*\n.*2000-01-01 06:00", Find<SpriteText>("m_popupServerMaintenance/m_txtTime").Text);
		}
		else if (e.Length == 2)
		{
			Assert.Equal(Msg(e[0]), PopupText);
			Do("tap Popup/" + e[1], "wait 5");
			Assert.EndsWith(":20080/store", Config.instance.STORE_URL);
			// Every button except No opens the store.
			Assert.Equal(e[1] != "m_btnNo", Log.Contains("OpenURL: " + Config.instance.STORE_URL));
			// Only OK on the forced update keeps the game out of Intro.
			Assert.Equal(e[1] != "m_btnOK", InScene("Intro"));
			if (e[1] == "m_btnYes")
			{
				// After the login the update is offered again, and Yes goes on there too.
				Login("test01@example.com", "123456");
				Do("tap Popup/m_btnYes");
				Assert.True(Until(() => Active("IntroMgr/m_btnGoNext"), 5f), "Intro stays after the store" + Tail);
			}
		}
		else
		{
			Assert.True(InScene("Intro"), Tail);
			// The non-XML server reply skips the check and sets the flags to "1". A promo reply
			// with result 0 sets them to "0".
			Assert.All(new[] { "firstpopup", "secondpopup", "candypopup" }, key => Assert.Equal(e[0], PlayerPrefs.GetString(key)));
		}
	}

	[Theory]
	[InlineData("<?xml version=\"1.0\" encoding=\"utf-8\"?><result><ret_code>0</ret_code><my_info><user_no>7</user_no><user_name>x</user_name></my_info></result>", 0, 7)]
	[InlineData("<result><ret_code>-1010111</ret_code><my_info><user_no>8</user_no></my_info></result>", -1010111, 8)]
	[InlineData("<result><my_info><user_no>9</user_no></my_info></result>", -10000, 9)]
	[InlineData("502 Bad Gateway", -10000, 0)]
	public void ParserReadsTheLoginReply(string reply, int ret, long no)
	{
		// A missing ret_code gives −10000 but user_no is still read. Text that is not XML gives
		// −10000 and leaves the number 0.
		Assert.Equal(ret, GlobalMgr.instance.GetXmlParser().OnLoginResult(reply));
		Assert.Equal(no, GlobalMgr.instance.m_myInfo.m_no);
	}

	// Typed into the login popup, or saved for the auto-login: the message, or the join's step.
	[Theory]
	[InlineData("test01@example.com", "bad", false, "-1010101")]
	[InlineData("", "123456", false, "2000010")]
	[InlineData("test01@example.com", "", false, "2000011")]
	[InlineData("join01@example.com", "123456", false, "step 1")]
	[InlineData("join02@example.com", "123456", false, "step 2")]
	[InlineData("join01@example.com", "123456", true, "step 1")]
	[InlineData("join02@example.com", "123456", true, "step 2")]
	[InlineData("test01@example.com", "bad", true, "-1010101")]
	public void LoginFailuresLeadOn(string id, string pwd, bool auto, string expect)
	{
		Setting s = Setting.instance;
		if (auto)
		{
			s.m_ID = id;
			s.m_Pwd = pwd;
			s.Save();
		}
		Launch();
		if (!auto)
			Login(id, pwd);
		Engine.RunSeconds(2f);
		// No case reaches a finished login.
		Assert.False(GoNext);
		if (expect.StartsWith("step"))
		{
			// expect[5] is the digit in "step N".
			Assert.NotNull(Engine.Find(J + "/m_uiStep_" + expect[5]));
			// The resumed join already carries the account's member number.
			Assert.Equal(Server.m_state.FindId(id).m_no, GlobalMgr.instance.m_myInfo.m_no);
			return;
		}
		Assert.Equal(Msg(expect), PopupText);
		// Only the wrong password is followed further.
		if (expect != "-1010101")
			return;
		// A failed auto-login shows the intro. A failed typed login clears the saved id, password
		// and auto-login flag.
		if (auto)
			Assert.NotNull(Engine.Find("IntroMgr/m_goIntro"));
		else
			Assert.Equal(("", "", 0), (s.m_ID, s.m_Pwd, s.m_autoLogin));
	}

	[Theory]
	[InlineData("a@b.c", "123456", "123456", "2000010")]
	[InlineData("me.x@example", "123456", "123456", "2000010")]
	[InlineData("abcdefghijklmnopqrstuvwxyz@example.com.cn", "123456", "123456", "2000010")]
	[InlineData("new02@example.com", "12345", "12345", "2000011")]
	[InlineData("new02@example.com", "123456", "123457", "2000012")]
	[InlineData("test01@example.com", "123456", "123456", "-1010102")]
	public void JoinChecksTheLogin(string id, string pwd, string confirm, string expect)
	{
		Launch();
		OpenJoin();
		// An id that is too short, lacks a proper domain or is too long gives 2000010. A
		// five-character password gives 2000011, and a mismatched confirmation gives 2000012. An
		// existing id gives −1010102.
		Do(Type(0, id), Type(1, pwd), Type(2, confirm), "send " + J + " OnJoin1");
		Engine.RunSeconds(1f);
		Assert.Equal(Msg(expect), PopupText);
		// Every failure leaves the join on its first step.
		Assert.NotNull(Engine.Find(J + "/m_uiStep_0"));
	}

	// Resumed at the second step by join01's login.
	[Theory]
	[InlineData("", true, 1990, true, "2000001")]
	[InlineData("我爱赌博", true, 1990, true, "你的输入中包含敏感词")]
	[InlineData("小新", false, 1990, true, "2000002")]
	[InlineData("小新", true, 0, true, "2000003")]
	[InlineData("小新", true, -1, true, "满18岁")]
	[InlineData("小新", true, 1990, false, "2000004")]
	public void JoinChecksTheProfile(string name, bool gender, int year, bool region, string expect)
	{
		ResumeJoin("join01@example.com", 1);
		Engine.RunSeconds(1f);
		FillProfile(name, gender, year, region);
		Do("send " + J + " OnJoin2", "wait 1");
		// char.IsLetter is true for Chinese characters, so literal texts are compared directly.
		// Codes, which start with a digit or minus, go through Msg.
		Assert.StartsWith(char.IsLetter(expect[0]) ? expect : Msg(expect), PopupText);
		Assert.NotNull(Engine.Find(J + "/m_uiStep_1"));
		// No failed check advances the stored step.
		Assert.Equal(1, Server.m_state.FindId("join01@example.com").m_step);
	}

	[Theory]
	[InlineData("OnInputBirthdayD", "2000006")]
	[InlineData("OnInputAddr2", "2000007")]
	public void JoinSelectorsNeedTheirFirstChoice(string input, string expect)
	{
		ResumeJoin("join01@example.com", 1);
		// Opening the day or sub-region before its parent is chosen gives a message and opens no
		// selector.
		Do("wait 1", "send " + J + " " + input, "wait 1");
		Assert.Equal(Msg(expect), PopupText);
		Assert.Null(Engine.Find(SELECTOR));
	}

	// Resumed at the third step by join02's login; 13800000001 is test01's phone.
	[Theory]
	[InlineData("OnRequestSms", "12345", "", "2000008")]
	[InlineData("OnRequestSms", "23800000000", "", "2000008")]
	[InlineData("OnRequestSms", "1380000000a", "", "2000008")]
	[InlineData("OnRequestSms", "13800000001", "", "该号码已与其他用户名绑定")]
	[InlineData("OnJoin3", "13900000011", "123", "2000009")]
	[InlineData("OnJoin3", "13900000011", "0000", "-1010103")]
	public void JoinChecksThePhone(string method, string phone, string code, string expect)
	{
		ResumeJoin("join02@example.com", 2);
		Engine.RunSeconds(1f);
		// Phone checks cover a short number, a wrong first digit, a letter, and a number bound to
		// another user. Code checks cover a code of the wrong length and a wrong code.
		Do(Type(0, phone), Type(1, code), "send " + J + " " + method, "wait 1");
		Assert.StartsWith(char.IsLetter(expect[0]) ? expect : Msg(expect), PopupText);
		Assert.False(GoNext);
		// No failure stores a phone on the member.
		Assert.Equal("", Server.m_state.FindId("join02@example.com").m_hp);
	}

	[Fact]
	public void SettingsAreSavedAndReadBack()
	{
		Setting s = Setting.instance;
		s.m_ID = "test02@example.com";
		s.m_Pwd = "pw-123456";
		s.m_BGM = 0;
		s.m_vibrate = 0;
		s.m_messageChat = 0;
		s.m_GCMRegKey = "key-1";
		s.m_hideInfo[Setting.HIDE_REVIEW_EVENT] = new DateTime(2030, 1, 2, 3, 4, 5);
		s.Save();
		// The settings file lives under the persistent data path. Neither the id nor the key
		// appears in it as plain text.
		string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "sidi.lib"));
		Assert.DoesNotContain("test02", file);
		Assert.DoesNotContain("key-1", file);
		Restart();
		Setting r = Setting.instance;
		Assert.NotSame(s, r);
		// The effect and auto-login values were left alone and read back as 1.
		Assert.Equal(("test02@example.com", "pw-123456", 0, 0, 0, 1, 1, "key-1"), (r.m_ID, r.m_Pwd, r.m_BGM, r.m_vibrate, r.m_messageChat, r.m_effect, r.m_autoLogin, r.m_GCMRegKey));
		Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), r.m_hideInfo[Setting.HIDE_REVIEW_EVENT]);
	}
}
