/*
 * Set fills the profile from the children of a profile reply. It first empties the photo slots and
 * the main photo, so a reply with fewer photos leaves no old ones behind, while every other field
 * missing from the reply keeps its earlier value. Photos arrive as PHOTO_INFO rows and fill slots
 * 0 to MAX_PHOTO - 1 in order. The row with photo_status 1 becomes the main photo, which
 * GetPhotoURL uses when asked for a negative seq. PopupEditProfileBasic copies m_basicCode, edits
 * it, and copies it back.
 */
using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// A member's profile as the profile page shows it (GlobalMgr.m_showProfile).
/// </summary>
public class Profile
{
	/// <summary>
	/// PHOTO_INFO rows beyond twelve are dropped in SetPhoto.
	/// </summary>
	public const int MAX_PHOTO = 12;

	/// <summary>
	/// Element names of the m_basicCode rows; the last three rows hold two picks (_1, _2).
	/// </summary>
	private static readonly string[] BASIC_CODE = { "user_blood", "user_religion", "user_job", "user_school",
		"user_height", "user_favorite", "user_ideal", "user_proud" };

	public long m_no;
	public string m_ID = string.Empty;
	public string m_name = string.Empty;
	public short m_gender;
	public int m_age;
	public short m_addr1 = -1;
	public short m_addr2 = -1;
	/// <summary>
	/// Row i comes from BASIC_CODE[i]. Column 0 is read from the plain name or the _1 name, and
	/// column 1 from the _2 name; for example, user_ideal_2 fills m_basicCode[6, 1].
	/// </summary>
	public int[,] m_basicCode = new int[8, 2];
	public string m_etc = string.Empty;
	public ProfileGradeInfo m_grade = new ProfileGradeInfo();
	public int m_basicConfirmStatus;
	public int m_etcConfirm;
	public string[] m_profilephoto = new string[MAX_PHOTO];
	public int[] m_profilephotoConfirmStatus = new int[MAX_PHOTO];
	public int m_representPhotoSeq = -1;	// -1 = no main photo

	public string GetGenderString()
	{
		// The gender text is the ETC code at ETC_GENDER offset by m_gender.
		return Tools.GetCodeDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, CodeTable.ETC_GENDER + m_gender);
	}

	/// <summary>
	/// A negative photoSeq means the main photo.
	/// </summary>
	public string GetPhotoURL(PhotoInfo.PHOTO_TYPE type, int photoSeq)
	{
		if (photoSeq < 0)
		{
			photoSeq = m_representPhotoSeq;
		}
		// For example, -1 with main photo 2 gives the URL of photo 2, and -1 with no main photo
		// gives an empty string.
		return (photoSeq < 0) ? string.Empty : PhotoInfo.GetURL(type, this, photoSeq);
	}

	public void Set(XmlNodeList nodes)
	{
		Array.Clear(m_profilephoto, 0, MAX_PHOTO);
		Array.Clear(m_profilephotoConfirmStatus, 0, MAX_PHOTO);
		m_representPhotoSeq = -1;

		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
			case "user_no":
				m_no = Tools.GetInt64Val(node);
				break;
			case "user_id":
				m_ID = Tools.GetStringVal(node);
				break;
			case "user_name":
				m_name = Tools.GetStringVal(node);
				break;
			case "user_gender":
				m_gender = UserInfo.GetGender(Tools.GetStringVal(node));
				break;
			case "user_age":
				m_age = Tools.GetIntVal(node, 0);
				break;
			case "user_addr_1":
				m_addr1 = (short)Tools.GetIntVal(node, -1);
				break;
			case "user_addr_2":
				m_addr2 = (short)Tools.GetIntVal(node, -1);
				break;
			case "user_introduce":
				m_etc = Tools.GetStringVal(node);
				break;
			case "rating_point":
				// Reads the rating in the invariant culture; unreadable text makes TryParse set
				// m_grade to 0.
				float.TryParse(Tools.GetStringVal(node), NumberStyles.Float, CultureInfo.InvariantCulture, out m_grade.m_grade);
				break;
			case "rating_count":
				m_grade.m_participatedNum = Tools.GetIntVal(node, 0);
				break;
			case "basic_confirm_status":
				m_basicConfirmStatus = Tools.GetIntVal(node, 0);
				break;
			case "introduce_confirm_status":
				m_etcConfirm = Tools.GetIntVal(node, 0);
				break;
			case "photo_info":
				SetPhoto(node.ChildNodes);
				break;
			default:
				// Any other name is tested against all eight BASIC_CODE names; names that match
				// none are ignored.
				for (int i = 0; i < BASIC_CODE.Length; ++i)
				{
					if (node.Name == BASIC_CODE[i] || node.Name == BASIC_CODE[i] + "_1")
					{
						m_basicCode[i, 0] = Tools.GetIntVal(node, 0);
					}
					else if (node.Name == BASIC_CODE[i] + "_2")
					{
						m_basicCode[i, 1] = Tools.GetIntVal(node, 0);
					}
				}
				break;
			}
		}
	}

	private void SetPhoto(XmlNodeList rows)
	{
		int seq = 0;
		foreach (XmlNode row in rows)
		{
			// Skipped rows take no slot, because seq grows only after an accepted row.
			if (row.Name != "PHOTO_INFO" || seq >= MAX_PHOTO)
			{
				continue;
			}
			foreach (XmlNode node in row.ChildNodes)
			{
				switch (node.Name)
				{
				case "photo_file_name":
					m_profilephoto[seq] = Tools.GetStringVal(node);
					break;
				case "photo_status":
					if (Tools.GetIntVal(node, 0) == 1)
					{
						// If several rows have status 1, the last one wins.
						m_representPhotoSeq = seq;
					}
					break;
				case "photo_confirm_status":
					m_profilephotoConfirmStatus[seq] = Tools.GetIntVal(node, 0);
					break;
				}
			}
			seq++;
		}
	}
}
