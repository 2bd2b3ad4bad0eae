// Stand-in for the Unity engine (UnityEngine.dll): the part of the engine that runs the game.
// `Engine` is the only class here that the scripts never call: the player and the tests use it to
// register scene builders, build scene objects, run frames and give input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame adds this fixed step to Time.s_time, so engine time never follows the real
		/// clock, unlike Unity, where Time.time grows with the real time that passes between
		/// frames.
		/// </summary>
		public static float DeltaTime = 1f / 30f;
		// When set (tests), a frame first waits for the replies to every request, so the network
		// takes no time on the engine clock.
		public static bool WaitForNetwork;
		public static TextWriter Out = Console.Out;
		public static event Action<string> Logged;

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<(Object obj, float at)> s_destroy = new List<(Object, float)>();
		private static readonly List<(MonoBehaviour mb, string method, float at)> s_invokes = new List<(MonoBehaviour, string, float)>();
		private static readonly List<(string obj, string method, string arg)> s_posted = new List<(string, string, string)>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
		private static readonly Dictionary<(GameObject, int), string> s_typed = new Dictionary<(GameObject, int), string>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static List<Component> s_pendingAwake;
		private static bool s_template;
		private static bool s_backGiven;
		internal static bool s_backThisFrame;
		internal static string s_pendingLevel;
		private static readonly object s_lock = new object();

		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public const int MaxWiringDepth = 6;

		static Engine()
		{
			AppDomain.CurrentDomain.AssemblyLoad += (s, e) => HookNative(e.LoadedAssembly);
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				HookNative(a);
		}

		// ---- output ----

		public static void Print(string line)
		{
			lock (s_lock)
			{
				Out.WriteLine(line);
				Out.Flush();
			}
			Logged?.Invoke(line);
		}

		// One line: the exception and the script line it came from.
		internal static void PrintException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault(l => l.Contains(" in ")) ?? "";
			Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + at.Trim());
		}

		// ---- scenes and frames ----

		public static void RegisterScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		// Forgets every object and all engine state: a fresh start for a test.
		public static void Reset(int seed)
		{
			foreach (GameObject go in s_objects.ToArray())
				go.m_destroyed = true;
			s_objects.Clear();
			s_coroutines.Clear();
			s_destroy.Clear();
			s_invokes.Clear();
			lock (s_lock)
				s_posted.Clear();
			s_typed.Clear();
			s_resources.Clear();
			s_pendingLevel = null;
			s_backGiven = false;
			s_backThisFrame = false;
			TouchScreenKeyboard.s_open = null;
			Application.s_loadedLevelName = "";
			Time.s_time = 0f;
			Time.s_frameCount = 0;
			// The random sequence repeats for a given seed after Reset, while Unity seeds its
			// generator differently on each run.
			Random.s_random = new System.Random(seed);
			PlayerPrefs.Forget();
		}

		// Loads a scene at once (the first scene of a run).
		public static void LoadFirst(string name)
		{
			s_pendingLevel = name;
			LoadPendingLevel();
		}

		/// <summary>
		/// No FixedUpdate is ever called, and OnGUI runs once per behaviour per frame, unlike
		/// Unity, which calls FixedUpdate on its own fixed timestep and OnGUI several times a
		/// frame, once per GUI event.
		/// </summary>
		public static void Frame()
		{
			if (WaitForNetwork)
			{
				DateTime limit = DateTime.UtcNow.AddSeconds(10);
				while ((WWW.s_pending > 0 || s_coroutines.Any(c => c.m_wait is WWW w && !w.isDone)) && DateTime.UtcNow < limit)
					System.Threading.Thread.Sleep(1);
			}
			Time.s_frameCount++;
			Time.s_time += DeltaTime;
			s_backThisFrame = s_backGiven;
			s_backGiven = false;

			List<(string obj, string method, string arg)> posted;
			lock (s_lock)
			{
				posted = new List<(string, string, string)>(s_posted);
				s_posted.Clear();
			}
			foreach (var p in posted)
			{
				GameObject target = GameObject.Find(p.obj);
				if (target == null)
					Print("Error: SendMessage target not found: " + p.obj);
				else
					SendMessage(target, p.method, p.arg, true);
			}

			foreach (var inv in s_invokes.Where(i => i.at <= Time.s_time).ToList())
			{
				s_invokes.Remove(inv);
				if (inv.mb != null && inv.mb.gameObject.activeInHierarchy)
					Call(inv.mb, inv.method, null);
			}

			List<Behaviour> behaviours = ActiveBehaviours();
			foreach (Behaviour b in behaviours)
			{
				if (!b.m_started && Runnable(b))
				{
					b.m_started = true;
					object r = CallMessage(b, "Start");
					if (r is IEnumerator e && b is MonoBehaviour mb)
						StartCoroutine(mb, e);
				}
			}
			foreach (Behaviour b in behaviours)
			{
				if (b.m_started && Runnable(b))
					CallMessage(b, "Update");
			}
			RunCoroutines(false);
			foreach (Behaviour b in behaviours)
			{
				if (b.m_started && Runnable(b))
					CallMessage(b, "LateUpdate");
			}
			foreach (Behaviour b in behaviours)
			{
				if (b.m_started && Runnable(b))
				{
					GUI.s_owner = b.gameObject;
					GUI.s_control = 0;
					CallMessage(b, "OnGUI");
				}
			}
			RunCoroutines(true);

			foreach (var d in s_destroy.Where(d => d.at <= Time.s_time).ToList())
			{
				s_destroy.Remove(d);
				DestroyNow(d.obj);
			}
			LoadPendingLevel();
		}

		// Runs frames on the engine clock, without waiting for real time.
		public static void RunSeconds(float seconds)
		{
			float end = Time.s_time + seconds;
			while (Time.s_time < end)
				Frame();
		}

		// Runs frames until the condition holds (true) or the engine time is up (false).
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			float end = Time.s_time + seconds;
			while (!condition())
			{
				if (Time.s_time >= end)
					return false;
				Frame();
			}
			return true;
		}

		private static void LoadPendingLevel()
		{
			string level = s_pendingLevel;
			if (level == null)
				return;
			s_pendingLevel = null;
			if (!s_scenes.TryGetValue(level, out Action build))
			{
				Print("Error: Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.parent == null && !go.m_keep)
					DestroyNow(go);
			}
			Application.s_loadedLevelName = level;
			build();
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			if (s_template)
				return;
			go.m_live = true;
			s_objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return s_objects.Where(o => !o.m_destroyed).ToArray();
		}

		public static IEnumerable<GameObject> Objects
		{
			get { return LiveObjects(); }
		}

		public static string PathOf(GameObject go)
		{
			Transform p = go.transform.parent;
			return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
		}

		internal static bool Matches(GameObject go, string nameOrPath, bool suffix)
		{
			if (!nameOrPath.Contains('/'))
				return go.name == nameOrPath;
			string path = PathOf(go);
			return path == nameOrPath.TrimStart('/') || (suffix && path.EndsWith("/" + nameOrPath));
		}

		// The newest active object with this name, or whose path ends with this path; "NAME#N" is
		// the N-th of them (from 0, in the order of Objects), e.g. a list's cell.
		public static GameObject Find(string nameOrPath)
		{
			int hash = nameOrPath.LastIndexOf('#');
			if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out int n))
				return LiveObjects().Where(go => go.activeInHierarchy && Matches(go, nameOrPath.Substring(0, hash), true)).ElementAtOrDefault(n);
			return LiveObjects().LastOrDefault(go => go.activeInHierarchy && Matches(go, nameOrPath, true));
		}

		private static List<Behaviour> ActiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.activeInHierarchy)
					list.AddRange(go.m_components.OfType<Behaviour>());
			}
			return list;
		}

		private static bool Runnable(Behaviour b)
		{
			return !b.m_destroyed && b.enabled && b.m_awoken && b.gameObject.activeInHierarchy;
		}

		internal static void ComponentAdded(Component c)
		{
			if (!c.gameObject.m_live)
				return;
			if (s_pendingAwake != null)
				s_pendingAwake.Add(c);
			else
				Wake(c);
		}

		// Awake, then OnEnable, once the object is active.
		private static void Wake(Component c)
		{
			if (!(c is Behaviour b) || c.m_destroyed || !c.gameObject.activeInHierarchy)
				return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				CallMessage(b, "Awake");
			}
			if (b.enabled && !b.m_onEnableCalled && !b.m_destroyed)
			{
				b.m_onEnableCalled = true;
				CallMessage(b, "OnEnable");
			}
		}

		private static void Sleep(Behaviour b)
		{
			if (b.m_onEnableCalled)
			{
				b.m_onEnableCalled = false;
				CallMessage(b, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.m_live || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				Wake(b);
			else
				Sleep(b);
		}

		// Activation wakes the object and its children; deactivation disables them and ends
		// their coroutines, as in Unity.
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!go.m_live || wasActive == go.activeInHierarchy)
				return;
			foreach (Transform t in Descendants(go.transform))
			{
				foreach (Component c in t.gameObject.m_components.ToArray())
				{
					if (!(c is Behaviour b))
						continue;
					if (go.activeInHierarchy)
					{
						Wake(b);
					}
					else
					{
						Sleep(b);
						if (b is MonoBehaviour mb)
							StopCoroutines(mb);
					}
				}
			}
		}

		private static List<Transform> Descendants(Transform t)
		{
			List<Transform> list = new List<Transform> { t };
			for (int i = 0; i < list.Count; ++i)
				list.AddRange(list[i].m_children);
			return list;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if ((object)obj != null)
				s_destroy.Add((obj, Time.s_time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed)
				return;
			if (obj is GameObject go)
			{
				List<Transform> all = Descendants(go.transform);
				foreach (Transform t in all)
				{
					foreach (Component c in t.gameObject.m_components)
						EndComponent(c);
				}
				foreach (Transform t in all)
					t.gameObject.m_destroyed = true;
				go.transform.m_parent?.m_children.Remove(go.transform);
				s_objects.RemoveAll(o => o.m_destroyed);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				EndComponent(c);
				c.gameObject.m_components.Remove(c);
			}
			else
			{
				// A Transform falls through to here and is only marked destroyed, while Unity
				// refuses to destroy a Transform and logs an error instead.
				obj.m_destroyed = true;
			}
		}

		private static void EndComponent(Component c)
		{
			if (c.m_destroyed)
				return;
			if (c is Behaviour b)
			{
				if (b.gameObject.m_live && b.gameObject.activeInHierarchy)
					Sleep(b);
				if (b.m_awoken)
					CallMessage(b, "OnDestroy");
				if (b is MonoBehaviour mb)
					StopCoroutines(mb);
			}
			c.m_destroyed = true;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (s_methods.TryGetValue((type, name, args), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			}
			s_methods[(type, name, args)] = found;
			return found;
		}

		private static object CallMessage(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			return m == null ? null : Invoke(m, c, null);
		}

		private static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				PrintException(e.InnerException);
				return null;
			}
		}

		// Calls the method on the component, with the argument converted to its parameter type.
		internal static bool Call(Component c, string method, object arg)
		{
			MethodInfo m = arg == null ? FindMethod(c.GetType(), method, 0) : null;
			MethodInfo m1 = m == null ? FindMethod(c.GetType(), method, 1) : null;
			if (m == null && m1 == null)
				m = FindMethod(c.GetType(), method, 0);
			if (m != null)
			{
				Invoke(m, c, null);
				return true;
			}
			m = m1;
			if (m == null)
				return false;
			Type p = m.GetParameters()[0].ParameterType;
			object value = arg == null || p.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p);
			Invoke(m, c, new[] { value });
			return true;
		}

		internal static void SendMessage(GameObject go, string method, object arg, bool withArg)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour && !c.m_destroyed)
					received |= Call(c, method, withArg ? arg : null);
			}
			if (!received)
				Print("Error: SendMessage " + method + " has no receiver!");
		}

		internal static void Invoke(MonoBehaviour mb, string method, float delay)
		{
			s_invokes.Add((mb, method, Time.s_time + delay));
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner };
			if (!owner.gameObject.activeInHierarchy)
			{
				Print("Error: Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.m_done = true;
				return co;
			}
			co.m_stack.Push(routine);
			Step(co);
			if (!co.m_done)
				s_coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (co.m_owner == (object)mb)
					co.m_stopped = true;
			}
		}

		// Runs the coroutine up to its next yield, and notes what it waits for.
		private static void Step(Coroutine co)
		{
			while (co.m_stack.Count > 0)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					PrintException(e);
					co.m_done = true;
					return;
				}
				if (!more)
				{
					co.m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				co.m_wait = y;
				co.m_frame = Time.s_frameCount;
				if (y is WaitForSeconds w)
					co.m_resumeAt = Time.s_time + w.m_seconds;
				return;
			}
			co.m_done = true;
		}

		private static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_wait;
			if (w is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || Time.s_frameCount <= co.m_frame)
				return false;
			if (w is WaitForSeconds)
				return Time.s_time >= co.m_resumeAt - 1e-4f;
			if (w is WWW www)
				return www.isDone;
			if (w is Coroutine other)
				return other.m_done || other.m_stopped;
			return true;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_stopped || co.m_owner == null || !co.m_owner.gameObject.activeInHierarchy)
				{
					co.m_stopped = true;
					continue;
				}
				if (!co.m_done && Ready(co, endOfFrame))
					Step(co);
			}
			s_coroutines.RemoveAll(c => c.m_done || c.m_stopped);
		}

		// ---- building, instantiating and inspector wiring ----

		// Builds a live scene object from a prefab description (first line: the root's components;
		// then "childPath: Components" lines), wires its fields and wakes it.
		public static GameObject Build(string name, string description)
		{
			return WithPending(list =>
			{
				GameObject root = Parse(name, description, true);
				Wire(root);
				return root;
			});
		}

		// Components added while making objects wake together at the end, after the wiring.
		private static T WithPending<T>(Func<List<Component>, T> make)
		{
			bool outer = s_pendingAwake == null;
			if (outer)
				s_pendingAwake = new List<Component>();
			List<Component> list = s_pendingAwake;
			T result = make(list);
			if (outer)
			{
				s_pendingAwake = null;
				foreach (Component c in list)
					Wake(c);
			}
			return result;
		}

		private static GameObject Parse(string name, string description, bool live)
		{
			bool was = s_template;
			s_template = !live;
			try
			{
				string[] lines = description.Replace("\r", "").Split('\n');
				GameObject root = new GameObject(name);
				AddComponents(root, lines[0]);
				foreach (string line in lines.Skip(1))
				{
					int colon = line.IndexOf(':');
					if (colon < 0)
						continue;
					Transform t = root.transform;
					foreach (string part in line.Substring(0, colon).Trim().Split('/'))
					{
						Transform child = t.Find(part);
						if (child == null)
						{
							child = new GameObject(part).transform;
							child.SetParent(t, false);
						}
						t = child;
					}
					AddComponents(t.gameObject, line.Substring(colon + 1));
				}
				return root;
			}
			finally
			{
				s_template = was;
			}
		}

		private static void AddComponents(GameObject go, string names)
		{
			foreach (string n in names.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Type type = FindType(n);
				if (type == null)
					Print("Error: unknown component " + n + " on " + go.name);
				else if (go.GetComponent(type) == null || type == typeof(Transform))
					go.AddComponent(type);
			}
		}

		private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		private static bool s_loadedScripts;

		public static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out Type t))
				return t;
			if (!s_loadedScripts)
			{
				s_loadedScripts = true;
				try
				{
					foreach (AssemblyName r in Assembly.Load(new AssemblyName("Assembly-CSharp")).GetReferencedAssemblies())
						Assembly.Load(r);
				}
				catch (IOException)
				{
				}
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					break;
				t = null;
			}
			if (t != null)
				s_types[name] = t;
			return t;
		}

		internal static Object Instantiate(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// An asset, or any object that is neither a GameObject nor a component, is returned
			// itself and not copied, unlike Unity, whose Instantiate returns a new copy of it.
			if (source == null)
				return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = WithPending(list =>
			{
				GameObject copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				if (parent != null)
					copy.transform.SetParent(parent, false);
				foreach (KeyValuePair<Object, Object> kv in map.ToArray())
				{
					if (kv.Key is Component from && !(from is Transform))
					{
						CopyFields(from, (Component)kv.Value, map);
						list.Add((Component)kv.Value);
					}
				}
				Wire(copy);
				return copy;
			});
			return original is Component oc ? map[oc] : clone;
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_activeSelf = source.m_activeSelf;
			copy.m_depth = source.m_depth;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform st = source.transform;
			copy.transform.localPosition = st.localPosition;
			copy.transform.localScale = st.localScale;
			copy.transform.localRotation = st.localRotation;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_gameObject = copy;
				copy.m_components.Add(nc);
				if (nc is Behaviour nb && c is Behaviour ob)
					nb.enabled = ob.enabled;
				map[c] = nc;
			}
			foreach (Transform child in st.m_children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		private static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
						yield return f;
				}
			}
		}

		// Copies the serialized fields: object references inside the copied tree point at the
		// copies; values are copied; other reference types keep the new component's own.
		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Lists and serializable class fields are therefore not copied, unlike Unity, whose
			// Instantiate copies every serialized field, these included.
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object v = f.GetValue(from);
				Type ft = f.FieldType;
				if (typeof(Object).IsAssignableFrom(ft))
				{
					f.SetValue(to, v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v);
				}
				else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && v is Array src)
				{
					Array dst = Array.CreateInstance(ft.GetElementType(), src.Length);
					for (int i = 0; i < src.Length; ++i)
						dst.SetValue(src.GetValue(i) is Object o2 && map.TryGetValue(o2, out Object m2) ? m2 : src.GetValue(i), i);
					f.SetValue(to, dst);
				}
				else if (ft.IsValueType || ft == typeof(string))
				{
					f.SetValue(to, v);
				}
			}
		}

		private static bool IsEngineOrKit(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return asm == "UnityEngine" || asm == "EZGUI";
		}

		private static bool IsAsset(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && t != typeof(Object) && !t.IsAbstract;
		}

		private static bool IsWirable(Type t)
		{
			return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component));
		}

		/// <summary>
		/// Serialized GameObject, component and asset fields that are still null get filled here,
		/// which Unity never does: there a field keeps the reference saved with the scene or
		/// prefab, or stays null.
		/// </summary>
		private static void Wire(GameObject root)
		{
			foreach (Transform t in Descendants(root.transform))
			{
				foreach (Component c in t.gameObject.m_components.ToArray())
				{
					if (!IsEngineOrKit(c.GetType()))
						WireComponent(c);
				}
			}
		}

		private static void WireComponent(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (IsAsset(ft) && (v == null || (v is Object ov && ov == null)))
				{
					Object asset = (Object)Activator.CreateInstance(ft, true);
					asset.name = f.Name;
					f.SetValue(c, asset);
				}
				else if (IsWirable(ft) && (v == null || (Object)v == null))
				{
					object o = Resolve(c, f.Name, ft);
					if (o != null)
						f.SetValue(c, o);
				}
				else if (ft.IsArray && IsWirable(ft.GetElementType()) && v is Array arr)
				{
					for (int i = 0; i < arr.Length; ++i)
					{
						if (arr.GetValue(i) == null || (Object)arr.GetValue(i) == null)
						{
							object o = Resolve(c, f.Name + "_" + i, ft.GetElementType());
							if (o != null)
								arr.SetValue(o, i);
						}
					}
				}
			}
		}

		private static object Pick(GameObject go, Type type)
		{
			if (type == typeof(GameObject))
				return go;
			if (type == typeof(Transform))
				return go.transform;
			Component found = go.GetComponent(type);
			if (found == null && !type.IsAbstract)
				found = go.AddComponent(type);
			return found;
		}

		// A child of that name; else a kit control of just that type beside the owner (a list
		// cell's own item); else the component on an ancestor or a scene root; else a new child
		// named after the field, carrying the component and an Animation.
		private static object Resolve(Component owner, string name, Type type)
		{
			Transform own = owner.transform;
			foreach (Transform t in Descendants(own).Skip(1))
			{
				if (t.gameObject.name == name)
					return Pick(t.gameObject, type);
			}
			Component beside = type.Assembly.GetName().Name == "EZGUI" ? owner.gameObject.GetComponent(type) : null;
			if (beside != null && beside.GetType() == type)
				return beside;
			if (type != typeof(GameObject) && type != typeof(Transform) && !IsEngineOrKit(type))
			{
				for (Transform p = own; p != null; p = p.m_parent)
				{
					Component c = p.gameObject.GetComponent(type);
					if (c != null && c != owner)
						return c;
				}
				foreach (GameObject go in s_objects)
				{
					if (go.transform.parent == null && !go.m_destroyed && go.GetComponent(type) is Component rc && rc != owner)
						return rc;
				}
			}
			if (owner.gameObject.m_depth >= MaxWiringDepth || type.IsAbstract)
				return null;
			// Where Unity would leave the field null, a new child object is made to fill it, and
			// MaxWiringDepth limits how deep such children can nest.
			GameObject child = new GameObject(name);
			child.m_depth = owner.gameObject.m_depth + 1;
			child.transform.SetParent(own, false);
			child.AddComponent<Animation>();
			object result = Pick(child, type);
			Wire(child);
			return result;
		}

		// ---- resources ----

		internal static Object LoadResource(string path)
		{
			if (s_resources.TryGetValue(path, out Object cached))
				return cached;
			string full = Path.Combine(ResourcesPath, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			Object result = null;
			if (file != null)
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".prefab")
					result = Parse(Path.GetFileName(full), File.ReadAllText(file), false);
				else if (ext == ".txt")
					result = new TextAsset { m_text = File.ReadAllText(file) };
				else if (ext == ".png" || ext == ".jpg")
					result = new Texture2D();
				else
					result = new AudioClip();
				result.name = Path.GetFileName(full);
			}
			s_resources[path] = result;
			return result;
		}

		// ---- input ----

		// A tap: the Unity click messages, which the UI kit's controls take as their tap.
		public static void Tap(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour && !c.m_destroyed)
					Call(c, "OnMouseDown", null);
			}
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour && !c.m_destroyed)
					Call(c, "OnMouseUpAsButton", null);
			}
		}

		public static void Type(GameObject go, int control, string text)
		{
			s_typed[(go, control)] = text;
		}

		internal static string TakeTyped(GameObject owner, int control)
		{
			if (owner == null || !s_typed.TryGetValue((owner, control), out string text))
				return null;
			s_typed.Remove((owner, control));
			return text;
		}

		// Types into the open on-screen keyboard and closes it; false when none is open.
		public static bool Keyboard(string text)
		{
			TouchScreenKeyboard kb = TouchScreenKeyboard.s_open;
			if (kb == null)
				return false;
			kb.text = text;
			kb.done = true;
			kb.active = false;
			TouchScreenKeyboard.s_open = null;
			return true;
		}

		public static void Back()
		{
			s_backGiven = true;
		}

		public static void Send(GameObject go, string method, string arg)
		{
			SendMessage(go, method, arg, arg != null);
		}

		// A message from the native side (UnitySendMessage): delivered on the next frame.
		public static void Post(string objectName, string method, string arg)
		{
			lock (s_lock)
				s_posted.Add((objectName, method, arg));
		}

		// ---- the app's own native side: DllImport("__Internal") is the store stand-in ----

		private static readonly HashSet<Assembly> s_hooked = new HashSet<Assembly>();
		private static IntPtr s_store;

		private static void HookNative(Assembly a)
		{
			if (a.GetName().Name != "Assembly-CSharp")
				return;
			lock (s_hooked)
			{
				if (!s_hooked.Add(a))
					return;
			}
			// Unity treats "__Internal" as functions linked into the app's own binary, while here
			// every such import of the script assembly resolves to libstore.so.
			NativeLibrary.SetDllImportResolver(a, (name, asm, path) => name == "__Internal" ? StoreLibrary() : IntPtr.Zero);
		}

		public static IntPtr StoreLibrary()
		{
			if (s_store == IntPtr.Zero)
			{
				s_store = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libstore.so"));
				unsafe
				{
					delegate* unmanaged<IntPtr, IntPtr, IntPtr, void> send = &FromNative;
					var init = (delegate* unmanaged<delegate* unmanaged<IntPtr, IntPtr, IntPtr, void>, void>)NativeLibrary.GetExport(s_store, "store_init");
					init(send);
				}
			}
			return s_store;
		}

		[UnmanagedCallersOnly]
		private static void FromNative(IntPtr obj, IntPtr method, IntPtr arg)
		{
			Post(Marshal.PtrToStringUTF8(obj), Marshal.PtrToStringUTF8(method), Marshal.PtrToStringUTF8(arg));
		}
	}
}
