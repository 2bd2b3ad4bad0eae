using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The text of each message and failure code, from Data/ErrorMsg ("code TAB text" lines).
/// </summary>
public class ErrorMsg
{
	public enum ERROR
	{
		ER_2900000 = 2900000,
		ER_2900100 = 2900100,
		ER_2900101 = 2900101,
	};

	private const string FILE = "Data/ErrorMsg";
	private const string UNKNOWN = "unknown";	// the text of a code not in the file, with {0} = code

	private Dictionary<string, string> m_msg = new Dictionary<string, string>();

	private static ErrorMsg m_instance;
	public static ErrorMsg instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ErrorMsg();
			}
			return m_instance;
		}
	}

	private ErrorMsg()
	{
		foreach (string[] line in ReadTable(FILE))
		{
			m_msg[line[0]] = line[1];
		}
	}

	/// <summary>
	/// The tab-separated fields of each line of a text resource; "\n" in a field is a line break.
	/// </summary>
	public static List<string[]> ReadTable(string path)
	{
		List<string[]> table = new List<string[]>();
		TextAsset asset = Resources.Load(path) as TextAsset;
		foreach (string line in asset.text.Split('\n'))
		{
			string[] fields = line.TrimEnd('\r').Replace("\\n", "\n").Split('\t');
			if (fields.Length >= 2)
			{
				table.Add(fields);
			}
		}
		return table;
	}

	public string GetMsg(string code)
	{
		string msg;
		if (m_msg.TryGetValue(code, out msg))
		{
			return msg;
		}
		return string.Format(m_msg[UNKNOWN], code);
	}

	public string GetMsg(int code)
	{
		return GetMsg(code.ToString());
	}

	public string GetMsg(ERROR code)
	{
		return GetMsg((int)code);
	}
}
