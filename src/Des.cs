using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts one line of the local settings and contacts files: DES of its UTF-8 text, as base64 so
/// that a line stays one line.
/// </summary>
public class Des
{
	private static readonly byte[] KEY = { 0x5A, 0x31, 0xC7, 0x08, 0x9E, 0x44, 0xB2, 0x6D };
	private static readonly byte[] IV = { 0x17, 0xE3, 0x52, 0xA9, 0x0C, 0x7B, 0xD4, 0x38 };

	private DES m_des = DES.Create();

	private static Des m_instance;
	public static Des instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new Des();
			}
			return m_instance;
		}
	}

	public string Encrypt(string str)
	{
		byte[] data = Encoding.UTF8.GetBytes(str);
		return Convert.ToBase64String(m_des.CreateEncryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length));
	}

	public string Decrypt(string str)
	{
		byte[] data = Convert.FromBase64String(str);
		return Encoding.UTF8.GetString(m_des.CreateDecryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length));
	}
}
