// Stand-in for the engine's immediate-mode GUI: GUI, GUIStyle, GUISkin, GUIContent, Event, GUITexture, GUIText and TextMesh.
// Each GUI pass records what it drew for the host; a host click or scrollbar value is answered in the next pass.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image, string tooltip) : this(text) { this.image = image; this.tooltip = tooltip ?? ""; }
	}

	// A style is known by its name (the skin's custom style of that name); drawing keeps only the name.
	public class GUIStyle
	{
		public string name = "";

		public GUIStyle(string name) { this.name = name ?? ""; }
	}

	public class GUISkin : Object { }

	// The event a GUI pass answers: the host's input, or the repaint that ends each frame.
	public enum EventType { MouseDown, Repaint }
	public class Event { public static Event current = new Event(); public EventType type = EventType.Repaint; }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		// One control of a pass. kind: window, box, label, button, toggle, texture, scrollbar.
		// text: its text, else its texture's name, else its tooltip (a scrollbar: its value). on: a toggle's state.
		public class Drawn
		{
			public string kind, text, style;
			public Color color;
			public Rect rect;
			public bool on;
		}

		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;
		public static string tooltip = "";

		public static List<Drawn> LastPass = new List<Drawn>();
		static List<Drawn> pass = new List<Drawn>();
		static List<string> clicks = new List<string>(), queuedClicks = new List<string>();
		static Dictionary<int, float> scrolls = new Dictionary<int, float>(), queuedScrolls = new Dictionary<int, float>();
		static int scrollbars;
		// Where the host's pointer rests: the rect of the control it last clicked (its tooltip shows there).
		static Rect hover;
		static bool hovering;

		// Host: click the control with this text, texture name or tooltip (a control with none of them: its style name).
		public static void Click(string text) { queuedClicks.Add(text); }
		// Host: the index-th HorizontalScrollbar (0-based, in pass order) of the next pass returns value.
		public static void SetScrollbar(int index, float value) { queuedScrolls[index] = value; }
		internal static bool Pending { get { return queuedClicks.Count > 0 || queuedScrolls.Count > 0; } }

		internal static void BeginPass()
		{
			Event.current.type = Pending ? EventType.MouseDown : EventType.Repaint;
			pass = new List<Drawn>();
			clicks = queuedClicks; queuedClicks = new List<string>();
			scrolls = queuedScrolls; queuedScrolls = new Dictionary<int, float>();
			scrollbars = 0;
			tooltip = "";
			ResetState();
		}
		// The state each script's OnGUI starts from (the engine resets it before each one).
		internal static void ResetState() { color = Color.white; skin = null; }
		internal static void EndPass()
		{
			LastPass = pass;
			pass = new List<Drawn>();
			clicks.Clear();
			scrolls.Clear();
		}

		static string Name(Object o) { return o ? o.name : ""; }
		static Drawn Record(string kind, GUIContent c, GUIStyle style, Rect rect)
		{
			string text = c.text;
			if (string.IsNullOrEmpty(text)) text = Name(c.image);
			if (string.IsNullOrEmpty(text)) text = c.tooltip ?? "";
			var d = new Drawn { kind = kind, text = text, style = style != null ? style.name : "", color = color, rect = rect };
			pass.Add(d);
			return d;
		}
		// A Button or Toggle: consumes a matching host click; shows its tooltip while the pointer rests on it.
		static bool Clicked(GUIContent c, GUIStyle style, Rect rect)
		{
			string image = Name(c.image);
			bool none = string.IsNullOrEmpty(c.text) && image == "" && string.IsNullOrEmpty(c.tooltip);
			int i = clicks.FindIndex(k => k != "" && (k == c.text || k == image || k == c.tooltip
				|| (none && style != null && k == style.name)));
			if (i >= 0) { clicks.RemoveAt(i); hover = rect; hovering = true; }
			if (hovering && hover == rect) tooltip = c.tooltip ?? "";
			return i >= 0;
		}

		static GUIContent C(string text) { return new GUIContent(text); }
		static GUIContent C(Texture image) { return new GUIContent(image); }

		public static void Label(Rect r, string text) { Label(r, C(text), null); }
		public static void Label(Rect r, Texture image) { Label(r, C(image), null); }
		public static void Label(Rect r, string text, GUIStyle style) { Label(r, C(text), style); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Record("label", content, style, r); }

		public static void Box(Rect r, string text) { Box(r, C(text), null); }
		public static void Box(Rect r, GUIContent content, GUIStyle style) { Record("box", content, style, r); }

		public static bool Button(Rect r, Texture image) { return Button(r, C(image), null); }
		public static bool Button(Rect r, GUIContent content) { return Button(r, content, null); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Button(r, C(text), style); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style)
		{
			Record("button", content, style, r);
			return Clicked(content, style, r);
		}

		public static bool Toggle(Rect r, bool value, string text) { return Toggle(r, value, C(text), null); }
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return Toggle(r, value, C(text), style); }
		public static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style)
		{
			Drawn d = Record("toggle", content, style, r);
			if (Clicked(content, style, r)) value = !value;
			d.on = value;
			return value;
		}

		// A scrollbar's value runs from leftValue to rightValue less the thumb size.
		public static float HorizontalScrollbar(Rect r, float value, float size, float leftValue, float rightValue)
		{
			return HorizontalScrollbar(r, value, size, leftValue, rightValue, null);
		}
		public static float HorizontalScrollbar(Rect r, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			if (scrolls.TryGetValue(scrollbars, out float set))
			{
				scrolls.Remove(scrollbars);
				float lo = Math.Min(leftValue, rightValue), hi = Math.Max(leftValue, rightValue) - size;
				value = Mathf.Clamp(set, lo, Math.Max(lo, hi));
			}
			scrollbars++;
			Record("scrollbar", C(value.ToString("0.###", CultureInfo.InvariantCulture)), style, r);
			return value;
		}

		public static void DrawTexture(Rect r, Texture image) { Record("texture", C(image), null, r); }

		// The window's function runs at once; controls inside keep their window-relative rects.
		public static Rect Window(int id, Rect r, WindowFunction func, string text) { return Window(id, r, func, C(text), null); }
		public static Rect Window(int id, Rect r, WindowFunction func, string text, GUIStyle style) { return Window(id, r, func, C(text), style); }
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content, GUIStyle style)
		{
			Record("window", content, style, r);
			Color outside = color;
			func(id);
			color = outside;
			return r;
		}

		// Scroll views draw everything inside them; the scroll position is handed back as it was.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	// A screen-space image: pixelInset places it in pixels (the host lists enabled ones with Engine.All<GUITexture>()).
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		Material _material;
		public Material material
		{
			get { if (!_material) _material = new Material { name = "Font Material" }; return _material; }
		}
		protected internal override void OnCloned(Func<object, object> remap) { if (_material) _material = new Material(_material); }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
