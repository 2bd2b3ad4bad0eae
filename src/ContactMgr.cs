/*
 * Keeps a phone contact list and a record of which contacts were already sent to, and reads a
 * Resources text asset of two-level address names. ContactMgr.Init loads the sent records from
 * ssh.lib in the local path and renames the GameObject. OnContactResult then parses a delimited
 * contact string into m_contactList and calls the delegate given to SetInitDel. CanSend and
 * AddSentList share m_sentList: a send is stamped with the current time and saved to file at once,
 * and the same number is refused until DONT_SHOW_GAP hours have passed. AddressDB builds its lists
 * once in its constructor and only reads them afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContactMgr : MonoBehaviour {
	/// <summary>
	/// Hours (168 = 7 days) that must pass after a recorded send before CanSend allows the same
	/// number again.
	/// </summary>
	public const int DONT_SHOW_GAP = 168;
	
	public const int MAX_GROUP = 5;

	public const string GAME_OBJECT_NAME = "ContactMgr";
	
	public delegate void del();
	del m_del;
	
	public ContactList m_contactList;
	public ContactDic  m_sentList = new ContactDic();

	string m_sentFile;
	
	public static readonly string[] GROUP_DEL = new string[] {
		"a", "g", "m", "s", "z" };
	
	private static string [] SPLITTER_0 = new string [] { "##" };
	private static string [] SPLITTER_1 = new string [] { "||" };

	public void SetInitDel(del del)
	{
		m_del = del;
	}
	
	public void Init()
	{
		m_sentFile = Tools.GetDefaultLocalPath() + "/ssh.lib";
		
		m_sentList.LoadFromFile( m_sentFile );
		
		for(int i = 0; i < MAX_GROUP; ++i)
		{			
			if( m_contactList == null )
			{
				m_contactList = new ContactList();
			}
			else
			{
				m_contactList.Clear();
			}
		}
		
		GetContact();
	}
	
	public bool CanSend( ContactInfo obj )
	{
		// Lookup is by phone number. No record means the contact was never sent to, so sending is
		// allowed. Example: sent 100 hours ago gives false, sent 200 hours ago gives true, and
		// exactly 168 hours also gives true.
		ContactInfo sent = m_sentList.GetByPhoneNo(obj);
		if( sent == null )
		{
			return true;
		}
		
		System.DateTime now = System.DateTime.Now;
		
		if( ( now - sent.m_sentTime ).TotalHours < DONT_SHOW_GAP )
		{
			return false;
		}
		
		return true;
	}
	
	public void AddSentList( ContactInfo obj )
	{
		obj.m_sentTime = System.DateTime.Now;
		
		m_sentList.Add(obj);
		// The whole list is written back on every add, so the record survives a restart.
		m_sentList.SaveToFile( m_sentFile );
	}
	
	public void GetContact()
	{
		base.gameObject.name = GAME_OBJECT_NAME;
	}
	
	public void OnContactResult(string strContactData)
	{
		// The literal "NULL" means no contacts; this returns early without calling m_del.
		if( strContactData == "NULL" )
		{
			return;
		}
		
		// Entries are separated by "##" and each is "name||number". For example,
		// "A||13800##B||2345" adds only A, since B's number doesn't start with "1". Entries
		// without "||" are skipped, and parts after a second "||" are ignored.
		string [] arStrUserList = strContactData.Split(SPLITTER_0, System.StringSplitOptions.None);
		
		for(int i = 0; i < arStrUserList.Length; ++i)
		{
			if( !arStrUserList[i].Contains(SPLITTER_1[0]) )
			{
				continue;
			}
			
			string [] arNameNumber = arStrUserList[i].Split(SPLITTER_1, System.StringSplitOptions.None);
			
			if( arNameNumber[0] == null || arNameNumber[1] == null )
			{
				continue;
			}
			
			//자리수가 1231123 이런식으로 이루어져 있기 때문에 1로 시작하지 않는 것은 제외시킴
			if( !arNameNumber[1].StartsWith("1") )
			{
				continue;
			}
			
			ContactInfo info = new ContactInfo(arNameNumber[0], arNameNumber[1]);		
			AddGroup( info );			
		}
		
		for(int i = 0; i < MAX_GROUP; ++i)
		{
			m_contactList.Sort();
		}
		
		// m_del runs only for a parsed result, after every entry is added and the list sorted.
		if( m_del != null )
		{
			m_del();
		}
	}
	
	void AddGroup(ContactInfo info)
	{
		m_contactList.Add(info);
	}
}

public class AddressDB
{
	private const string ADDR_FILE = "Data/Address";
	
	public List<string> m_addr1;
	public List<string> [] m_addr2;
	
	private static string [] SPLITTER_0 = new string [] { "\n" };
	private static string [] SPLITTER_1 = new string [] { "," };
	
	public AddressDB()
	{
		// Each line of the asset is "code,first-level name,second-level name,...", and every field
		// from the third on goes into m_addr2 under that code.
		TextAsset addrAsset = Resources.Load(ADDR_FILE) as TextAsset;
		string strAddrAsset = addrAsset.text;
		
		
		string [] arAddrLine = strAddrAsset.Split(SPLITTER_0, System.StringSplitOptions.RemoveEmptyEntries);
		
		int addrCount = arAddrLine.Length;
		
		m_addr1 = new List<string>();
		m_addr2 = new List<string> [addrCount];
		
		foreach(string addrLine in arAddrLine)
		{
			string [] arAddrDesc = addrLine.Split(SPLITTER_1, System.StringSplitOptions.None);
			int nDesc = arAddrDesc.Length;
			
			int codeAddr1 = Tools.GetIntVal( arAddrDesc[0], 0 );
			
			m_addr1.Add( arAddrDesc[1] );
			// The code is used as the array index, so codes must lie in 0..line count-1; blank
			// lines are skipped and not counted.
			m_addr2[ codeAddr1 ] = new List<string>();
			
			for(int j = 2; j < nDesc; ++j)
			{
				m_addr2[ codeAddr1 ].Add( arAddrDesc[j] );
			}
		}
	}
	
	public List<string> GetAddressList1()
	{
		return m_addr1;
	}
	
	/// <summary>
	/// Unlike GetAddr2, this index is not range-checked.
	/// </summary>
	public List<string> GetAddressList2(int first)
	{
		return m_addr2[ first ];
	}
	
	public string GetAddr1(int addr1)
	{
		if( addr1 < 0|| addr1 >= m_addr1.Count )
		{
			return string.Empty;
		}
		
		return m_addr1[ addr1 ];
	}
	
	public string GetAddr2(int addr1, int addr2)
	{
		// addr1 is checked against m_addr1, which is in file order, but indexes m_addr2, which is
		// by code; the two agree only when each line's code equals its position.
		if( addr1 < 0 || addr1 >= m_addr1.Count )
		{
			return string.Empty;
		}
		
		if( addr2 < 0 || addr2 >= m_addr2[ addr1 ].Count )
		{
			return string.Empty;
		}

		return m_addr2[ addr1 ][ addr2 ];
	}
}


public class BannerHiddenInfo
{
	public long m_key;
	public System.DateTime m_time;
}
