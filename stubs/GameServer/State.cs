// Stand-in for the game server: its in-memory state (members, characters, profiles, friends,
// message boxes, chat rooms, orders) and the lists of ServerData/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace GameServer
{
	public class Member
	{
		public long m_no;
		public string m_id, m_pwd, m_name = "", m_gender = "M", m_birth = "", m_hp = "", m_auth = "";
		public int m_addr1 = -1, m_addr2 = -1;
		public int m_step;				// join pages done: 1 ID, 2 profile (joined), 3 terms pending
		public bool m_hpCertified;
		public string m_smsCode = "";
		public string m_regId = "";		// push registration id of the last login

		// character
		public int m_gem, m_coin, m_life = State.MAX_LIFE, m_maxScore;
		public int[] m_items = new int[10];	// item_00..09: 0 bomb, 1 time, 2 shuffle, 3 VIP ticket, 4 accept, 8 candy
		public int m_freeAccept = 1, m_freeInvite = 1, m_smsInvite;	// m_smsInvite: SMS invites sent (the stamps count them)
		public DateTime m_lastCharge = DateTime.Now;
		public string m_tutorial = "Y", m_review = "Y", m_superInvite = "Y", m_push = "Y", m_chatPush = "Y";

		// profile
		public List<string> m_photos = new List<string>();
		public int m_mainPhoto = -1;
		public Dictionary<string, string> m_basic = new Dictionary<string, string>();	// user_blood .. user_proud_2
		public string m_intro = "";
		public Dictionary<int, string[]> m_keywords = new Dictionary<int, string[]>();
		public Dictionary<long, int> m_ratings = new Dictionary<long, int>();			// rater -> point

		// relations: friends (and since when), invites sent and still open, blocked members
		public Dictionary<long, DateTime> m_friends = new Dictionary<long, DateTime>();
		public Dictionary<long, DateTime> m_invites = new Dictionary<long, DateTime>();
		public HashSet<long> m_blocked = new HashSet<long>();
		public List<Message> m_box = new List<Message>();
		public Dictionary<string, int> m_subscripts = new Dictionary<string, int>();	// "event/seq" -> count
		public int m_checkFriend, m_checkChat;	// raised when a friend or chat news arrives

		public int Age
		{
			get { return m_birth.Length < 4 ? 0 : DateTime.Now.Year - int.Parse(m_birth.Substring(0, 4)); }
		}
	}

	public class Message
	{
		public long m_no;
		public string m_key = "S";	// S admin, U user
		public long m_from;
		public string m_fromName = "", m_contents = "";
		public int m_item;
		public DateTime m_time = DateTime.Now;
	}

	public class ChatLine
	{
		public int m_seq;
		public long m_from;
		public string m_text;
		public int m_extra;
		public bool m_read;
		public DateTime m_time = DateTime.Now;
	}

	public class Room
	{
		public int m_seq;
		public long[] m_users;
		public List<ChatLine> m_lines = new List<ChatLine>();
		public DateTime m_since = DateTime.Now;
	}

	public class State
	{
		public const int MAX_LIFE = 5;
		public const int CANDY_GROUP = 8;
		public const string TIME = "yyyy-MM-dd HH:mm:ss";

		public readonly Dictionary<long, Member> m_members = new Dictionary<long, Member>();
		public readonly List<Room> m_rooms = new List<Room>();
		public readonly Dictionary<string, byte[]> m_photoFiles = new Dictionary<string, byte[]>();
		public readonly Dictionary<long, long[]> m_orders = new Dictionary<long, long[]>();		// order no -> user, item, paid (0/1)
		public readonly List<string[]> m_exchanges = new List<string[]>();		// user, seq, rmb, alipay, time, state
		public readonly List<string[]> m_welcome;		// messages of every new member
		public readonly List<string[]> m_eventPrizes;		// event, tickets, detail image, seq, need
		public readonly List<string[]> m_qna = new List<string[]>();
		public readonly XmlDocument m_items = new XmlDocument();
		public string m_lastSmsCode = "";
		public readonly Dictionary<string, string> m_lists = new Dictionary<string, string>();	// a test's own text for a list file
		public long m_nextNo = 100;		// numbers of messages, games, orders, rooms, exchanges
		public readonly Random m_random = new Random();

		public readonly int m_photoCrc;		// crc_value of the pictures it serves

		private readonly string m_dataPath;
		private readonly byte[] m_blankPhoto;

		public State(string dataPath)
		{
			m_dataPath = dataPath;
			m_blankPhoto = File.ReadAllBytes(Path.Combine(dataPath, "photo.png"));
			m_photoCrc = Rules.Crc(m_blankPhoto);
			m_items.LoadXml("<r>" + List("items.xml") + "</r>");
			m_eventPrizes = Table("event_prizes.txt");
			m_welcome = Table("messages.txt");
			foreach (string[] f in Table("members.txt"))
			{
				Member m = new Member { m_no = long.Parse(f[0]), m_id = f[1], m_pwd = f[2], m_name = f[3], m_gender = f[4],
					m_birth = f[5], m_addr1 = int.Parse(f[6]), m_addr2 = int.Parse(f[7]), m_hp = f[8], m_step = int.Parse(f[9]),
					m_gem = int.Parse(f[11]), m_coin = int.Parse(f[12]), m_intro = f[15] };
				m_members[m.m_no] = m;
				m.m_hpCertified = m.m_hp.Length > 0;
				m.m_items[3] = int.Parse(f[13]);
				m.m_items[CANDY_GROUP] = int.Parse(f[14]);
				for (int i = 1; i <= int.Parse(f[10]); ++i)
					m.m_photos.Add("p" + m.m_no + "_" + i);
				m.m_mainPhoto = m.m_photos.Count > 0 ? 0 : -1;
				Welcome(m);
			}
			foreach (string[] f in Table("friends.txt"))
			{
				m_members[long.Parse(f[0])].m_friends[long.Parse(f[1])] = DateTime.Now;
				m_members[long.Parse(f[1])].m_friends[long.Parse(f[0])] = DateTime.Now;
			}
		}

		// A list file of ServerData, with {host} the host of the client's server addresses and {crc}
		// the crc_value of the pictures.
		public string List(string file)
		{
			string text;
			return (m_lists.TryGetValue(file, out text) ? text : File.ReadAllText(Path.Combine(m_dataPath, file))).Replace("{host}", ServerInfo.HOST).Replace("{crc}", m_photoCrc.ToString());
		}

		// The tab-separated rows of a data file, less its heading line.
		public List<string[]> Table(string file)
		{
			return List(file).Split('\n').Skip(1).Where(l => l.Length > 0).Select(l => l.TrimEnd('\r').Split('\t')).ToList();
		}

		public long NextNo()
		{
			return ++m_nextNo;
		}

		public Member Find(long no)
		{
			Member m;
			return m_members.TryGetValue(no, out m) ? m : null;
		}

		public Member FindId(string id)
		{
			return m_members.Values.FirstOrDefault(m => m.m_id == id);
		}

		public void Welcome(Member m)
		{
			foreach (string[] f in m_welcome)
				m.m_box.Add(new Message { m_no = NextNo(), m_contents = f[0], m_item = int.Parse(f[1]) });
		}

		// Hearts come back one per Rules.LIFE_RECHARGE_TIME up to MAX_LIFE, as the client counts them.
		public void Recharge(Member m)
		{
			if (m.m_life >= MAX_LIFE)
			{
				m.m_lastCharge = DateTime.Now;
				return;
			}
			int add = (int)((DateTime.Now - m.m_lastCharge).TotalSeconds / Rules.LIFE_RECHARGE_TIME);
			m.m_life = Math.Min(MAX_LIFE, m.m_life + add);
			m.m_lastCharge = m.m_lastCharge.AddSeconds(add * Rules.LIFE_RECHARGE_TIME);
		}

		// A row of the item table, or null.
		public XmlElement Item(int index)
		{
			return m_items.SelectSingleNode("//ITEM_INFO[i_index='" + index + "']") as XmlElement;
		}

		public static int Field(XmlElement item, string name)
		{
			return int.Parse(item[name].InnerText);
		}

		// Gives what an item of the table holds: gems, coins, hearts or items of its group.
		public void Grant(Member m, XmlElement item, int times)
		{
			int count = Field(item, "i_count") * times;
			switch (Field(item, "i_category"))
			{
			case Rules.SHOP_GOLD:
				m.m_gem += count;
				break;
			case Rules.SHOP_SILVER:
				m.m_coin += count;
				break;
			case Rules.SHOP_EXPENDABLE:
				m.m_life += count;
				break;
			default:
				m.m_items[Field(item, "i_group_index")] += count;
				break;
			}
		}

		public byte[] GetPhotoFile(string path)
		{
			string name = Path.GetFileNameWithoutExtension(path);
			int sep = name.LastIndexOf('_');
			byte[] bytes;
			return (sep > 0 && m_photoFiles.TryGetValue(name.Substring(0, sep), out bytes)) ? bytes : m_blankPhoto;
		}

		public Room FindRoom(long a, long b)
		{
			return m_rooms.FirstOrDefault(r => r.m_users.Contains(a) && r.m_users.Contains(b));
		}
	}
}
