using System;
using System.Collections.Generic;

/// <summary>
/// Code lists shown by profiles, selectors and labels, from Data/CodeTable ("TYPE TAB code TAB
/// text" lines, TYPE = CODE_TYPE without its prefix). Areas are the regions of AddressDB, coded by
/// their index from 1; the file's AREA 0 is "not chosen", as AGE_RANGE 0.
/// </summary>
public class CodeTable
{
	public enum CODE_TYPE
	{
		CODE_TYPE_ETC = 0,
		CODE_TYPE_AREA,
		CODE_TYPE_AGE_RANGE,
		CODE_TYPE_AGE_RANGE_MINOR,
		CODE_TYPE_BLOOD,
		CODE_TYPE_RELIGION,
		CODE_TYPE_JOB,
		CODE_TYPE_ATTAINMENT,
		CODE_TYPE_HEIGHT,
		CODE_TYPE_FAVORITE,
		CODE_TYPE_IDEAL,
		CODE_TYPE_PROUD,
		CODE_TYPE_QNA,
	};

	public const int ETC_GENDER = 10;	// ETC code of "male"; + 1 for "female"

	private const string FILE = "Data/CodeTable";

	private Dictionary<CODE_TYPE, List<Code>> m_table;

	/// <summary>
	/// Loaded on first use, once GlobalMgr and its AddressDB exist.
	/// </summary>
	private void Load()
	{
		m_table = new Dictionary<CODE_TYPE, List<Code>>();
		foreach (CODE_TYPE type in Enum.GetValues(typeof(CODE_TYPE)))
		{
			m_table[type] = new List<Code>();
		}

		foreach (string[] line in ErrorMsg.ReadTable(FILE))
		{
			CODE_TYPE type = (CODE_TYPE)Enum.Parse(typeof(CODE_TYPE), "CODE_TYPE_" + line[0]);
			m_table[type].Add(new Code(Tools.GetIntVal(line[1], 0), line[2]));
		}

		List<string> area = GlobalMgr.instance.m_address.GetAddressList1();
		for (int i = 0; i < area.Count; ++i)
		{
			m_table[CODE_TYPE.CODE_TYPE_AREA].Add(new Code(i + 1, area[i]));
		}
	}

	public List<Code> GetCodeTable(CODE_TYPE type)
	{
		if (m_table == null)
		{
			Load();
		}
		return m_table[type];
	}

	/// <summary>
	/// Empty for a code not in the list.
	/// </summary>
	public string GetDesc(CODE_TYPE type, int code)
	{
		foreach (Code entry in GetCodeTable(type))
		{
			if (entry.m_code == code)
			{
				return entry.m_desc;
			}
		}
		return string.Empty;
	}
}
