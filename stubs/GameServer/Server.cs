// Stand-in for the game server: HttpListener on this machine (the GAME_SERVER host, 127.0.0.1 by
// default) with the web service pages (21001), the photo upload and photo files (20080) and the
// promo flags (3905), answered from a State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		public static readonly int[] PORTS = { 21001, 20080, 3905 };

		private readonly List<HttpListener> m_listeners = new List<HttpListener>();
		private readonly Dictionary<string, Func<State, Request, string>> m_pages = Pages.Map();
		private readonly string m_dataPath = Path.Combine(AppContext.BaseDirectory, "ServerData");

		public State m_state;

		// The code of the last SMS that the join or phone pages sent.
		public string LastSmsCode { get { return m_state.m_lastSmsCode; } }

		public void Start()
		{
			Reset();
			foreach (int port in PORTS)
			{
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://" + ServerInfo.HOST + ":" + port + "/");
				listener.Start();
				m_listeners.Add(listener);
				Task.Run(() => Loop(listener));
			}
		}

		public void Stop()
		{
			foreach (HttpListener listener in m_listeners)
				listener.Close();
			m_listeners.Clear();
		}

		// Back to the demo members and lists of ServerData.
		public void Reset()
		{
			lock (this)
				m_state = new State(m_dataPath);
		}

		private async Task Loop(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("server: " + context.Request.Url.AbsolutePath + ": " + e);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		private void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			byte[] body;
			lock (this)
			{
				Func<State, Request, string> page;
				if (m_pages.TryGetValue(path, out page))
					body = Encoding.UTF8.GetBytes(page(m_state, new Request(context.Request)));
				else if (path == "/isshow")
					body = Encoding.UTF8.GetBytes(m_state.List("isshow.json"));
				else if (path.StartsWith("/data/"))
					body = m_state.GetPhotoFile(path);
				else
					body = null;
			}
			if (body == null)
			{
				context.Response.StatusCode = 404;
				return;
			}
			context.Response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
