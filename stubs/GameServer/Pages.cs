// Stand-in for the game server: one handler per page that ClientMgr calls, mapped by the path of
// the client's own ServerInfo getters. Replies carry the element names that XmlParser reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml;

namespace GameServer
{
	public static class Pages
	{
		// failure codes (the client's Data/ErrorMsg has their texts)
		const int LOGIN_FAILED = -1010101, ID_TAKEN = -1010102, BAD_SMS = -1010103, NO_MEMBER = -1010104, BAD_PASSWORD = -1010105;
		const int NEED_PROFILE = -1010111, NEED_TERMS = -1010112, PHONE_BOUND = -1000018, KICKED = -9010110;
		const int NO_LIFE = -2010901, NO_COIN = -2011501, NO_GEM = -2012101, NO_VIP = -9100010, NO_MATCH = -1030102;
		const int NEED_ACCEPT = -2015101, INVITED = -1021103, NO_MEMO = -2019101, NO_CANDY = -2019501;
		const int EXCHANGE_WAIT = -2233020, EXCHANGE_NO_INFO = -2233030, EXCHANGE_BAD = -2233040;

		public static Dictionary<string, Func<State, Request, string>> Map()
		{
			var map = new Dictionary<string, Func<State, Request, string>>();
			Action<string, Func<State, Request, string>> add = (url, page) => map[new Uri(url).AbsolutePath] = page;
			// a page of the member that user_no names
			Action<string, Func<State, Request, Member, string>> mine = (url, page) => add(url, (s, r) =>
			{
				Member m = s.Find(r.Long("user_no"));
				return m == null ? Reply(NO_MEMBER) : page(s, r, m);
			});
			// a page that changes that member and answers with its character
			Action<string, Action<State, Request, Member>> change = (url, act) => mine(url, (s, r, m) =>
			{
				act(s, r, m);
				return Ok(Character(s, m));
			});

			add(ServerInfo.GetServerInfoPage(), (s, r) => Ok(s.List("serverinfo.xml")));
			add(ServerInfo.GetItemMasterInfoPage(), (s, r) => Ok(s.List("items.xml")));
			add(ServerInfo.GetGetNoticeInfoPage(), (s, r) => Ok(s.List("notices.xml")));
			add(ServerInfo.GetGetFaQInfoPage(), (s, r) => Ok(s.List("faq.xml")));
			add(ServerInfo.GetADBannerInfoPage(), (s, r) => Ok(s.List("ad_banners.xml")));
			add(ServerInfo.GetEventListPage(), (s, r) => Ok(s.List("events.xml")));
			add(ServerInfo.GetCandyGoodsInfoPage(), (s, r) => Ok(s.List("gifticons.xml")));

			add(ServerInfo.GetJoin1Page(), Join1);
			mine(ServerInfo.GetJoin2Page(), Join2);
			mine(ServerInfo.GetRequestSMSPage(), RequestSms);
			mine(ServerInfo.GetJoin3Page(), CertifySms);
			add(ServerInfo.GetLoginPage(), Login);
			add(ServerInfo.GetGetSearchMemberIDPage(), SearchId);
			add(ServerInfo.GetGetSearchMemberPasswordPage(), SearchPassword);
			mine(ServerInfo.GetChangePwdPage(), ChangePassword);
			add(ServerInfo.GetHeartBeatPage(), HeartBeat);
			change(ServerInfo.GetCharInfoPage(), (s, r, m) => { });
			change(ServerInfo.GetLogoutPage(), (s, r, m) => m.m_auth = "");
			change(ServerInfo.GetWithdrawPage(), (s, r, m) => s.m_members.Remove(m.m_no));
			change(ServerInfo.GetSetTutorialInfoPage(), (s, r, m) => m.m_tutorial = r.Str("tutorial_tag"));
			mine(ServerInfo.GetSetReviewInfoPage(), Review);
			change(ServerInfo.GetUpdateMsgSettingPage(), (s, r, m) => { m.m_push = r.Str("push_tag"); m.m_chatPush = r.Str("chat_push_tag"); });
			change(ServerInfo.GetSmsInvitationPage(), SmsInvite);
			change(ServerInfo.GetRegistQnAPage(), (s, r, m) => s.m_qna.Add(new[] { m.m_no.ToString(), r.Str("question_kind"), r.Str("question_title"), r.Str("question_content") }));
			change(ServerInfo.GetChattingReportPage(), (s, r, m) => Console.WriteLine("report: " + m.m_no + " reports " + r.Str("report_user_no")));

			add(ServerInfo.GetPhotoUploadURL(), UploadPhoto);
			add(ServerInfo.GetGetProfilePage(), (s, r) => ProfileReply(s.Find(r.Long("profile_user_no"))));
			mine(ServerInfo.GetUpdateProfileETCPage(), (s, r, m) => ProfileReply(m, () => m.m_intro = r.Str("user_introduce")));
			mine(ServerInfo.GetUpdateProfilePage(), UpdateBasicProfile);
			mine(ServerInfo.GetUpdateKeywordProfilePage(), (s, r, m) => ProfileReply(m, () => m.m_keywords[r.Int("question_no")] =
				new[] { r.Str("question_answer_1"), r.Str("question_answer_2"), r.Str("question_answer_3"), r.Str("question_answer_4") }));
			mine(ServerInfo.GetGiveGradePage(), GiveGrade);
			mine(ServerInfo.GetGradeListPage(), (s, r, m) => Ok(Rows("user_info", m.m_ratings.Keys.Select(s.Find).Where(o => o != null).Select(o => User(o)))));
			change(ServerInfo.GetSendtoUploadPhotoInfoPage(), AddPhoto);
			change(ServerInfo.GetMemberProfilePhotoUpdatePage(), UpdatePhoto);

			mine(ServerInfo.GetFriendListPage(), FriendList);
			mine(ServerInfo.GetInvitePage(), Invite);
			mine(ServerInfo.GetUpdateInvitePage(), AnswerInvite);
			change(ServerInfo.GetFriendUpdateBlockPage(), Block);
			change(ServerInfo.GetSuperInvitePage(), SuperInvite);
			mine(ServerInfo.GetSendMemoPage(), SendMemo);
			mine(ServerInfo.GetGiftListPage(), GiftList);
			change(ServerInfo.GetReceiveGiftPage(), ReceiveGift);

			add(ServerInfo.GetStartGamePage(), StartGame);
			mine(ServerInfo.GetUseItemPage(), UseItem);
			mine(ServerInfo.GetEndGamePage(), EndGame);

			mine(ServerInfo.GetBuyGemPreOrderPage(), PreOrder);
			mine(ServerInfo.GetBuyGemOrderPage(), (s, r, m) => Order(s, r, m, false));
			mine(ServerInfo.GetBuyGemOrderFinishPage(), (s, r, m) => Order(s, r, m, true));
			mine(ServerInfo.GetRecoverGemPage(), (s, r, m) => Order(s, r, m, true));
			mine(ServerInfo.GetBuyCoinPage(), (s, r, m) => Buy(s, m, Rules.PAY_GEM, r.Int("gem"), () => m.m_coin += r.Int("coin")));
			mine(ServerInfo.GetBuyLifePage(), (s, r, m) => Buy(s, m, Rules.PAY_GEM, r.Int("gem"), () => m.m_life += r.Int("life")));
			mine(ServerInfo.GetBuyItemPage(), BuyItem);

			mine(ServerInfo.GetRequestChatPage(), (s, r, m) => OneRoom(s, r, m, room => 0));
			mine(ServerInfo.GetSendChatPage(), SendChat);
			change(ServerInfo.GetChatRoomOutPage(), (s, r, m) => s.m_rooms.Remove(s.FindRoom(m.m_no, r.Long("chatting_user_no"))));
			mine(ServerInfo.GetChatRoomListPage(), (s, r, m) => Ok(Rows("chatting_room_info",
				s.m_rooms.Where(room => room.m_users.Contains(m.m_no)).Select(room => Room(s, room, m, int.MaxValue)))));
			mine(ServerInfo.GetChattingListInfoPage(), ChatLines);

			mine(ServerInfo.GetEventDetailPage(), EventDetail);
			mine(ServerInfo.GetSubscriptEventPage(), Subscript);

			mine(ServerInfo.GetGiveCandyPage(), GiveCandy);
			mine(ServerInfo.GetBuyCandyGoodsPage(), (s, r, m) => Buy(s, m, Rules.PAY_CANDY, r.Int("item_gifty_count"), () => { }));
			mine(ServerInfo.GetCandyExchangeInfoPage(), Exchanges);
			mine(ServerInfo.GetCandyExchangeInsertPage(), Exchange);
			mine(ServerInfo.GetCandyExchangeCancelPage(), CancelExchange);
			return map;
		}

		// ---- reply format ----

		static string X(string name, object value)
		{
			return "<" + name + ">" + SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture)) + "</" + name + ">";
		}

		static string Reply(int code, string payload = "")
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><result>" + X("ret_code", code) + payload + "</result>";
		}

		static string Ok(string payload = "")
		{
			return Reply(0, payload);
		}

		// A list: a lowercase container of UPPERCASE rows.
		static string Rows(string list, IEnumerable<string> rows)
		{
			string row = list.ToUpperInvariant();
			return "<" + list + ">" + string.Concat(rows.Select(r => "<" + row + ">" + r + "</" + row + ">")) + "</" + list + ">";
		}

		static string Time(DateTime time)
		{
			return time.ToString(State.TIME, CultureInfo.InvariantCulture);
		}

		static string Character(State s, Member m)
		{
			s.Recharge(m);
			string items = string.Concat(Enumerable.Range(0, 5).Select(i => X("item_0" + i + "_count", m.m_items[i])));
			return "<character_info>" + X("character_no", m.m_no) + X("gem", m.m_gem) + X("coin", m.m_coin) + X("life", m.m_life)
				+ X("last_charge_time", Time(m.m_lastCharge)) + items + X("item_04_free_count", m.m_freeAccept)
				+ X("daily_reward_count", 0) + X("item_08_count", m.m_items[State.CANDY_GROUP]) + X("max_score", m.m_maxScore)
				+ X("server_now_time", Time(DateTime.Now)) + X("message_box_count", m.m_box.Count)
				+ X("tutorial_tag", m.m_tutorial) + X("review_tag", m.m_review) + X("push_tag", m.m_push) + X("chat_push_tag", m.m_chatPush)
				+ X("friend_free_invite_count", m.m_freeInvite) + X("sms_friend_request_count", m.m_smsInvite)
				+ X("super_friend_request_tag", m.m_superInvite) + "</character_info>";
		}

		static string MainPhoto(Member m)
		{
			return m.m_mainPhoto < 0 ? "" : m.m_photos[m.m_mainPhoto];
		}

		static string User(Member m, DateTime? since = null)
		{
			return X("user_no", m.m_no) + X("user_id", m.m_id) + X("user_name", m.m_name) + X("user_gender", m.m_gender)
				+ X("user_birthdate", m.m_birth) + X("user_addr_1", m.m_addr1) + X("user_addr_2", m.m_addr2)
				+ X("user_photo", MainPhoto(m)) + X("user_hp", m.m_hp) + X("user_hp_certification", m.m_hpCertified ? 1 : 0)
				+ X("minor_age_tag", m.Age < 18 ? "Y" : "N") + (since == null ? "" : X("friend_datetime", Time(since.Value)));
		}

		// The profile of m, after an update when one is given.
		static string ProfileReply(Member m, Action update = null)
		{
			if (m == null)
				return Reply(NO_MEMBER);
			if (update != null)
				update();
			string basic = string.Concat(m.m_basic.Select(b => X(b.Key, b.Value)));
			string photos = Rows("photo_info", m.m_photos.Select((p, i) => X("photo_file_name", p) + X("photo_status", i == m.m_mainPhoto ? 1 : 0) + X("photo_confirm_status", 1)));
			double grade = m.m_ratings.Count == 0 ? 0 : m.m_ratings.Values.Average();
			return Ok("<profile_info>" + X("user_no", m.m_no) + X("user_id", m.m_id) + X("user_name", m.m_name) + X("user_gender", m.m_gender)
				+ X("user_age", m.Age) + X("user_addr_1", m.m_addr1) + X("user_addr_2", m.m_addr2) + basic + X("user_introduce", m.m_intro)
				+ X("rating_point", grade.ToString("0.0", CultureInfo.InvariantCulture)) + X("rating_count", m.m_ratings.Count)
				+ X("basic_confirm_status", 1) + X("introduce_confirm_status", 1) + photos + "</profile_info>");
		}

		// ---- members ----

		static string Join1(State s, Request r)
		{
			if (s.FindId(r.Str("user_id")) != null)
				return Reply(ID_TAKEN);
			Member m = new Member { m_no = s.m_members.Keys.Max() + 1, m_id = r.Str("user_id"), m_pwd = r.Str("user_password"), m_step = 1 };
			s.m_members[m.m_no] = m;
			s.Welcome(m);
			return Ok(X("user_no", m.m_no));
		}

		static string Join2(State s, Request r, Member m)
		{
			m.m_name = r.Str("user_name");
			m.m_gender = r.Str("user_gender");
			m.m_birth = r.Str("user_birthdate");
			m.m_addr1 = r.Int("user_addr_1");
			m.m_addr2 = r.Int("user_addr_2");
			m.m_step = 2;
			return Ok(X("user_no", m.m_no));
		}

		// Join step 3 (and binding a phone later): sends a code, printed as the SMS.
		static string RequestSms(State s, Request r, Member m)
		{
			string hp = r.Str("user_hp");
			if (s.m_members.Values.Any(o => o != m && o.m_hp == hp))
				return Reply(PHONE_BOUND);
			m.m_smsCode = s.m_lastSmsCode = s.m_random.Next(100000, 1000000).ToString();
			Console.WriteLine("SMS to " + hp + ": " + m.m_smsCode);
			return Ok();
		}

		static string CertifySms(State s, Request r, Member m)
		{
			if (m.m_smsCode.Length == 0 || r.Str("user_hp_certify_no") != m.m_smsCode)
				return Reply(BAD_SMS);
			m.m_hp = r.Str("user_hp");
			m.m_hpCertified = true;
			m.m_smsCode = "";
			if (m.m_step == 3)
				m.m_step = 2;	// the join's step 3 (the phone) ends a pending join
			return Ok();
		}

		// An unfinished join answers its step with the member number only.
		static string Login(State s, Request r)
		{
			Member m = s.FindId(r.Str("user_id"));
			if (m == null || m.m_pwd != r.Str("user_password"))
				return Reply(LOGIN_FAILED);
			m.m_regId = r.Str("registration_id");
			if (m.m_step != 2)
				return Reply(m.m_step == 1 ? NEED_PROFILE : NEED_TERMS, "<my_info>" + X("user_no", m.m_no) + "</my_info>");
			m.m_auth = s.m_random.Next(100000000, 1000000000).ToString();
			return Ok("<my_info>" + User(m) + X("auth_code", m.m_auth) + "</my_info>" + Character(s, m));
		}

		static string SearchId(State s, Request r)
		{
			Member m = s.m_members.Values.FirstOrDefault(o => o.m_name == r.Str("user_name") && o.m_hp == r.Str("user_hp"));
			return m == null ? Reply(NO_MEMBER) : Ok(X("user_id", m.m_id));
		}

		static string SearchPassword(State s, Request r)
		{
			Member m = s.FindId(r.Str("user_id"));
			if (m == null || m.m_hp != r.Str("user_hp"))
				return Reply(NO_MEMBER);
			Console.WriteLine("SMS to " + m.m_hp + ": your password is " + m.m_pwd);
			return Ok();
		}

		static string ChangePassword(State s, Request r, Member m)
		{
			if (m.m_pwd != r.Str("now_user_password"))
				return Reply(BAD_PASSWORD);
			m.m_pwd = r.Str("new_user_password");
			return Ok();
		}

		// A login elsewhere (a new auth code) or a withdrawal kicks the session.
		static string HeartBeat(State s, Request r)
		{
			Member m = s.Find(r.Long("user_no"));
			if (m == null || m.m_auth.Length == 0 || m.m_auth != r.Str("auth_code"))
				return Reply(KICKED);
			return Ok(X("check_friend", m.m_checkFriend) + X("check_chat", m.m_checkChat));
		}

		// The review's reward goes into the message box, once; the client adds it to its count.
		static string Review(State s, Request r, Member m)
		{
			if (m.m_review == "Y")
			{
				foreach (string[] f in s.Table("review_reward.txt"))
					m.m_box.Add(new Message { m_no = s.NextNo(), m_contents = f[0], m_item = int.Parse(f[1]) });
			}
			m.m_review = r.Str("review_tag");
			return Ok();
		}

		static void SmsInvite(State s, Request r, Member m)
		{
			m.m_smsInvite++;
			Console.WriteLine("SMS to " + r.Str("receive_user_hp") + ": " + m.m_name + " invites you");
		}

		// ---- profiles and photos ----

		static string UploadPhoto(State s, Request r)
		{
			byte[] file;
			if (!r.m_files.TryGetValue("cPhotoFile", out file))
				return Reply(ServerInfo.SYSTEM_ERROR);
			string name = "u" + s.NextNo();
			s.m_photoFiles[name] = file;
			return Ok(X("photo_file_name", name));
		}

		static readonly string[] BASIC = { "user_blood", "user_religion", "user_job", "user_school", "user_height",
			"user_favorite_1", "user_favorite_2", "user_ideal_1", "user_ideal_2", "user_proud_1", "user_proud_2" };

		static string UpdateBasicProfile(State s, Request r, Member m)
		{
			return ProfileReply(m, () =>
			{
				m.m_addr1 = r.Int("user_addr_1");
				m.m_addr2 = r.Int("user_addr_2");
				foreach (string name in BASIC)
					m.m_basic[name] = r.Str(name);
			});
		}

		static string GiveGrade(State s, Request r, Member m)
		{
			Member target = s.Find(r.Long("rating_user_no"));
			if (target == null)
				return Reply(NO_MEMBER);
			target.m_ratings[m.m_no] = r.Int("rating_point");
			return Ok(Character(s, m));
		}

		static void AddPhoto(State s, Request r, Member m)
		{
			m.m_photos.Add(r.Str("photo_file_name"));
			if (m.m_mainPhoto < 0)
				m.m_mainPhoto = 0;
		}

		// photo_status 1 makes the photo the main one, 2 deletes it.
		static void UpdatePhoto(State s, Request r, Member m)
		{
			int seq = m.m_photos.IndexOf(r.Str("photo_file_name"));
			if (seq < 0)
				return;
			if (r.Int("photo_status") == 1)
			{
				m.m_mainPhoto = seq;
				return;
			}
			m.m_photos.RemoveAt(seq);
			m.m_mainPhoto = m.m_photos.Count == 0 ? -1 : m.m_mainPhoto == seq ? 0 : m.m_mainPhoto - (m.m_mainPhoto > seq ? 1 : 0);
		}

		// ---- friends, invites, blocks, message box ----

		// friend_state: 1 friends, 2 blocked, 3 invites received, 4 invites sent
		static string FriendList(State s, Request r, Member m)
		{
			IEnumerable<KeyValuePair<long, DateTime>> list;
			switch (r.Int("friend_state"))
			{
			case 1:
				list = m.m_friends.Where(f => !m.m_blocked.Contains(f.Key));
				break;
			case 2:
				list = m.m_blocked.Select(b => new KeyValuePair<long, DateTime>(b, DateTime.Now));
				break;
			case 3:
				list = s.m_members.Values.Where(o => o.m_invites.ContainsKey(m.m_no)).Select(o => new KeyValuePair<long, DateTime>(o.m_no, o.m_invites[m.m_no]));
				break;
			default:
				list = m.m_invites;
				break;
			}
			return Ok(Rows("user_info", list.Where(f => s.Find(f.Key) != null).Select(f => User(s.Find(f.Key), f.Value))));
		}

		// A note from m in target's box, opening an invite unless they are friends or invited.
		static void Note(State s, Member m, Member target, string text)
		{
			if (!m.m_friends.ContainsKey(target.m_no))
				m.m_invites[target.m_no] = DateTime.Now;
			target.m_box.Add(new Message { m_no = s.NextNo(), m_key = "U", m_from = m.m_no, m_fromName = m.m_name, m_contents = text });
			target.m_checkFriend++;
		}

		// invite_item_sort: I uses an accept item, F the daily free one, P the perfect game's.
		static string Invite(State s, Request r, Member m)
		{
			Member target = s.Find(r.Long("invite_user_no"));
			if (target == null)
				return Reply(NO_MEMBER);
			if (m.m_friends.ContainsKey(target.m_no) || m.m_invites.ContainsKey(target.m_no))
				return Reply(INVITED);
			switch (r.Str("invite_item_sort"))
			{
			case "I":
				if (m.m_items[4] <= 0)
					return Reply(NEED_ACCEPT);
				m.m_items[4]--;
				break;
			case "F":
				if (m.m_freeAccept <= 0)
					return Reply(NEED_ACCEPT);
				m.m_freeAccept--;
				break;
			}
			Note(s, m, target, "##user_name##" + s.List("invite_text.txt").Trim());
			return Ok(Character(s, m));
		}

		// invite_state: 1 accepts, 2 refuses the invite of invite_user_no.
		static string AnswerInvite(State s, Request r, Member m)
		{
			Member from = s.Find(r.Long("invite_user_no"));
			if (from == null)
				return Reply(NO_MEMBER);
			if (from.m_invites.Remove(m.m_no) && r.Int("invite_state") == 1)
			{
				m.m_friends[from.m_no] = from.m_friends[m.m_no] = DateTime.Now;
				from.m_checkFriend++;
			}
			return Ok(Character(s, m));
		}

		// block_status 2 unblocks, any other blocks.
		static void Block(State s, Request r, Member m)
		{
			if (r.Int("block_status") == 2)
				m.m_blocked.Remove(r.Long("block_user_no"));
			else
				m.m_blocked.Add(r.Long("block_user_no"));
		}

		// Invites up to five members of the area: its code is the region's address index + 1.
		static void SuperInvite(State s, Request r, Member m)
		{
			foreach (Member o in Candidates(s, m, 0).Where(o => o.m_addr1 == r.Int("area_code") - 1).Take(5).ToList())
				Note(s, m, o, "##user_name##" + s.List("invite_text.txt").Trim());
			m.m_superInvite = "N";
		}

		// Joined members of the other gender (any for a guest) not yet met and, when given, of the area.
		static IEnumerable<Member> Candidates(State s, Member m, int area)
		{
			return s.m_members.Values.Where(o => o.m_step == 2 && (m == null || (o != m && o.m_gender != m.m_gender
				&& !m.m_blocked.Contains(o.m_no) && !m.m_friends.ContainsKey(o.m_no) && !m.m_invites.ContainsKey(o.m_no)))
				&& (area <= 0 || o.m_addr1 == area));
		}

		// A memo costs the server info's memo price in gems (women send for free).
		static string SendMemo(State s, Request r, Member m)
		{
			Member target = s.Find(r.Long("friend_user_no"));
			if (target == null)
				return Reply(NO_MEMBER);
			XmlDocument info = new XmlDocument();
			info.LoadXml("<r>" + s.List("serverinfo.xml") + "</r>");
			XmlElement root = info.DocumentElement;
			int cost = m.m_gender == "F" ? 0 : int.Parse(root[root["send_memo_sale_tag"].InnerText == "Y" ? "send_memo_saled_price" : "send_memo_price"].InnerText);
			if (m.m_gem < cost)
				return Reply(NO_MEMO);
			m.m_gem -= cost;
			Note(s, m, target, r.Str("friend_invite_memo"));
			return Ok(Character(s, m));
		}

		static string GiftList(State s, Request r, Member m)
		{
			return Ok(Rows("message_box_info", m.m_box.Select(b => X("message_no_key", b.m_key) + X("message_no", b.m_no)
				+ X("from_user_no", b.m_from) + X("from_user_name", b.m_fromName) + X("contents", b.m_contents)
				+ X("item_index", b.m_item) + X("item_attach_tag", b.m_item > 0 ? "Y" : "N") + X("input_time", Time(b.m_time))))
				+ Character(s, m));
		}

		// Takes the message out of the box and gives its item.
		static void ReceiveGift(State s, Request r, Member m)
		{
			Message b = m.m_box.FirstOrDefault(o => o.m_no == r.Long("message_no"));
			if (b == null)
				return;
			m.m_box.Remove(b);
			if (b.m_item > 0)
				s.Grant(m, s.Item(b.m_item), 1);
		}

		// ---- game ----

		// Picks a target; a member pays the hearts, the gems of the gold conditions and the VIP tickets.
		static string StartGame(State s, Request r)
		{
			Member m = s.Find(r.Long("user_no"));
			if (m == null && r.Long("user_no") != 0)
				return Reply(NO_MEMBER);
			Member[] targets = Candidates(s, m, r.Int("area_code")).ToArray();
			if (targets.Length == 0)
				return Reply(NO_MATCH);
			if (m != null)
			{
				s.Recharge(m);
				int gems = r.Int("gold_mode_00_gem") + r.Int("gold_mode_01_gem");
				if (m.m_life < r.Int("use_value"))
					return Reply(NO_LIFE);
				if (m.m_gem < gems)
					return Reply(NO_GEM);
				if (m.m_items[3] < r.Int("item_03_count"))
					return Reply(NO_VIP);
				m.m_life -= r.Int("use_value");
				m.m_gem -= gems;
				m.m_items[3] -= r.Int("item_03_count");
				m.m_items[1] = Math.Max(0, m.m_items[1] - r.Int("item_01_count"));
			}
			Member target = targets[s.m_random.Next(targets.Length)];
			return Ok(X("game_connection_no", s.NextNo()) + "<target_info>" + User(target) + "</target_info>" + (m == null ? "" : Character(s, m)));
		}

		// item_00..02 uses bombs, time and shuffles; pay_value is paid in coins.
		static string UseItem(State s, Request r, Member m)
		{
			return Buy(s, m, Rules.PAY_COIN, r.Int("pay_value"), () =>
			{
				for (int i = 0; i < 3; ++i)
					m.m_items[i] = Math.Max(0, m.m_items[i] - r.Int("item_0" + i + "_count"));
			});
		}

		// The reward: a coin per hundred points.
		static string EndGame(State s, Request r, Member m)
		{
			int score = r.Int("character_score");
			m.m_coin += score / 100;
			m.m_maxScore = Math.Max(m.m_maxScore, score);
			return Ok(X("reward_coin", score / 100) + Character(s, m));
		}

		// ---- shop ----

		// Pays price in gems, coins or candy, then gives; cash is paid only through an order.
		static string Buy(State s, Member m, int payType, int price, Action give)
		{
			switch (payType)
			{
			case Rules.PAY_GEM:
				if (m.m_gem < price)
					return Reply(NO_GEM);
				m.m_gem -= price;
				break;
			case Rules.PAY_COIN:
				if (m.m_coin < price)
					return Reply(NO_COIN);
				m.m_coin -= price;
				break;
			case Rules.PAY_CANDY:
				if (m.m_items[State.CANDY_GROUP] < price)
					return Reply(NO_CANDY);
				m.m_items[State.CANDY_GROUP] -= price;
				break;
			default:
				return Reply(ServerInfo.SYSTEM_ERROR);
			}
			give();
			return Ok(Character(s, m));
		}

		static string BuyItem(State s, Request r, Member m)
		{
			XmlElement item = s.Item(r.Int("item_index"));
			if (item == null)
				return Reply(ServerInfo.SYSTEM_ERROR);
			return Buy(s, m, r.Int("pay_type"), State.Field(item, "i_price"), () => s.Grant(m, item, 1));
		}

		static string PreOrder(State s, Request r, Member m)
		{
			XmlElement item = s.Item(r.Int("item_index"));
			if (item == null)
				return Reply(ServerInfo.SYSTEM_ERROR);
			long order = s.NextNo();
			s.m_orders[order] = new long[] { m.m_no, r.Int("item_index"), 0 };
			return Ok(X("order_no", order) + X("quantity", State.Field(item, "i_count")));
		}

		// BuyItemOrder marks the order paid (the client sends it only after a paid store answer);
		// BuyItemOrderFinish (and its recovery) with success_tag S then grants it, once.
		static string Order(State s, Request r, Member m, bool finish)
		{
			long[] order;
			if (!s.m_orders.TryGetValue(r.Long("order_no"), out order) || order[0] != m.m_no || (finish && (order[2] != 1 || r.Str("success_tag") != "S")))
				return Reply(ServerInfo.SYSTEM_ERROR);
			XmlElement item = s.Item((int)order[1]);
			order[2] = 1;
			if (finish)
			{
				s.m_orders.Remove(r.Long("order_no"));
				s.Grant(m, item, 1);
			}
			return Ok(X("order_no", r.Long("order_no")) + X("quantity", State.Field(item, "i_count")) + Character(s, m));
		}

		// ---- chat ----

		// A room as member me sees it, with the lines after seq no after.
		static string Room(State s, Room room, Member me, int after)
		{
			Member other = s.Find(room.m_users.First(u => u != me.m_no)) ?? new Member { m_id = "" };
			ChatLine last = room.m_lines.LastOrDefault();
			string lines = Rows("chatting_info", room.m_lines.Where(l => l.m_seq > after).Select(l => X("message_seq_no", l.m_seq)
				+ X("state", l.m_from == me.m_no ? 1 : 2) + X("message", l.m_text) + X("message_datetime", Time(l.m_time))
				+ X("unread_state", l.m_read ? 0 : 1) + X("extra_info", l.m_extra)));
			return X("room_seq_no", room.m_seq) + X("user_no", other.m_no) + X("user_id", other.m_id) + X("user_name", other.m_name)
				+ X("user_photo", MainPhoto(other)) + X("last_message", last == null ? "" : last.m_text)
				+ X("last_datetime", Time(last == null ? room.m_since : last.m_time))
				+ X("unread_count", room.m_lines.Count(l => l.m_from != me.m_no && !l.m_read)) + X("friend_datetime", Time(room.m_since)) + lines;
		}

		// Answers the room and the lines after act's seq no, which the member has now read.
		static string Answer(State s, Room room, Member m, int after)
		{
			foreach (ChatLine l in room.m_lines.Where(l => l.m_from != m.m_no))
				l.m_read = true;
			return Ok(Rows("chatting_room_info", new[] { Room(s, room, m, after) }));
		}

		// The room of m and chatting_user_no, opened when new.
		static string OneRoom(State s, Request r, Member m, Func<Room, int> act)
		{
			Member other = s.Find(r.Long("chatting_user_no"));
			if (other == null)
				return Reply(NO_MEMBER);
			Room room = s.FindRoom(m.m_no, other.m_no);
			if (room == null)
			{
				room = new Room { m_seq = (int)s.NextNo(), m_users = new[] { m.m_no, other.m_no } };
				s.m_rooms.Add(room);
			}
			return Answer(s, room, m, act(room));
		}

		// extra_info 1 is the note of a candy gift.
		static string SendChat(State s, Request r, Member m)
		{
			return OneRoom(s, r, m, room =>
			{
				room.m_lines.Add(new ChatLine { m_seq = room.m_lines.Count + 1, m_from = m.m_no, m_text = r.Str("message"), m_extra = r.Int("extra_info") });
				s.Find(r.Long("chatting_user_no")).m_checkChat++;
				return r.Int("last_message_seq_no");
			});
		}

		static string ChatLines(State s, Request r, Member m)
		{
			Room room = s.m_rooms.FirstOrDefault(o => o.m_seq == r.Int("room_seq_no") && o.m_users.Contains(m.m_no));
			return room == null ? Reply(NO_MEMBER) : Answer(s, room, m, r.Int("message_seq_no"));
		}

		// ---- events ----

		// The prizes of the request's event: event_no, tickets, detail image, event_seq_no, subscript_need_count.
		static string[][] Prizes(State s, Request r)
		{
			return s.m_eventPrizes.Where(p => p[0] == r.Str("event_no")).ToArray();
		}

		static int Subscripts(Member m, string[] prize)
		{
			int count;
			return m.m_subscripts.TryGetValue(prize[0] + "/" + prize[3], out count) ? count : 0;
		}

		static int Used(Member m, string[][] prizes)
		{
			return prizes.Sum(p => Subscripts(m, p) * int.Parse(p[4]));
		}

		static string EventDetail(State s, Request r, Member m)
		{
			string[][] prizes = Prizes(s, r);
			if (prizes.Length == 0)
				return Reply(ServerInfo.SYSTEM_ERROR);
			return Ok(X("event_no", prizes[0][0]) + X("detail_image_url", prizes[0][2]) + X("detail_crc_value", s.m_photoCrc)
				+ X("header_count", prizes[0][1]) + X("total_subscript_count", Used(m, prizes)) + X("remain_count", int.Parse(prizes[0][1]) - Used(m, prizes))
				+ Rows("event_subscript_info", prizes.Select(p => X("event_seq_no", p[3]) + X("subscript_need_count", p[4]) + X("subscript_count", Subscripts(m, p)))));
		}

		static string Subscript(State s, Request r, Member m)
		{
			string[][] prizes = Prizes(s, r);
			string[] prize = prizes.FirstOrDefault(p => p[3] == r.Str("event_seq_no"));
			if (prize == null)
				return Reply(ServerInfo.SYSTEM_ERROR);
			if (int.Parse(prize[1]) - Used(m, prizes) < int.Parse(prize[4]))
				return Reply(NO_MATCH);
			m.m_subscripts[prize[0] + "/" + prize[3]] = Subscripts(m, prize) + 1;
			return Ok();
		}

		// ---- candy ----

		// The giver pays four times the candy item's gem price per pack, as the gift popup shows it.
		static string GiveCandy(State s, Request r, Member m)
		{
			Member target = s.Find(r.Long("receive_user_no"));
			XmlElement item = s.Item(r.Int("item_index"));
			if (target == null || item == null)
				return Reply(NO_MEMBER);
			int packs = r.Int("item_buy_count");
			if (m.m_gem < State.Field(item, "i_price") * packs * 4)
				return Reply(NO_CANDY);
			return Buy(s, m, Rules.PAY_GEM, State.Field(item, "i_price") * packs * 4, () => s.Grant(target, item, packs));
		}

		// Cash-out orders: user, seq, rmb, alipay, time, state (0 waiting, 1 paid out, 2 cancelled).
		static string Exchanges(State s, Request r, Member m)
		{
			return Ok(Rows("gifticon_info", s.m_exchanges.Where(e => e[0] == m.m_no.ToString()).Select(e => X("seq_no", e[1])
				+ X("exchange_rmb", e[2]) + X("alipay_id", e[3]) + X("update_time", e[4]) + X("state", e[5]))) + Character(s, m));
		}

		// A yuan costs ten candy; one waiting order at a time; a certified phone is needed.
		static string Exchange(State s, Request r, Member m)
		{
			int rmb = r.Int("rmb");
			if (!m.m_hpCertified)
				return Reply(EXCHANGE_NO_INFO);
			if (rmb <= 0 || r.Str("alipay_id").Length == 0 || m.m_items[State.CANDY_GROUP] < rmb * 10)
				return Reply(EXCHANGE_BAD);
			if (s.m_exchanges.Any(e => e[0] == m.m_no.ToString() && e[5] == "0"))
				return Reply(EXCHANGE_WAIT);
			m.m_items[State.CANDY_GROUP] -= rmb * 10;
			s.m_exchanges.Add(new[] { m.m_no.ToString(), s.NextNo().ToString(), rmb.ToString(), r.Str("alipay_id"), Time(DateTime.Now), "0" });
			return Ok(Character(s, m));
		}

		static string CancelExchange(State s, Request r, Member m)
		{
			string[] e = s.m_exchanges.FirstOrDefault(o => o[0] == m.m_no.ToString() && o[1] == r.Str("seq_no") && o[5] == "0");
			if (e == null)
				return Reply(EXCHANGE_NO_INFO);
			e[4] = Time(DateTime.Now);
			e[5] = "2";
			m.m_items[State.CANDY_GROUP] += int.Parse(e[2]) * 10;
			return Ok(Character(s, m));
		}
	}
}
