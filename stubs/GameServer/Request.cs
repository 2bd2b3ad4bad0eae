// Stand-in for the game server: the fields of a form post (url-encoded or multipart).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace GameServer
{
	public class Request
	{
		public readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>();

		public Request(HttpListenerRequest request)
		{
			MemoryStream stream = new MemoryStream();
			request.InputStream.CopyTo(stream);
			byte[] body = stream.ToArray();
			string type = request.ContentType ?? "";
			if (type.StartsWith("multipart/form-data"))
				ReadMultipart(body, "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"'));
			else
			{
				var query = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
				foreach (string key in query.AllKeys)
					if (key != null)
						m_fields[key] = query[key];
			}
		}

		public string Str(string name)
		{
			string value;
			return m_fields.TryGetValue(name, out value) ? value : "";
		}

		public int Int(string name)
		{
			int value;
			int.TryParse(Str(name), out value);
			return value;
		}

		public long Long(string name)
		{
			long value;
			long.TryParse(Str(name), out value);
			return value;
		}

		// Each part: headers naming the field (and a file name for binary data), a blank line, the value.
		private void ReadMultipart(byte[] body, string boundary)
		{
			string text = Encoding.Latin1.GetString(body);
			foreach (string part in text.Split(boundary))
			{
				int split = part.IndexOf("\r\n\r\n");
				if (split < 0)
					continue;
				string head = part.Substring(0, split);
				int at = head.IndexOf("name=");
				if (at < 0)
					continue;
				string name = head.Substring(at + 5).Split(';', '\r')[0].Trim('"');
				byte[] value = Encoding.Latin1.GetBytes(part.Substring(split + 4, part.Length - split - 6));
				if (head.Contains("filename="))
					m_files[name] = value;
				else
					m_fields[name] = Encoding.UTF8.GetString(value);
			}
		}
	}
}
