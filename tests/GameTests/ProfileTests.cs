/*
 * Drives the running game through the GameTest helpers against the in-process GameServer. Each
 * test opens either the own profile from the lobby footer or a friend's profile popup. It then
 * taps, types or sends messages, and checks both what is drawn and the Member record the server
 * stored. Photo cells and selector cells are picked by position, so the indexing relies on the
 * order Engine.Objects yields them. Several tests seed or remove server members first, to steer
 * what the profile receives.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Issue 12: profiles, photos and ratings (D1-D3, D5-D10) and the picture caches (N15), then the
// photo addresses, the rating bounds and the profile's failure paths. The demo member 1001
// (test01, photos p1001_1 main and p1001_2) views; 莉莉 (1003) is his friend.
public class ProfileTests : GameTest
{
	/// <summary>
	/// True when any active object carries a T. Used where only a popup's presence matters, not its
	/// path.
	/// </summary>
	private static bool Has<T>() where T : Component
	{
		return Engine.Objects.Any(o => o.activeInHierarchy && o.GetComponent<T>() != null);
	}

	// The value column of the profile's basic rows, in order (name, gender, age, blood, region...).
	private static string[] BasicRows
	{
		// Re-read on every access, so a copy taken before a refresh keeps the old values. Until
		// polls it afresh each time. Inactive rows are skipped, which would shift the indices used
		// below.
		get { return Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<CellProfileBasic>() != null).Select(o => o.GetComponent<CellProfileBasic>().m_txtValue.Text).ToArray(); }
	}

	private static UIPhotoCell[] PhotoCells
	{
		// Includes the trailing register cell, which holds no photo. A member with two photos
		// therefore yields three cells.
		get { return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<UIPhotoCell>()).Where(c => c != null).ToArray(); }
	}

	// The own profile from the footer, built from the server's reply.
	private void OpenMyProfile()
	{
		EnterLobby();
		Do("tap btn_1");
		// Matching the intro against the server's stored m_intro shows the reply arrived and was
		// drawn, not just that the scene loaded.
		Assert.True(Until(() => InScene("Profile") && Text("Cell_ETC/m_txtContent") == Member(1001).m_intro), "no profile" + Tail);
	}

	// 莉莉's profile as a popup over the friend list.
	private void OpenFriendsProfile()
	{
		EnterLobby();
		// Friend footer, first tab, then the profile button of the first listed friend.
		Do("tap btn_2", "wait 1", "tap m_tab_0", "wait 1", "tap m_btnProfile");
		// The popup's name row filling in is the sign that the friend's data has loaded.
		Assert.True(Until(() => Text("prefPopupProfile(Clone)/m_listProfile/Cell_Basic_Name/m_txtValue") == "莉莉"), "no popup" + Tail);
	}

	private void OpenGiveGrade()
	{
		// The grade button exists only on another member's popup, so callers run
		// OpenFriendsProfile first.
		Do("tap prefUIProfileTitleRow(Clone)/m_btnGradeGive", "wait 1");
		Assert.True(Active("prefPopupProfileGiveGrade(Clone)"), "no rating popup" + Tail);
	}

	// Picks the last entry of the open selector.
	private void PickLast()
	{
		// The wait lets the selector open before the tap. OnOK confirms the tapped cell and closes
		// the selector.
		Do("wait 1", "tap prefUIScrollSelectorCell(Clone)", "send prefUIScrollSelector(Clone) OnOK");
	}

	[Fact]
	public void MyProfileShowsTheServersProfileFromFooterAndMore()
	{
		OpenMyProfile();
		// The first two basic rows come straight from the server's member record.
		Assert.Equal(new[] { "小明", "男" }, BasicRows.Take(2));
		Assert.Equal("0 人已评分", Text("m_txtCount"));
		UIPhotoCell[] cells = PhotoCells;
		Assert.Equal(3, cells.Length);
		// The second photo loads later than the layout, so its texture is polled before the flags
		// below are read.
		Assert.True(Until(() => cells[1].m_spritePhoto.texture != null));
		// Only the main photo's cell shows the represent mark. The third cell is the register
		// cell, with its button shown.
		Assert.True(!cells[0].m_represent.IsHidden() && cells[1].m_represent.IsHidden());
		Assert.False(cells[2].m_btnRegist.IsHidden());
		// Opening the profile also copies the main photo id into the global member info.
		Assert.Equal("p1001_1", GlobalMgr.instance.m_myInfo.m_photo);
		Do("send UIProfile OnBack");
		Assert.True(Until(() => InScene("Lobby")));

		// The More screen reaches the same profile through its tab. Back then returns to More, not
		// to the lobby.
		Do("wait 1", "tap btn_5", "wait 1", "tap m_tabProfile");
		Assert.True(Until(() => InScene("Profile") && BasicRows.FirstOrDefault() == "小明"), Tail);
		Do("send UIProfile OnBack");
		Assert.True(Until(() => InScene("More")));
	}

	[Fact]
	public void AnotherMembersProfileIsAPopupWithoutEditing()
	{
		OpenFriendsProfile();
		Assert.Equal("喜欢旅行和看电影", Text("Cell_ETC/m_txtContent"));
		Assert.Equal(3, PhotoCells.Length);
		// On another member's popup, the edit and trust buttons and the rating count are hidden.
		Assert.True(Find<UIButton>("Title_Basic/m_btnEdit").IsHidden() && Find<UIButton>("m_btnCertDesc").IsHidden());
		Assert.True(Find<SpriteText>("m_txtCount").IsHidden());
		Do("send prefPopupProfile(Clone) OnBack");
		Assert.True(Until(() => !Active("prefPopupProfile(Clone)")));
		// Closing the popup leaves the friend scene beneath it.
		Assert.True(InScene("Friend"));
	}

	[Fact]
	public void EditingTheBasicProfileShowsTheNewValues()
	{
		OpenMyProfile();
		Do("tap Title_Basic/m_btnEdit", "tap m_btnInput_1");
		PickLast();
		// The region input takes two selector confirmations, one per address level, so PickLast
		// runs twice. The server stores both levels (m_addr1 checked below).
		Do("tap m_btnInput_0");
		PickLast();
		PickLast();
		// The region depends on which cells the picks hit, so it is captured here rather than
		// fixed.
		string region = Text("PopupEditProfileBasic/m_txtValue_0");
		Assert.Equal("AB型", Text("PopupEditProfileBasic/m_txtValue_1"));
		Do("tap PopupEditProfileBasic/m_btnOK");
		Assert.True(Until(() => BasicRows.Length > 4 && BasicRows[3] == "AB型"), Tail);
		Assert.Equal(region, BasicRows[4]);
		// The server keeps blood as a code string. The blood pick shown as AB型 is saved as "4".
		Assert.Equal("4", Member(1001).m_basic["user_blood"]);
		Assert.NotEqual(0, Member(1001).m_addr1);
	}

	[Fact]
	public void EditingTheIntroductionRefusesSensitiveWords()
	{
		OpenMyProfile();
		Do("tap Title_ETC/m_btnEdit", "wait 1", "type PopupEditProfileEtc 0 周末一起去赌博", "tap PopupEditProfileEtc/m_btnOK");
		Assert.Equal("你的输入中包含敏感词,请重新输入", PopupText);
		// The refusal happens before any save, so the server's intro is unchanged.
		Assert.Equal("你好,我是小明", Member(1001).m_intro);
		// After the warning is dismissed, the edit popup is still open for a second try.
		Do("tap Popup/m_btnOK", "wait 1", "type PopupEditProfileEtc 0 周末一起去看海吧", "tap PopupEditProfileEtc/m_btnOK");
		Assert.True(Until(() => Text("Cell_ETC/m_txtContent") == "周末一起去看海吧"), Tail);
		Assert.Equal("周末一起去看海吧", Member(1001).m_intro);
	}

	[Fact]
	public void APhotoOpensLarge()
	{
		OpenMyProfile();
		// "#0" picks the first matching cell, which holds the main photo.
		Do("tap prefUIPhotoCell(Clone)#0");
		Assert.True(Until(() => Find<SimpleSprite>("prefPopupPhoto(Clone)/m_photo")?.texture != null), Tail);
		// For the main photo, delete is offered but making it main is not.
		Assert.True(Active("prefPopupPhoto(Clone)/m_btnDel"));
		Assert.False(Active("prefPopupPhoto(Clone)/m_btnRepresent"));
		Do("send prefPopupPhoto(Clone) Close");
		Assert.True(Until(() => !Active("prefPopupPhoto(Clone)")));
	}

	[Fact]
	public void APhotoBecomesTheMainOneOrIsDeleted()
	{
		OpenMyProfile();
		Do("tap prefUIPhotoCell(Clone)#1", "wait 1", "tap prefPopupPhoto(Clone)/m_btnRepresent", "tap Popup/m_btnYes");
		// m_mainPhoto is an index into m_photos. 1 means the second photo, whose cell now carries
		// the mark.
		Assert.True(Until(() => Member(1001).m_mainPhoto == 1 && PhotoCells.Length == 3 && !PhotoCells[1].m_represent.IsHidden()), Tail);
		Assert.Equal("p1001_2", GlobalMgr.instance.m_myInfo.m_photo);
		// Deleting the former main photo leaves one photo plus the register cell. The remaining
		// photo keeps the mark.
		Do("wait 1", "tap prefUIPhotoCell(Clone)#0", "wait 1", "tap prefPopupPhoto(Clone)/m_btnDel", "tap Popup/m_btnYes");
		Assert.True(Until(() => PhotoCells.Length == 2), Tail);
		Assert.Equal(new[] { "p1001_2" }, Member(1001).m_photos);
		Assert.False(PhotoCells[0].m_represent.IsHidden());
	}

	[Fact]
	public void AnUploadedPhotoJoinsTheProfile()
	{
		// A unique temp name keeps runs from sharing a file. The finally block deletes it whatever
		// the outcome.
		string file = Path.Combine(Path.GetTempPath(), "j12-" + Guid.NewGuid().ToString("N") + ".png");
		// A PNG header of 40x30: the size the photo cell then shows.
		File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 40, 0, 0, 0, 30, 8, 2, 0, 0, 0 });
		try
		{
			OpenMyProfile();
			// Choosing the album sets the upload mode that the UploadPicture scene reads.
			Do("send prefUIPhotoCell(Clone) OnUploadPhoto", "send PopupPhotoSelector OnAlbum");
			Assert.True(Until(() => InScene("UploadPicture")), Tail);
			Assert.Equal(GlobalMgr.UPLOAD_PIC_MODE.UPM_ALBUM, GlobalMgr.instance.m_photoUploadMode);
			Do("wait 1");
			// Checks that the loading flag has been cleared once the upload scene has settled.
			Assert.False(PopupLoading.isRotation, "the spinner flag stays on");
			// OnPickPhoto receives the chosen file's path, as a picker result would deliver it.
			Do("send UploadPictureMgr OnPickPhoto " + file);
			// The new photo takes index 2, after the two existing ones and before the register
			// cell, which makes four cells.
			Assert.True(Until(() => InScene("Profile") && PhotoCells.Length == 4 && PhotoCells[2].m_spritePhoto.texture != null), Tail);
			// The width comes from the header written above.
			Assert.Equal(40, PhotoCells[2].m_spritePhoto.texture.width);
			Assert.Equal(3, Member(1001).m_photos.Count);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void TheGradeListInvitesTheTappedRater()
	{
		// Two raters are seeded on the server member, along with one of item 4, before the profile
		// is opened. The grade list therefore has two entries.
		Member(1001).m_ratings[1004] = 6;
		Member(1001).m_ratings[1005] = 9;
		Member(1001).m_items[4] = 1;
		OpenMyProfile();
		Do("tap prefUIProfileTitleRow(Clone)/m_btnGradeView");
		Func<string[]> names = () => Engine.Objects.Select(o => o.GetComponent<UIFriendListCell>()).Where(c => c != null).Select(c => c.m_txtName.Text).ToArray();
		Assert.True(Until(() => names().Length == 2), Tail);
		Assert.Equal(new[] { "安娜", "杰克" }, names());
		// Tapping the second cell invites that rater. The server then holds exactly one invite,
		// keyed 1005.
		Do("tap prefUIFriendListCell(Clone)#1");
		Assert.True(Until(() => Has<PopupInviteFriendfinished>()), PopupText + Tail);
		Assert.Equal(new long[] { 1005 }, Member(1001).m_invites.Keys);
	}

	[Fact]
	public void TheTrustExplanationOpensAndCloses()
	{
		OpenMyProfile();
		Do("send UIProfile OnCertDesc");
		Assert.True(Active("PopupConfirmDesc"));
		Do("tap PopupConfirmDesc/m_btnClose");
		Assert.True(Until(() => !Active("PopupConfirmDesc")));
	}

	// The lobby's banner is stored under the data path, read from there while its CRC matches the
	// server's, and fetched again when it does not; it opens its link, and shows only with its flag.
	[Fact]
	public void TheBannerIsReadFromTheCacheUntilItsCrcChanges()
	{
		EnterLobby();
		// The banner is cached under the default local path after the first lobby visit.
		string file = Tools.GetDefaultLocalPath() + "/banner/ad1.png";
		Assert.True(File.Exists(file), Tail);
		DateTime old = new DateTime(2000, 1, 1);
		// A fixed past write time lets a later rewrite be detected by comparison.
		File.SetLastWriteTime(file, old);
		// First pass: the intact file's CRC matches, so it is read and left untouched. Second
		// pass: the garbage bytes break the CRC, so the banner is fetched again and the write time
		// moves.
		foreach (bool corrupt in new[] { false, true })
		{
			if (corrupt)
				File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
			Do("tap btn_1");
			Assert.True(Until(() => InScene("Profile")));
			// Leaving for Profile and returning re-enters the lobby, which reloads the banner.
			Do("wait 1", "tap btn_0");
			Assert.True(Until(() => InScene("Lobby") && Find<SimpleSprite>("ADBannerMgr/m_cell_0/m_img")?.texture != null), Tail);
			Assert.Equal(!corrupt, File.GetLastWriteTime(file) == old);
		}
		// After the refetch, the file's CRC equals the value the server announces.
		Assert.Equal(Server.m_state.m_photoCrc, CRCTool.instance.GetCrcValue(file));
		Do("tap ADBannerMgr/m_cell_0/m_btn");
		Assert.Contains(Log, l => l.StartsWith("OpenURL: http://") && l.EndsWith("/ad"));
		// With the flag cleared, the banner cell stays inactive on the next lobby visit.
		PlayerPrefs.SetString("secondpopup", "0");
		Do("tap btn_1", "wait 2", "tap btn_0", "wait 2");
		Assert.True(InScene("Lobby") && !Active("ADBannerMgr/m_cell_0"), "banner without the flag" + Tail);
	}

	// A drag below 0.1 is pushed back to grade 1; the slider's end is grade 10 (three digits).
	[Fact]
	public void TheRatingRunsFromOneToTen()
	{
		OpenFriendsProfile();
		// Each case pairs a slider position with the grade it must give. 0.75 gives 8, which the
		// grade list shows at the end.
		foreach ((float slide, int grade) in new[] { (0.04f, 1), (1f, 10), (0.75f, 8) })
		{
			OpenGiveGrade();
			// Moving to 0.5 first makes every case a real change. The invariant culture writes
			// "0.75" with a dot in any locale.
			Do("send m_inputSlider Slide 0.5", "send m_inputSlider Slide " + slide.ToString(System.Globalization.CultureInfo.InvariantCulture));
			PackedSprite[] num = Enumerable.Range(0, 3).Select(i => Find<PackedSprite>("prefPopupProfileGiveGrade(Clone)/m_num_" + i)).ToArray();
			// The star is cut to grade/10, for example 0.8 for grade 8.
			Assert.Equal(grade * 0.1f, Find<PackedSprite>("m_gradeStar").truncateRight, 3);
			// The digits show grade×10. For 8 that is 80: m_num_2 0, m_num_1 8, m_num_0 0. For 10
			// it is 100, which needs m_num_2 at 1.
			Assert.Equal(grade * 10, num[2].currentFrame * 100 + num[1].currentFrame * 10 + num[0].currentFrame);
			// The hundreds digit is hidden for every grade below 10.
			Assert.Equal(grade < 10, num[2].IsHidden());
			Do("send prefPopupProfileGiveGrade(Clone) OnGiveGrade");
			Assert.True(Until(() => PopupText == "评分成功!" && !Active("prefPopupProfileGiveGrade(Clone)")), Tail);
			// The rating is stored on the rated member, keyed by the rater's number. A later
			// rating replaces the earlier one.
			Assert.Equal(grade, Member(1003).m_ratings[1001]);
			Do("tap Popup/m_btnOK", "wait 1");
		}
		// The profile's grade list ends on the last rating given, 8, in its tens digit.
		Assert.True(Until(() => Find<PackedSprite>("prefUIProfileListGrade(Clone)/m_num_1").currentFrame == 8), Tail);
	}

	// With the member gone from the server: the profile is still drawn from what it held, and each
	// edit and the rating show the server's message and stay open; an unreadable picture shows a
	// message and returns to Profile, a cancelled pick returns at once.
	[Fact]
	public void TheProfilesFailuresShowTheServersMessage()
	{
		const string NO_MEMBER = "找不到符合的会员信息";
		OpenMyProfile();
		Member me = Member(1001);
		// The reference is kept so the member can be put back before the photo part.
		Server.m_state.m_members.Remove(1001);
		Do("send UIProfile RefreshAll", "wait 1");
		// The refresh fails, but the rows keep the values drawn before.
		Assert.Equal("小明", BasicRows[0]);
		Do("tap Title_Basic/m_btnEdit", "tap PopupEditProfileBasic/m_btnOK", "wait 1");
		Assert.Equal(NO_MEMBER, PopupText);
		Do("tap Popup/m_btnOK", "send PopupEditProfileBasic OnCancel", "wait 1", "tap Title_ETC/m_btnEdit", "wait 1", "type PopupEditProfileEtc 0 你好", "tap PopupEditProfileEtc/m_btnOK", "wait 1");
		Assert.Equal(NO_MEMBER, PopupText);
		// After the server's failure the edit popup stays open, so the input is not lost.
		Assert.True(Active("PopupEditProfileEtc"));
		Do("tap Popup/m_btnOK", "send PopupEditProfileEtc OnCancel", "wait 1");
		// Restored, so the photo and rating parts run against a known member.
		Server.m_state.m_members[1001] = me;

		Do("send prefUIPhotoCell(Clone) OnUploadPhoto", "send PopupPhotoSelector OnCamera");
		Assert.True(Until(() => InScene("UploadPicture")));
		// NULL acts as a cancelled pick: it returns to Profile with no message.
		Do("wait 1", "send UploadPictureMgr OnPickPhoto NULL");
		Assert.True(Until(() => InScene("Profile")));
		Do("wait 1", "send prefUIPhotoCell(Clone) OnUploadPhoto", "send PopupPhotoSelector OnCamera", "wait 1", "send UploadPictureMgr OnPickPhoto /no/such/picture.jpg", "wait 1");
		// A path that cannot be read raises an error popup, and dismissing it returns to Profile.
		Assert.StartsWith("出现错误", PopupText);
		Do("tap Popup/m_btnOK");
		Assert.True(Until(() => InScene("Profile")));
		// Neither failed pick added a photo.
		Assert.Equal(2, me.m_photos.Count);

		Do("wait 1", "tap btn_2", "wait 1", "tap m_tab_0", "wait 1", "tap m_btnProfile", "wait 1");
		OpenGiveGrade();
		// The rated member is removed only after the popup opened. The popup therefore shows
		// normally and the rating itself fails.
		Server.m_state.m_members.Remove(1003);
		Do("send prefPopupProfileGiveGrade(Clone) OnGiveGrade", "wait 1");
		Assert.Equal(NO_MEMBER, PopupText);
		Assert.True(Active("prefPopupProfileGiveGrade(Clone)"));
	}
}
