/*
 * Init gives every field a defined start (empty strings, male, no region, not certified,
 * DateTime.MinValue) and runs from the constructor, so a new object holds no null strings. Set
 * overwrites only the fields whose elements appear in a reply, so one object can be filled by
 * several replies. The gender helpers convert between the server's letters and Info.GENDER.
 */
using System;
using System.Xml;

/// <summary>
/// A member: the player (GlobalMgr.m_myInfo, also the join form), the game's target, a list row.
/// </summary>
public class UserInfo
{
	public long m_no;
	public string m_authCode;
	public string m_ID;
	public string m_Pwd;
	public string m_PwdConfirm;
	public string m_name;
	public short m_gender;
	public string m_birthdayY;
	public string m_birthdayM;
	public string m_birthdayD;
	public short m_addr1;
	public short m_addr2;		// -1 = not chosen
	public string m_photo;
	public string m_phoneNo;
	public string m_hp_certification;	// "1" = phone certified
	public bool m_bMinorAge;
	public DateTime m_date;		// when the friendship or invite began (list rows)

	public UserInfo()
	{
		Init();
	}

	public void Init()
	{
		m_no = 0;
		m_authCode = m_ID = m_Pwd = m_PwdConfirm = m_name = m_photo = m_phoneNo = string.Empty;
		m_birthdayY = m_birthdayM = m_birthdayD = string.Empty;
		m_gender = Info.GENDER.MALE;
		// -1 for both means no region has been chosen.
		m_addr1 = m_addr2 = -1;
		m_hp_certification = "0";
		m_bMinorAge = false;
		m_date = DateTime.MinValue;
	}

	/// <summary>
	/// Gender as the server sends it: "M" male, "F" female.
	/// </summary>
	public string GetGenderCode()
	{
		// Any value other than male gives "F".
		return (m_gender == Info.GENDER.MALE) ? "M" : "F";
	}

	public static short GetGender(string code)
	{
		// Anything but "M", including an empty string, maps to female.
		return (code == "M") ? Info.GENDER.MALE : Info.GENDER.FEMALE;
	}

	/// <summary>
	/// yyyyMMdd; shorter while the birthday is incomplete.
	/// </summary>
	public string GetBirthdayCode()
	{
		// For example, "1990", "05" and "07" give "19900507"; with the day empty, "199005".
		return m_birthdayY + m_birthdayM + m_birthdayD;
	}

	public string GetPhotoURL(PhotoInfo.PHOTO_TYPE type)
	{
		return PhotoInfo.GetURL(type, this);
	}

	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
			case "user_no":
				m_no = Tools.GetInt64Val(node);
				break;
			case "auth_code":
				m_authCode = Tools.GetStringVal(node);
				break;
			case "user_id":
				m_ID = Tools.GetStringVal(node);
				break;
			case "user_name":
				m_name = Tools.GetStringVal(node);
				break;
			case "user_gender":
				m_gender = GetGender(Tools.GetStringVal(node));
				break;
			case "user_birthdate":
				string birth = Tools.GetStringVal(node);
				// Only an 8-character date is split, 4-2-2: "19900507" gives "1990", "05" and
				// "07". Any other length leaves the old parts.
				if (birth.Length == 8)
				{
					m_birthdayY = birth.Substring(0, 4);
					m_birthdayM = birth.Substring(4, 2);
					m_birthdayD = birth.Substring(6, 2);
				}
				break;
			case "user_addr_1":
				m_addr1 = (short)Tools.GetIntVal(node, -1);
				break;
			case "user_addr_2":
				m_addr2 = (short)Tools.GetIntVal(node, -1);
				break;
			case "user_photo":
				m_photo = Tools.GetStringVal(node);
				break;
			case "user_hp":
				m_phoneNo = Tools.GetStringVal(node);
				break;
			case "user_hp_certification":
				m_hp_certification = Tools.GetStringVal(node);
				break;
			case "minor_age_tag":
				// Only "Y" marks a minor; any other value clears the flag.
				m_bMinorAge = (Tools.GetStringVal(node) == "Y");
				break;
			case "friend_datetime":
				// DateTime.Parse uses the current culture and throws FormatException on text it
				// cannot read.
				m_date = DateTime.Parse(Tools.GetStringVal(node));
				break;
			}
		}
	}
}
