// Stand-in for the Unity engine (UnityEngine.dll): clock, log, application, preferences,
// resources, input, coroutine yields, IMGUI text fields and the on-screen keyboard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's runtime statics with fixed or Engine-supplied values, a PlayerPrefs kept in
	/// a file, and text controls numbered per OnGUI call.
	/// </summary>
	public static class Time
	{
		internal static float s_time;
		internal static int s_frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return Engine.DeltaTime; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Always 640 by 960 here, whereas Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Engine.Print("Error: " + message);
		}

		public static void LogException(Exception e)
		{
			Engine.PrintException(e);
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		internal static string s_loadedLevelName = "";

		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static int targetFrameRate { get; set; }

		public static NetworkReachability internetReachability
		{
			// Always the local network here, whatever the real connection, unlike Unity.
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		// GAME_DATA_PATH, default ./data
		public static string persistentDataPath
		{
			get
			{
				string path = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.s_pendingLevel = name;
		}

		public static void OpenURL(string url)
		{
			// Only prints the address, whereas Unity opens it in the browser.
			Engine.Print("OpenURL: " + url);
		}
	}

	// Kept in a file under persistentDataPath, one key=value a line.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
								s_values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
						}
					}
				}
				return s_values;
			}
		}

		internal static void Forget()
		{
			s_values = null;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			// Every set rewrites the whole file at once, whereas Unity writes PlayerPrefs to disk
			// only on Save or on quit.
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? ""));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.LoadResource(path);
		}
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			// Clears nothing and always reports success, unlike Unity, which deletes the cached
			// downloads.
			return true;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	public static class SystemInfo
	{
		// DEVICE_ID names the device; else one id is made and kept with the player prefs.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable("DEVICE_ID");
				if (!string.IsNullOrEmpty(id))
					return id;
				id = PlayerPrefs.GetString("__device_id", "");
				if (id.Length == 0)
				{
					id = Guid.NewGuid().ToString("N");
					PlayerPrefs.SetString("__device_id", id);
				}
				return id;
			}
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.s_backThisFrame;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_resumeAt;
		internal int m_frame;
		internal bool m_done;
		internal bool m_stopped;
	}

	public enum TouchScreenKeyboardType
	{
		Default
	}

	// The keyboard that Engine.Keyboard types into.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_open;

		public string text { get; set; }
		public bool done { get; internal set; }
		public bool wasCanceled { get; internal set; }
		public bool active { get; set; } = true;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			s_open = new TouchScreenKeyboard { text = text };
			return s_open;
		}
	}

	// IMGUI: inside one OnGUI call the text controls are numbered from 0 in call order. A control
	// returns the text typed into its number (once), else the value passed in, cut to the maximum.
	public class GUI
	{
		internal static GameObject s_owner;
		internal static int s_control;

		public static GUISkin skin { get; set; } = new GUISkin();

		public static string TextField(Rect position, string text)
		{
			return TextField(position, text, -1);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return Control(text, maxLength);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength)
		{
			return Control(password, maxLength);
		}

		public static string TextArea(Rect position, string text)
		{
			return TextArea(position, text, -1);
		}

		public static string TextArea(Rect position, string text, int maxLength)
		{
			return Control(text, maxLength);
		}

		private static string Control(string text, int maxLength)
		{
			int number = s_control++;
			string typed = Engine.TakeTyped(s_owner, number);
			string value = typed ?? text ?? "";
			return maxLength >= 0 && value.Length > maxLength ? value.Substring(0, maxLength) : value;
		}
	}
}
