using System;
using System.Xml;

/// <summary>
/// Client version and the game settings; the server info reply gives the versions, the store
/// address and the memo price.
/// </summary>
public class Config
{
	public enum PATCH_STATE
	{
		PS_NONE = 0,
		PS_RECOMM,		// a newer version is offered
		PS_ENFORCE,		// this version may no longer play
	};

	public const string MSG_RECEIVING_FAIL = "数据接收失败,请稍后再试";

	private const string CLIENT_VERSION = "1.0.0";

	public string STORE_URL = string.Empty;
	public float HEART_BEAT_TIME = 30f;		// seconds
	public int LIFE_RECHARGE_TIME = 600;	// seconds per heart
	public bool SEND_MEMO_IN_SALE = false;
	public int SEND_MEMO_PRICE = 5;			// gems
	public int SEND_MEMO_SALED_PRICE = 3;

	private string m_enforceVersion = string.Empty;
	private string m_recommendVersion = string.Empty;

	private static Config m_instance;
	public static Config instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new Config();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Reads the server info reply.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
			case "enforce_version":
				m_enforceVersion = Tools.GetStringVal(node);
				break;
			case "recommend_version":
				m_recommendVersion = Tools.GetStringVal(node);
				break;
			case "store_url":
				STORE_URL = Tools.GetStringVal(node);
				break;
			case "send_memo_price":
				SEND_MEMO_PRICE = Tools.GetIntVal(node, SEND_MEMO_PRICE);
				break;
			case "send_memo_saled_price":
				SEND_MEMO_SALED_PRICE = Tools.GetIntVal(node, SEND_MEMO_SALED_PRICE);
				break;
			case "send_memo_sale_tag":
				SEND_MEMO_IN_SALE = (Tools.GetStringVal(node) == "Y");
				break;
			}
		}
	}

	public PATCH_STATE CheckVersion()
	{
		if (IsOlderThan(m_enforceVersion))
		{
			return PATCH_STATE.PS_ENFORCE;
		}
		if (IsOlderThan(m_recommendVersion))
		{
			return PATCH_STATE.PS_RECOMM;
		}
		return PATCH_STATE.PS_NONE;
	}

	/// <summary>
	/// An empty or unreadable version never counts as newer.
	/// </summary>
	private bool IsOlderThan(string version)
	{
		Version server;
		return Version.TryParse(version, out server) && new Version(CLIENT_VERSION) < server;
	}

	public string GetClientVersionString()
	{
		return CLIENT_VERSION;
	}

	/// <summary>
	/// The newest version the server offers, or this one when it names none.
	/// </summary>
	public string GetAvailableVersionString()
	{
		return (m_recommendVersion.Length > 0) ? m_recommendVersion : CLIENT_VERSION;
	}
}
