// Stand-in for the Unity engine (UnityEngine.dll): WWW and WWWForm over real HTTP (HttpClient).
// A coroutine that yields a WWW resumes once it is done. file:// addresses read the local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's WWWForm and WWW on HttpClient, counting requests not yet answered in
	/// s_pending.
	/// </summary>
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		internal readonly List<KeyValuePair<string, byte[]>> m_files = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			// The encoding argument is ignored and fields always go out as UTF-8, unlike Unity,
			// which encodes with e.
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			m_files.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
		}
	}

	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private readonly Task m_task;
		private byte[] m_bytes = new byte[0];
		private string m_error;
		private Texture2D m_texture;
		// Requests not yet answered: with Engine.WaitForNetwork a frame waits for them too.
		internal static int s_pending;

		public string url { get; private set; }

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Interlocked.Increment(ref s_pending);
			m_task = Fetch(url, form);
		}

		private async Task Fetch(string address, WWWForm form)
		{
			try
			{
				if (address.StartsWith("file://"))
				{
					m_bytes = await File.ReadAllBytesAsync(address.Substring(7));
					return;
				}
				HttpResponseMessage response;
				if (form == null)
				{
					response = await s_client.GetAsync(address);
				}
				else if (form.m_files.Count == 0)
				{
					response = await s_client.PostAsync(address, new FormUrlEncodedContent(form.m_fields));
				}
				else
				{
					MultipartFormDataContent content = new MultipartFormDataContent();
					foreach (KeyValuePair<string, string> f in form.m_fields)
						content.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
					foreach (KeyValuePair<string, byte[]> f in form.m_files)
						content.Add(new ByteArrayContent(f.Value), f.Key, f.Key + ".dat");
					response = await s_client.PostAsync(address, content);
				}
				m_bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode)
					m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_error = e.InnerException?.Message ?? e.Message;
			}
			finally
			{
				Interlocked.Decrement(ref s_pending);
			}
		}

		public bool isDone { get { return m_task.IsCompleted; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// A picture with the size that its PNG or JPEG header gives.
		public Texture2D texture
		{
			get
			{
				if (m_texture == null && isDone)
				{
					m_texture = new Texture2D();
					ReadImageSize(m_bytes, m_texture);
				}
				return m_texture;
			}
		}

		private static void ReadImageSize(byte[] b, Texture2D tex)
		{
			if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P')
			{
				tex.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
				tex.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				return;
			}
			for (int i = 2; b.Length > 1 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < b.Length; )
			{
				int marker = b[i + 1];
				if (marker == 0xC0 || marker == 0xC2)
				{
					tex.height = b[i + 5] << 8 | b[i + 6];
					tex.width = b[i + 7] << 8 | b[i + 8];
					return;
				}
				i += 2 + (b[i + 2] << 8 | b[i + 3]);
			}
		}

		/// <summary>
		/// Does nothing here, whereas Unity's Dispose aborts an unfinished download and frees the
		/// request.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
