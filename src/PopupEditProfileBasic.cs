/*
 * Works on a copy: Show copies the region and the code grid out of the Profile, the selectors
 * change only that copy, and OnOK writes it back before sending. Each row button calls OnInput_N,
 * which records the row and slot that OnSelect, the selector's answer, writes to. For the region
 * and the pair rows, OnSelect then reopens the selector for the second slot. Close pops the popup
 * stack, plays the disappear animation and destroys the object half a second later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Edits the basic profile: the region, then one row per code table of Profile.m_basicCode, each
/// picked in the selector. The last three rows hold two picks, asked one after the other. OK sends
/// DoUpdateProfile and the profile refreshes.
/// </summary>
public class PopupEditProfileBasic : UIPopup
{
	/// <summary>
	/// Row 0 is the region; rows 1 to 8 are the code tables.
	/// </summary>
	const int ROW_ADDR = 0;
	/// <summary>
	/// For example, row 6 uses ROW_CODE_TYPE[5], the favorite table, and fills m_code[5, 0] and
	/// m_code[5, 1].
	/// </summary>
	const int FIRST_PAIR_ROW = 6;
	/// <summary>
	/// Nine rows: the region plus eight code tables, matching the eight rows of m_code.
	/// </summary>
	const int MAX_ROW = 9;

	// Row r (from 1) edits m_basicCode[r - 1, *] from this table.
	static readonly CodeTable.CODE_TYPE[] ROW_CODE_TYPE = {
		CodeTable.CODE_TYPE.CODE_TYPE_BLOOD,
		CodeTable.CODE_TYPE.CODE_TYPE_RELIGION,
		CodeTable.CODE_TYPE.CODE_TYPE_JOB,
		CodeTable.CODE_TYPE.CODE_TYPE_ATTAINMENT,
		CodeTable.CODE_TYPE.CODE_TYPE_HEIGHT,
		CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE,
		CodeTable.CODE_TYPE.CODE_TYPE_IDEAL,
		CodeTable.CODE_TYPE.CODE_TYPE_PROUD,
	};

	public GameObject m_goPopup;
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	public UIButton[] m_btnInput = new UIButton[MAX_ROW];
	public SpriteText[] m_txtValue = new SpriteText[MAX_ROW];

	GlobalMgr m_global;
	Profile m_profile;
	UIProfile m_uiProfile;

	// The edited values, written to the profile only on OK.
	int[,] m_code = new int[MAX_ROW - 1, 2];
	short m_addr1;
	short m_addr2;

	/// <summary>
	/// The row being picked, and its slot: 0 for the first pick, 1 for the second.
	/// </summary>
	int m_curRow;
	int m_curSlot;

	public void Show(Profile profile, Transform transParent, float zDelta, UIProfile uiProfile)
	{
		m_global = GlobalMgr.instance;
		m_profile = profile;
		m_uiProfile = uiProfile;

		m_addr1 = profile.m_addr1;
		m_addr2 = profile.m_addr2;
		// Array.Copy treats both 8x2 grids as flat row-major arrays of m_code.Length (16) ints, so
		// the two must keep the same shape.
		System.Array.Copy(profile.m_basicCode, m_code, m_code.Length);

		gameObject.name = "PopupEditProfileBasic";
		transform.position = new Vector3(0f, 0f, transParent.position.z + zDelta);

		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnOK";
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnCancel.methodToInvoke = "OnCancel";
		for (int i = 0; i < MAX_ROW; i++)
		{
			m_btnInput[i].scriptWithMethodToInvoke = this;
			// Builds the names OnInput_0 to OnInput_8, which must match the public methods below.
			m_btnInput[i].methodToInvoke = "OnInput_" + i;
		}

		Refresh();

		m_global.AddPopup(this);
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
	}

	void Refresh()
	{
		CodeTable table = m_global.m_codeTable;

		// Sub-region names are looked up under the chosen region.
		m_txtValue[ROW_ADDR].Text = m_global.m_address.GetAddr1(m_addr1) + " " + m_global.m_address.GetAddr2(m_addr1, m_addr2);
		for (int row = 1; row < MAX_ROW; row++)
		{
			string str = table.GetDesc(ROW_CODE_TYPE[row - 1], m_code[row - 1, 0]);
			if (row >= FIRST_PAIR_ROW)
			{
				str += ", " + table.GetDesc(ROW_CODE_TYPE[row - 1], m_code[row - 1, 1]);
			}
			m_txtValue[row].Text = str;
		}
	}

	void OnInput(int row)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_curRow = row;
		// The slot goes back to 0 every time a row is tapped.
		m_curSlot = 0;
		OpenSelector();
	}

	void OpenSelector()
	{
		UIScrollSelector selector = Tools.ShowSelector();
		if (m_curRow == ROW_ADDR)
		{
			// Slot 1 lists the sub-regions of m_addr1, which OnSelect has just set from the first
			// pick.
			selector.Set((m_curSlot == 0) ? m_global.m_address.GetAddressList1() : m_global.m_address.GetAddressList2(m_addr1), OnSelect, transform, false, true);
		}
		else
		{
			selector.Set(m_global.m_codeTable.GetCodeTable(ROW_CODE_TYPE[m_curRow - 1]), OnSelect, transform, false);
		}
	}

	public void OnSelect(bool bSelect, int code, string strDesc)
	{
		// A cancel keeps the earlier picks and opens no second selector.
		if (!bSelect)
		{
			return;
		}

		if (m_curRow != ROW_ADDR)
		{
			m_code[m_curRow - 1, m_curSlot] = code;
		}
		else if (m_curSlot == 0)
		{
			// A new region starts at its first sub-region.
			m_addr1 = (short)code;
			m_addr2 = 0;
		}
		else
		{
			m_addr2 = (short)code;
		}
		// The texts update after each pick, so the first half of a pair shows while the second is
		// chosen.
		Refresh();

		// The second pick opens once this selector has left the popup stack.
		if (m_curSlot == 0 && (m_curRow == ROW_ADDR || m_curRow >= FIRST_PAIR_ROW))
		{
			// For example, on row 7: the first pick sets m_code[6, 0] and reopens the selector;
			// the second sets m_code[6, 1], and since the slot is then 1, nothing more opens.
			m_curSlot = 1;
			Invoke("OpenSelector", 0.3f);
		}
	}

	public void OnInput_0() { OnInput(0); }
	public void OnInput_1() { OnInput(1); }
	public void OnInput_2() { OnInput(2); }
	public void OnInput_3() { OnInput(3); }
	public void OnInput_4() { OnInput(4); }
	public void OnInput_5() { OnInput(5); }
	public void OnInput_6() { OnInput(6); }
	public void OnInput_7() { OnInput(7); }
	public void OnInput_8() { OnInput(8); }

	public void OnOK()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_profile.m_addr1 = m_addr1;
		m_profile.m_addr2 = m_addr2;
		// The shared Profile is changed before the request, so DoUpdateProfile sends the new
		// values.
		System.Array.Copy(m_code, m_profile.m_basicCode, m_code.Length);

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_global.GetClientMgr().DoUpdateProfile(m_profile, OnUpdateResult);
	}

	public void OnUpdateResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			Close();
			// The profile page redraws from the updated Profile.
			m_uiProfile.RefreshAll();
		}
		else
		{
			// On failure the popup stays open, so OK can be pressed again.
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, _POPUP_UP_POS);
		}
	}

	public void OnCancel()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Close();
	}

	void Close()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		// Leaves the popup stack at once, so escape no longer reaches this popup during the
		// animation.
		m_global.PopPopup();

		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}

	public override void OnEscape()
	{
		Close();
	}
}
