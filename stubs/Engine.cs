// Stand-in for the engine's player loop and its services: scenes and LoadLevel, the messages of a frame,
// coroutines, Time, Input, Screen, Application, PlayerPrefs, Resources, Debug, Gizmos and QualitySettings.
// A host registers its scenes and assets here and calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Routine> routines = new List<Routine>();
		internal static bool building;
		static List<string> sceneNames = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingLevel;
		static GameObject mouseOver;

		public static Action<string> Log = Console.WriteLine;

		public static void RegisterScene(string name, Action build) { sceneNames.Add(name); scenes[name] = build; }
		internal static string SceneName(int index) { return sceneNames[index]; }
		// Keeps an object as a prefab: outside the scene, no messages, found by no Find, kept across loads.
		public static T Asset<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) { go.asset = true; go.kept = true; }
			return obj;
		}
		public static void Resource(string path, Object obj) { resources[path] = obj; }

		public static IEnumerable<GameObject> Live()
		{
			foreach (GameObject g in objects.ToArray()) if (g.IsLive) yield return g;
		}
		public static IEnumerable<T> All<T>() where T : Component
		{
			foreach (GameObject g in Live())
				foreach (Component c in g.components.ToArray()) if (c is T t && !c.destroyed) yield return t;
		}

		// Starts over: every scene object (kept ones too), coroutine and pending destroy or load is dropped; assets stay.
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.IsAsset) Kill(g);
			destroys.Clear(); routines.Clear();
			pendingLevel = null;
			mouseOver = null;
		}

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Log("No scene named " + name + " is registered"); return; }
			foreach (GameObject g in objects.ToArray()) if (!g.transform.root.gameObject.kept) Kill(g);
			objects.RemoveAll(g => g.destroyed);
			Application.loadedLevel = sceneNames.IndexOf(name);
			Application.loadedLevelName = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject g in objects.ToArray()) if (g.IsLive && !g.transform.parent) AwakeTree(g);
		}

		internal static void Kill(Object obj)
		{
			if (!obj || obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform) Kill(child.gameObject);
				foreach (Component c in g.components) c.destroyed = true;
				if (g.transform.parent) g.transform.parent.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (obj is Transform t) Kill(t.gameObject);
			else
			{
				obj.destroyed = true;
				if (obj is Component c) c.gameObject.components.Remove(c);
			}
		}

		// Awake (and UnityScript's Main body) as soon as an object is in the scene and active.
		internal static void AwakeTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Awaken(c);
			foreach (Transform child in g.transform) if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
		}
		internal static void Awaken(Component c)
		{
			if (c.awoken || !(c is MonoBehaviour mb)) return;
			c.awoken = true;
			Call(mb, "Awake", null);
			Call(mb, "Main", null);
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > found.GetParameters().Length)) found = m;
			return methods[key] = found;
		}
		// Calls a message on a script; an IEnumerator result runs as a coroutine. Errors are printed and the frame goes on.
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Coerce(arg, ps[0].ParameterType) };
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Error(ex.InnerException); }
			catch (ArgumentException ex) { Error(ex); }
			return true;
		}
		static object Coerce(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (v is IConvertible && (t.IsPrimitive || t == typeof(string))) return Convert.ChangeType(v, t);
			return v;
		}
		internal static void Error(Exception ex)
		{
			string where = ex.StackTrace == null ? "" : ex.StackTrace.Split('\n')[0].Trim();
			Log(ex.GetType().Name + ": " + ex.Message + " " + where);
		}

		internal class Routine
		{
			internal MonoBehaviour owner;
			internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
			internal object wait;
			internal int frame;
			internal float until;
			internal bool done;
		}
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(e);
			owner.routines.Add(r);
			routines.Add(r);
			Advance(r);
			return new Coroutine { routine = r };
		}
		static bool Ready(Routine r)
		{
			if (r.wait is WaitForSeconds) return Time.time >= r.until;
			if (r.wait is Coroutine c) return c.routine.done;
			return Time.frameCount > r.frame;
		}
		static void Advance(Routine r)
		{
			while (!r.done)
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { r.done = true; return; }
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Error(ex); more = false; }
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) r.done = true;
					continue;
				}
				object w = e.Current;
				if (w is IEnumerator inner) { r.stack.Push(inner); continue; }
				r.wait = w;
				r.frame = Time.frameCount;
				if (w is WaitForSeconds s) r.until = Time.time + s.seconds;
				return;
			}
		}

		static void Each(string message, Action before = null)
		{
			foreach (GameObject g in Live())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled && mb.started && !c.destroyed && g.IsLive)
					{
						before?.Invoke();
						Call(mb, message, null);
					}
		}

		// Runs one frame of dt seconds (scaled by Time.timeScale), in the engine's order of messages.
		public static void Step(float dt)
		{
			Time.frameCount++;
			// The real-time clock advances by the host's dt and ignores timeScale, where Unity
			// reads the wall clock, so it only tracks real time if the host passes real frame
			// times.
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (GameObject g in Live()) foreach (Component c in g.components.ToArray()) Awaken(c);
			foreach (GameObject g in Live())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && !c.destroyed)
					{
						mb.started = true;
						Call(mb, "Start", null);
					}
			if (Time.deltaTime > 0)
			{
				// FixedUpdate runs exactly once in any frame whose scaled deltaTime is positive,
				// whatever dt is, where Unity runs it zero or more times a frame on its own fixed
				// timestep.
				Each("FixedUpdate");
				foreach (Component c in All<Component>()) c.EngineFixedUpdate();
			}
			Each("Update");
			foreach (Component c in All<Component>()) c.EngineUpdate();
			foreach (Routine r in routines.ToArray()) if (!r.done && Ready(r)) Advance(r);
			routines.RemoveAll(r => r.done);
			foreach (GameObject g in objects) g.components.ForEach(c => { if (c is MonoBehaviour mb) mb.routines.RemoveAll(r => r.done); });
			Each("LateUpdate");
			MouseEvents();
			// A frame with the host's input has its event pass first, then the repaint pass that shows its result.
			for (int pass = GUI.Pending ? 2 : 1; pass > 0; pass--)
			{
				GUI.BeginPass();
				Each("OnGUI", GUI.ResetState);
				GUI.EndPass();
			}
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); Kill(d.Key); }
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
			Input.EndFrame();
		}

		static void MouseEvents()
		{
			GameObject over = null;
			Camera cam = Camera.main;
			RaycastHit hit;
			// The ray starts at the main camera and runs along its forward axis, the screen
			// centre, where Unity casts through the mouse position; OnMouseEnter and OnMouseUp are
			// never sent here, unlike Unity.
			if (cam && Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, Mathf.Infinity)) over = hit.collider.gameObject;
			if (mouseOver && mouseOver != over) mouseOver.Deliver("OnMouseExit", null);
			mouseOver = over;
			if (!over) return;
			over.Deliver("OnMouseOver", null);
			if (Input.GetMouseButtonDown(0)) over.Deliver("OnMouseDown", null);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		internal static float realtimeSinceStartup;
		public static int frameCount;
	}

	// Buttons, keys and mouse buttons ("mouse 0", "mouse 1") are held by name; a host binds keys to buttons.
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), pressed = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, string[]> bindings = new Dictionary<string, string[]>();

		public static void Bind(string key, params string[] buttons) { bindings[key] = buttons; }
		static IEnumerable<string> Names(string name)
		{
			yield return name;
			if (bindings.TryGetValue(name, out string[] more)) foreach (string b in more) yield return b;
		}
		public static void Hold(string name) { foreach (string n in Names(name)) if (held.Add(n)) down.Add(n); }
		public static void Release(string name) { foreach (string n in Names(name)) if (held.Remove(n)) up.Add(n); }
		public static void Press(string name) { Hold(name); pressed.Add(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			foreach (string n in pressed) Release(n);
			pressed.Clear();
		}

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		/// <summary>
		/// GetKeyDown reads the same set as the buttons, so a button name or a bound key answers
		/// here too, where Unity keeps key names apart from Input Manager button names.
		/// </summary>
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		internal static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen, lockCursor;
		/// <summary>
		/// A fixed list of three sizes, where Unity reports the sizes the display supports.
		/// </summary>
		public static Resolution[] resolutions =
		{
			new Resolution { width = 800, height = 600 },
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1920, height = 1080 },
		};
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static bool quit;
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.SceneName(index); }
		/// <summary>
		/// Quit only sets this flag for the host to read, where Unity closes the running player.
		/// </summary>
		public static void Quit() { quit = true; }
	}

	// Kept in memory for the run: a missing key reads 0 or "".
	public static class PlayerPrefs
	{
		public static Dictionary<string, object> values = new Dictionary<string, object>();
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float def) { return values.TryGetValue(key, out object v) && v is float f ? f : def; }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) ? o : null; }
	}

	public static class Debug
	{
		/// <summary>
		/// The body is empty, so nothing is drawn, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		/// <summary>
		/// The body is empty, so no icon appears, where Unity draws it in the Scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	public enum QualityLevel { Good = 3, Beautiful = 4 }
	public static class QualitySettings
	{
		/// <summary>
		/// Assigning a level only stores the value, where Unity switches the rendering quality to
		/// that level.
		/// </summary>
		public static QualityLevel currentLevel = QualityLevel.Good;
	}
}
