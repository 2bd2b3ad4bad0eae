using System.IO;

/// <summary>
/// CRC-32 (the zip polynomial) of a file, as the server's crc_value gives it: a signed int.
/// </summary>
public class CRCTool
{
	private uint[] m_table = new uint[256];

	private static CRCTool m_instance;
	public static CRCTool instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new CRCTool();
			}
			return m_instance;
		}
	}

	private CRCTool()
	{
		for (uint i = 0; i < 256; ++i)
		{
			uint crc = i;
			for (int bit = 0; bit < 8; ++bit)
			{
				crc = ((crc & 1) != 0) ? (0xEDB88320 ^ (crc >> 1)) : (crc >> 1);
			}
			m_table[i] = crc;
		}
	}

	public int GetCrcValue(string path)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in File.ReadAllBytes(path))
		{
			crc = m_table[(crc ^ b) & 0xFF] ^ (crc >> 8);
		}
		return (int)~crc;
	}
}
