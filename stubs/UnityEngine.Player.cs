// Stand-in for Unity's player: loads the placeholder scene (Data/Scene_FourInALine.scene, format in
// the scene file's own header), runs frames of simulated time (Start, Update, coroutines, Invoke,
// end-of-frame destroys) and turns a finger's actions (tap, hold, drag, keyboard, keys) into the
// inputs the scripts read. Used by the host program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Simulates Unity's player loop over a scene built from a text file. LoadScene, through
	/// Engine.Load, builds the objects and runs Awake and OnEnable. Each Frame then advances
	/// simulated time by a fixed step and runs, in order, pending Starts, Updates, coroutine steps,
	/// due Invokes, and at the end the queued destroys and any level reload. Tap, Hold, Drag, Key,
	/// Type and Cancel act as a user would: they call the target control's OnInput directly, with
	/// no hit test against the screen, and let frames pass after each action. Screen prints what is
	/// shown.
	/// </summary>
	public static class Player
	{
		/// <summary>
		/// Each frame is this fixed step of simulated time, scaled by Time.timeScale, so 30 frames
		/// make one second at scale 1. In Unity the step follows the real time the frame took.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		const int Settle = 10;
		static string dataFolder;

		/// <summary>
		/// Where the scene file is read from; by default the Data folder beside the stubs.
		/// </summary>
		public static string DataFolder
		{
			get { return dataFolder ?? Path.Combine(Path.GetDirectoryName(typeof(Player).Assembly.Location), "Data"); }
			set { dataFolder = value; }
		}

		/// <summary>
		/// Destroys everything (OnDisable, OnDestroy), resets time and loads the scene: Awake and
		/// OnEnable run now, Start on the first frame.
		/// </summary>
		public static void LoadScene()
		{
			Engine.Load(true);
		}

		/// <summary>
		/// One frame: waits for the web requests in flight, then Start, Update, coroutines,
		/// Invoke, end-of-frame destroys and a pending LoadLevel.
		/// </summary>
		public static void Frame()
		{
			// A frame blocks until the requests started before it finish, or until the 10 s limit
			// passes, so a yielded WWW is done by this frame's coroutine pass. Unity never blocks
			// a frame on a web request, which there can take many frames.
			WWW.WaitAll();
			Engine.frame++;
			Time.now += FrameTime * Time.timeScale;
			Engine.RunStarts();
			foreach (MonoBehaviour m in Engine.updaters.ToArray())
			{
				if (m.live && m.started)
				{
					Engine.Call(m, "Update");
				}
			}
			foreach (Coroutine c in Engine.coroutines.ToArray())
			{
				if (!c.done && c.frame != Engine.frame && Engine.Ready(c))
				{
					Engine.Step(c);
				}
			}
			Engine.coroutines.RemoveAll(c => c.done);
			foreach (Engine.Invocation i in Engine.invokes.ToArray())
			{
				if (i.at <= Time.now + 1e-6)
				{
					Engine.invokes.Remove(i);
					Engine.Call(i.owner, i.method);
				}
			}
			Engine.EndOfFrame();
		}

		/// <summary>
		/// Runs frames for that much simulated time.
		/// </summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--)
			{
				Frame();
			}
		}

		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (int n = (int)Math.Ceiling(maxSeconds / FrameTime - 1e-3); n > 0 && !condition(); n--)
			{
				Frame();
			}
			return condition();
		}

		/// <summary>
		/// PRESS, RELEASE and TAP to the control, a frame between; null, or why it was refused.
		/// </summary>
		public static string Tap(string nameOrPath)
		{
			return Touch(nameOrPath, 0f, false);
		}

		/// <summary>
		/// Press, hold for the seconds, move (DRAG) over the control, release (RELEASE then TAP).
		/// </summary>
		public static string Hold(string nameOrPath, float seconds)
		{
			return Touch(nameOrPath, seconds, true);
		}

		static string Touch(string nameOrPath, float seconds, bool move)
		{
			UIControl c;
			string error = Target(nameOrPath, out c);
			if (error == null)
			{
				Send(c, POINTER_INFO.INPUT_EVENT.PRESS);
				if (move)
				{
					Run(seconds);
					Send(c, POINTER_INFO.INPUT_EVENT.DRAG);
				}
				Frame();
				Send(c, POINTER_INFO.INPUT_EVENT.RELEASE);
				Frame();
				Send(c, POINTER_INFO.INPUT_EVENT.TAP);
				Run(Settle * FrameTime);
			}
			return error;
		}

		/// <summary>
		/// Presses the slider, drags it to the value (0 to 1) and releases it.
		/// </summary>
		public static string Drag(string slider, float value)
		{
			UIControl c;
			string error = Target(slider, out c);
			UISlider s = c as UISlider;
			if (error == null && s == null)
			{
				error = "not a slider: " + slider;
			}
			if (error == null)
			{
				Send(c, POINTER_INFO.INPUT_EVENT.PRESS);
				Frame();
				s.Value = Math.Max(0f, Math.Min(1f, value));
				Send(c, POINTER_INFO.INPUT_EVENT.DRAG);
				Frame();
				Send(c, POINTER_INFO.INPUT_EVENT.RELEASE);
				Run(Settle * FrameTime);
			}
			return error;
		}

		/// <summary>
		/// Types the text into the open keyboard and presses done.
		/// </summary>
		public static string Type(string text)
		{
			return Answer(k => { k.text = text; k.done = true; });
		}

		public static string Cancel()
		{
			return Answer(k => k.wasCanceled = true);
		}

		/// <summary>
		/// Holds the key (a KeyCode name, e.g. M) for one frame.
		/// </summary>
		public static string Key(string k)
		{
			KeyCode key;
			if (!Enum.TryParse(k, true, out key))
			{
				return "no such key: " + k;
			}
			Input.held.Add(key);
			Frame();
			Input.held.Remove(key);
			Run(Settle * FrameTime);
			return null;
		}

		/// <summary>
		/// The active panels (indented by nesting), the texts of active SpriteTexts and the
		/// animations active PackedSprites play (named by their path below the panel), in scene
		/// order; then the open keyboard.
		/// </summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.InvariantCulture, "--- t={0:F1}s\n", Time.now);
			foreach (GameObject g in Engine.roots.ToArray())
			{
				Dump(g, sb, 0, string.Empty);
			}
			TouchScreenKeyboard k = TouchScreenKeyboard.current;
			if (k != null && k.active && !k.done && !k.wasCanceled)
			{
				sb.Append("keyboard open: \"" + k.text + "\"\n");
			}
			return sb.ToString();
		}

		static void Dump(GameObject g, StringBuilder sb, int depth, string path)
		{
			if (!g.activeSelf)
			{
				return;
			}
			string indent = new string(' ', depth * 2);
			if (g.panel)
			{
				sb.Append(indent + "[" + g.name + "]\n");
				indent = new string(' ', ++depth * 2);
				path = string.Empty;
			}
			string label = indent + path + g.name;
			SpriteText text = g.Get(typeof(SpriteText), false) as SpriteText;
			if (text != null && !string.IsNullOrEmpty(text.Text))
			{
				sb.Append(label + ": " + text.Text.Replace("\n", " / ") + "\n");
			}
			PackedSprite sprite = g.Get(typeof(PackedSprite), false) as PackedSprite;
			Renderer shown = g.Get(typeof(Renderer), false) as Renderer;
			if (sprite != null && sprite.anim != null && (shown == null || shown.enabled))
			{
				sb.Append(label + " <" + sprite.anim + ">\n");
			}
			foreach (Transform t in g.transform.children.ToArray())
			{
				Dump(t.gameObject, sb, depth, g.panel ? string.Empty : path + g.name + "/");
			}
		}

		static string Target(string nameOrPath, out UIControl control)
		{
			control = null;
			List<GameObject> found = Engine.FindAll(nameOrPath).ToList();
			GameObject g = found.FirstOrDefault(x => x.activeInHierarchy);
			Collider collider = g == null ? null : g.Get(typeof(Collider), false) as Collider;
			control = g == null ? null : g.Get(typeof(UIControl), false) as UIControl;
			return found.Count == 0 ? "not found: " + nameOrPath
				: g == null ? "not active: " + nameOrPath
				: collider != null && !collider.enabled ? "collider disabled: " + nameOrPath
				: control == null ? "not a control: " + nameOrPath : null;
		}

		static void Send(UIControl c, POINTER_INFO.INPUT_EVENT evt)
		{
			POINTER_INFO ptr = new POINTER_INFO { evt = evt, targetObj = c };
			ptr.hitInfo.collider = c.GetComponent<BoxCollider>();
			try
			{
				c.OnInput(ref ptr);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}

		static string Answer(Action<TouchScreenKeyboard> answer)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.current;
			if (k == null || !k.active || k.done || k.wasCanceled)
			{
				return "no keyboard open";
			}
			answer(k);
			k.active = false;
			Run(Settle * FrameTime);
			return null;
		}
	}

	/// <summary>
	/// The scene, the lifecycle bookkeeping and the scene-file loader behind Player.
	/// </summary>
	internal static class Engine
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double at;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>(), prefabs = new List<GameObject>();
		internal static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>(), starts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool loading, reload;
		internal static int frame;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static MethodInfo Method(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type b = t; m == null && b != typeof(MonoBehaviour) && b != null; b = b.BaseType)
				{
					m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>
		/// Calls a script's method by name (with the argument if it takes one), as Unity does;
		/// an exception is logged and the frame goes on.
		/// </summary>
		internal static object Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name);
			try
			{
				return m == null ? null : m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static bool IsLive(GameObject g)
		{
			return !loading && !g.destroyed && g.activeInHierarchy && !g.Root.prefab;
		}

		internal static void SetLive(MonoBehaviour m, bool on)
		{
			if (loading || m.live == on)
			{
				return;
			}
			m.live = on;
			if (!on)
			{
				if (!m.gameObject.activeInHierarchy)
				{
					coroutines.ForEach(c => c.done |= c.owner == m);
				}
				Call(m, "OnDisable");
				return;
			}
			// Awake runs only when the script first goes live, that is, when it is enabled on an
			// active object outside prefabs. Unity also runs Awake for a disabled script on an
			// active object; here that waits until the script is enabled. Whether the script has
			// an Update is checked once, at this point.
			if (!m.awoken)
			{
				m.awoken = true;
				if (Method(m.GetType(), "Update") != null)
				{
					updaters.Add(m);
				}
				starts.Add(m);
				Call(m, "Awake");
			}
			if (m.live)
			{
				Call(m, "OnEnable");
			}
		}

		internal static void Refresh(GameObject g)
		{
			bool on = IsLive(g);
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null)
				{
					SetLive(m, on && m.enabled);
				}
			}
			foreach (Transform t in g.transform.children.ToArray())
			{
				Refresh(t.gameObject);
			}
		}

		internal static void RunStarts()
		{
			for (List<MonoBehaviour> batch; (batch = starts.Where(m => m.live && !m.started).ToList()).Count > 0; )
			{
				foreach (MonoBehaviour m in batch)
				{
					m.started = true;
					Call(m, "Start");
				}
			}
			starts.RemoveAll(m => m.started || m.gameObject.destroyed);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, name = name };
			if (routine != null)
			{
				c.stack.Push(routine);
				coroutines.Add(c);
				Step(c);
			}
			return c;
		}

		internal static bool Ready(Coroutine c)
		{
			WWW w = c.wait as WWW;
			Coroutine inner = c.wait as Coroutine;
			return c.wait is WaitForSeconds ? Time.now >= c.until - 1e-6 : w != null ? w.isDone : inner == null || inner.done;
		}

		/// <summary>
		/// Runs the coroutine to its next yield; a yielded IEnumerator runs nested.
		/// </summary>
		internal static void Step(Coroutine c)
		{
			c.frame = frame;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				try
				{
					if (!top.MoveNext())
					{
						c.stack.Pop();
						continue;
					}
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					break;
				}
				c.wait = top.Current;
				IEnumerator nested = c.wait as IEnumerator;
				if (nested == null)
				{
					WaitForSeconds s = c.wait as WaitForSeconds;
					c.until = s == null ? 0 : Time.now + s.seconds;
					return;
				}
				c.stack.Push(nested);
			}
			c.done = true;
		}

		internal static IEnumerable<GameObject> All()
		{
			Stack<GameObject> todo = new Stack<GameObject>(Enumerable.Reverse(roots.ToArray()));
			while (todo.Count > 0)
			{
				GameObject g = todo.Pop();
				yield return g;
				for (int i = g.transform.children.Count - 1; i >= 0; i--)
				{
					todo.Push(g.transform.children[i].gameObject);
				}
			}
		}

		/// <summary>
		/// Scene objects (in scene order) with this name, or whose path ends with these names.
		/// </summary>
		internal static IEnumerable<GameObject> FindAll(string nameOrPath)
		{
			string[] parts = nameOrPath.Trim('/').Split('/');
			return All().Where(g =>
			{
				Transform t = g.transform;
				for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				{
					if (t == null || t.name != parts[i])
					{
						return false;
					}
				}
				return true;
			});
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			foreach (Object o in map.Values)
			{
				if (o is Component && !(o is Transform))
				{
					for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
					{
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							Object v = f.FieldType.IsValueType ? null : f.GetValue(o) as Object;
							Object n;
							if (v != null && map.TryGetValue(v, out n))
							{
								f.SetValue(o, n);
							}
						}
					}
				}
			}
			copy.name += "(Clone)";
			roots.Add(copy);
			Refresh(copy);
			return copy;
		}

		static GameObject Copy(GameObject s, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name, false) { tag = s.tag, panel = s.panel, activeSelf = s.activeSelf };
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localScale = s.transform.localScale;
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (Component c in s.components)
			{
				if (!(c is Transform))
				{
					Component n = c.CloneFor(g);
					g.components.Add(n);
					map[c] = n;
				}
			}
			foreach (Transform t in s.transform.children)
			{
				Copy(t.gameObject, map).transform.Link(g.transform);
			}
			return g;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToArray())
			{
				Kill(t.gameObject);
			}
			foreach (Component c in g.components)
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null)
				{
					Kill(m);
				}
			}
			g.destroyed = true;
		}

		static void Kill(MonoBehaviour m)
		{
			if (m.live)
			{
				m.live = false;
				Call(m, "OnDisable");
			}
			if (m.awoken)
			{
				Call(m, "OnDestroy");
			}
			updaters.Remove(m);
			starts.Remove(m);
			coroutines.ForEach(c => c.done |= c.owner == m);
			invokes.RemoveAll(i => i.owner == m);
		}

		internal static void EndOfFrame()
		{
			Object[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in queue)
			{
				GameObject g = o as GameObject;
				Component c = o as Component;
				if (g != null && !g.destroyed)
				{
					Kill(g);
					g.transform.Detach();
				}
				else if (c != null && c.gameObject.components.Remove(c) && c is MonoBehaviour)
				{
					Kill((MonoBehaviour)c);
				}
			}
			if (reload)
			{
				reload = false;
				Load(false);
			}
		}

		/// <summary>
		/// Loads the scene file: fresh destroys every object, otherwise (LoadLevel) objects marked
		/// DontDestroyOnLoad stay and get OnLevelWasLoaded.
		/// </summary>
		internal static void Load(bool fresh)
		{
			foreach (GameObject g in roots.ToArray())
			{
				if (fresh || !g.keep)
				{
					Kill(g);
					g.transform.Detach();
				}
			}
			prefabs.Clear();
			if (fresh)
			{
				coroutines.Clear();
				invokes.Clear();
				destroyQueue.Clear();
				Input.held.Clear();
				Time.now = frame = 0;
				reload = false;
				Time.timeScale = 1f;
				TouchScreenKeyboard.current = null;
			}
			List<GameObject> loaded = new List<GameObject>();
			Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
			List<KeyValuePair<GameObject, string>> sets = new List<KeyValuePair<GameObject, string>>();
			string file = Path.Combine(Player.DataFolder, "Scene_FourInALine.scene");
			loading = true;
			try
			{
				foreach (string raw in File.ReadAllLines(file))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line[0] == '#')
					{
						continue;
					}
					string[] tokens = line.Split(" | ");
					string path = tokens[0].Trim();
					int cut = path.LastIndexOf('/');
					GameObject g = new GameObject(path.Substring(cut + 1), false);
					if (cut >= 0)
					{
						g.transform.Link(byPath[path.Substring(0, cut)].transform);
					}
					else
					{
						loaded.Add(g);
					}
					byPath[path] = g;
					foreach (string token in tokens.Skip(1).Select(x => x.Trim()))
					{
						if (token == "inactive" || token == "panel" || token == "prefab")
						{
							g.activeSelf &= token != "inactive";
							g.panel |= token == "panel";
							g.prefab |= token == "prefab";
						}
						else if (token.StartsWith("tag="))
						{
							g.tag = token.Substring(4);
						}
						else if (token.StartsWith("+"))
						{
							g.AddComponent(TypeOf(token.Substring(1)));
						}
						else
						{
							sets.Add(new KeyValuePair<GameObject, string>(g, token));
						}
					}
				}
				foreach (KeyValuePair<GameObject, string> s in sets)
				{
					Assign(s.Key, s.Value, byPath);
				}
			}
			finally
			{
				loading = false;
			}
			prefabs.AddRange(loaded.Where(g => g.prefab));
			roots.AddRange(loaded.Where(g => !g.prefab));
			foreach (GameObject g in loaded)
			{
				Refresh(g);
			}
			foreach (GameObject g in fresh ? new GameObject[0] : All().ToArray())
			{
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(x => x.live).ToArray())
				{
					// Every live script gets 0 as the level, including those on kept objects and
					// those just loaded. Unity passes the build index of the loaded scene instead.
					Call(m, "OnLevelWasLoaded", 0);
				}
			}
		}

		static Type TypeOf(string name)
		{
			Type found;
			for (int pass = 0; pass < 2 && !types.TryGetValue(name, out found); pass++)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] all;
					try
					{
						all = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						all = e.Types.Where(t => t != null).ToArray();
					}
					foreach (Type t in all)
					{
						if (t.Name == name && typeof(Component).IsAssignableFrom(t))
						{
							types[name] = t;
						}
					}
				}
				try
				{
					Assembly.Load("FourInALine");
				}
				catch (Exception)
				{
				}
			}
			if (!types.TryGetValue(name, out found))
			{
				throw new InvalidDataException("scene: no component type " + name);
			}
			return found;
		}

		/// <summary>
		/// TypeName.member=VALUE: sets a public field or property of the object's component.
		/// </summary>
		static void Assign(GameObject g, string token, Dictionary<string, GameObject> byPath)
		{
			int eq = token.IndexOf('=');
			int dot = token.LastIndexOf('.', eq);
			if (eq < 0 || dot < 0)
			{
				throw new InvalidDataException("scene: bad token '" + token + "' on " + g.name);
			}
			string typeName = token.Substring(0, dot), member = token.Substring(dot + 1, eq - dot - 1);
			Component c = g.components.FirstOrDefault(x => x.GetType().Name == typeName) ?? g.Get(TypeOf(typeName), true);
			FieldInfo f = c == null ? null : c.GetType().GetField(member);
			PropertyInfo p = f == null && c != null ? c.GetType().GetProperty(member) : null;
			if (f == null && p == null)
			{
				throw new InvalidDataException("scene: no member " + token.Substring(0, eq) + " on " + g.name);
			}
			object value = Value(token.Substring(eq + 1).Trim(), f != null ? f.FieldType : p.PropertyType, byPath);
			if (f != null)
			{
				f.SetValue(c, value);
			}
			else
			{
				p.SetValue(c, value);
			}
		}

		static object Value(string s, Type t, Dictionary<string, GameObject> byPath)
		{
			if (s.StartsWith("@"))
			{
				GameObject o = byPath[s.Substring(1)];
				return t == typeof(GameObject) || t == typeof(Object) ? o : typeof(Component).IsAssignableFrom(t) ? o.Get(t, true) : (object)o;
			}
			if (s.StartsWith("[") && s.EndsWith("]"))
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
				foreach (string item in s.Substring(1, s.Length - 2).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
				{
					items.Add(Value(item, e, byPath));
				}
				if (!t.IsArray)
				{
					return items;
				}
				Array array = Array.CreateInstance(e, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			if (s.Length > 1 && s.StartsWith("\"") && s.EndsWith("\""))
			{
				s = s.Substring(1, s.Length - 2);
			}
			if (t.IsEnum)
			{
				return Enum.Parse(t, s);
			}
			if (t == typeof(Vector3))
			{
				float[] v = s.Trim('(', ')').Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			if (typeof(Object).IsAssignableFrom(t) && t != typeof(Object))
			{
				Object placeholder = (Object)Activator.CreateInstance(t);
				placeholder.name = s;
				return placeholder;
			}
			return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}
	}
}
