// The base of every test: the server stand-in runs in-process, and each test starts the game
// afresh (engine, the scripts' static state, a new data folder) and drives it through the
// player's command reader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly GameServer.Server Server = StartServer();
	protected readonly Commands Cmd = new Commands { Out = new StringWriter() };
	protected readonly List<string> Log = new List<string>();
	private readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	private static GameServer.Server StartServer()
	{
		GameServer.Server server = new GameServer.Server();
		server.Start();
		return server;
	}

	protected GameTest()
	{
		Server.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_dataPath);
		Engine.Reset(1);
		ResetScriptStatics();
		Engine.WaitForNetwork = true;
		Engine.Out = TextWriter.Null;
		Engine.Logged += OnLogged;
		Scenes.Register();
	}

	public void Dispose()
	{
		Engine.Logged -= OnLogged;
		Engine.Reset(1);
		try
		{
			Directory.Delete(m_dataPath, true);
		}
		catch (IOException)
		{
		}
	}

	private void OnLogged(string line)
	{
		Log.Add(line);
	}

	// The scripts keep state in statics (GlobalMgr, Setting, ...): each test starts from their
	// first values, taken before any test ran.
	private static readonly List<(FieldInfo field, object value)> s_statics = TakeStatics();

	private static List<(FieldInfo, object)> TakeStatics()
	{
		List<(FieldInfo, object)> list = new List<(FieldInfo, object)>();
		foreach (Type t in typeof(GlobalMgr).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
					list.Add((f, Copy(f.GetValue(null))));
			}
		}
		return list;
	}

	private static object Copy(object value)
	{
		return value is Array a ? a.Clone() : value;
	}

	private static void ResetScriptStatics()
	{
		foreach ((FieldInfo field, object value) in s_statics)
			field.SetValue(null, Copy(value));
	}

	// A new start of the game on the same device: the data folder (settings, player prefs) stays.
	protected static void Restart()
	{
		Engine.Reset(1);
		ResetScriptStatics();
	}

	// Runs each command line, then a frame.
	protected void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Cmd.Execute(line);
			Engine.Frame();
		}
	}

	protected static bool Until(Func<bool> condition, float seconds = 30f)
	{
		return Engine.RunUntil(condition, seconds);
	}

	protected static string Screen
	{
		get { return Commands.List(); }
	}

	protected static bool Shows(string text)
	{
		return Screen.Contains(text);
	}

	protected static GameServer.Member Member(long no)
	{
		return Server.m_state.Find(no);
	}

	protected static bool InScene(string name)
	{
		return Application.loadedLevelName == name;
	}

	protected static bool Active(string name)
	{
		return Engine.Find(name) != null;
	}

	protected static T Find<T>(string name) where T : Component
	{
		GameObject go = Engine.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	protected static string Text(string name)
	{
		return Find<SpriteText>(name)?.Text;
	}

	// The popup message shown last (the small common popup's text).
	protected static string PopupText
	{
		get { return Find<SpriteText>("Popup/m_txt1")?.Text; }
	}

	// Picks row n of the open scroll selector.
	protected void Pick(int n)
	{
		Assert.True(Until(() => Active("prefUIScrollSelectorCell(Clone)#" + n)), "no selector" + Tail);
		Do("tap prefUIScrollSelectorCell(Clone)#" + n, "send prefUIScrollSelector(Clone) OnOK");
		Engine.RunSeconds(0.5f);
	}

	protected static string Msg(int code)
	{
		return Tools.GetErrorMsg(code);
	}

	// The last lines that the game printed, for a failure's message.
	protected string Tail
	{
		get { return "\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 30))); }
	}

	// Launch: from the logo to Intro.
	protected void Launch()
	{
		Engine.LoadFirst("Logo");
		Assert.True(Until(() => InScene("Intro")), "Intro did not open" + Tail);
		Engine.RunSeconds(4f);
	}

	// Log in with the login popup, as a user types it.
	protected void Login(string id, string password)
	{
		Do("send IntroMgr OnShowLogin", "wait 1", "type PopupLogin 0 " + id, "type PopupLogin 1 " + password, "send PopupLogin OnLogin");
		Engine.RunSeconds(1f);
	}

	// From the logo to the lobby as the demo member.
	protected void EnterLobby(string id = "test01@example.com", string password = "123456")
	{
		Launch();
		Login(id, password);
		Assert.True(Until(() => Engine.Find("IntroMgr/m_btnGoNext") != null), "login failed: " + PopupText + Tail);
		Do("send IntroMgr GetItemTable");
		Assert.True(Until(() => InScene("Lobby")), "the lobby did not open" + Tail);
		Engine.RunSeconds(2f);
	}
}
