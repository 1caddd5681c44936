// Stand-in for the engine's immediate-mode GUI (no renderer): the controls answer the mouse press
// and the typed text of the current frame, and every drawn thing is recorded in GUI.drawn, with
// its rect in screen pixels from the top left, for the host to print.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public delegate void WindowFunction (int id);

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
		public GUIStyleState active = new GUIStyleState ();
		public GUIStyleState hover = new GUIStyleState ();
		public TextAnchor alignment;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle ();
		public GUIStyle button = new GUIStyle ();
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;

		public GUIContent (string text, string tooltip) {
			this.text = text;
			this.tooltip = tooltip;
		}

		public GUIContent (Texture image, string tooltip) {
			this.image = image;
			this.tooltip = tooltip;
		}
	}

	// One drawn thing: text is the text, else the tooltip, else the texture's name; state is
	// "on"/"off" for toggles, the value for sliders, else null.
	public class GUIRecord
	{
		public string kind;
		public Rect rect;
		public string text;
		public string state;
		public bool disabled;
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static string tooltip = "";
		public static List<GUIRecord> drawn = new List<GUIRecord> ();

		static GUISkin defaultSkin, current;
		static bool pressUsed;
		static int controlId, focusId = -1, sliderId = -1, dragId = -1, windowId = -1;
		static string nextName;
		static Dictionary<string, int> names = new Dictionary<string, int> ();
		// Origin of the current window or scroll view, and the visible rect of the scroll view.
		static float ox, oy;
		static Rect clip, window;
		static bool clipped;
		static Stack<(float, float, Rect, bool)> saved = new Stack<(float, float, Rect, bool)> ();
		static Vector2 dragLast;

		public static GUISkin skin {
			get { return current ?? DefaultSkin (); }
			set { current = value ?? DefaultSkin (); }
		}

		static GUISkin DefaultSkin () {
			return defaultSkin ?? (defaultSkin = new GUISkin ());
		}

		// Host: called once a frame before the OnGUI calls. A slider or window drag ends when the
		// button is up or a new press starts.
		internal static void BeginFrame () {
			drawn.Clear ();
			controlId = 0;
			names.Clear ();
			nextName = null;
			pressUsed = false;
			if (!Input.GetMouseButton (0) || Input.GetMouseButtonDown (0))
				sliderId = dragId = -1;
		}

		// Host: the engine's reset lets go of focus and drags.
		internal static void Reset () {
			focusId = sliderId = dragId = -1;
		}

		// Host: called before each behaviour's OnGUI.
		internal static void BeginOnGUI () {
			skin = null;
			enabled = true;
			tooltip = "";
			saved.Clear ();
			ox = oy = 0;
			clipped = false;
			windowId = -1;
		}

		static Vector2 Mouse () {
			return new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		static bool Inside (Rect r) {
			var m = Mouse ();
			return r.Contains (m) && (!clipped || clip.Contains (m));
		}

		static Rect Abs (Rect r) {
			return new Rect (r.x + ox, r.y + oy, r.width, r.height);
		}

		// True when this enabled control takes the frame's press; the press is then used up.
		static bool Press (Rect r) {
			if (!enabled || pressUsed || !Input.GetMouseButtonDown (0) || !Inside (r))
				return false;
			pressUsed = true;
			return true;
		}

		static int NextId () {
			var id = controlId++;
			if (nextName != null)
				names [nextName] = id;
			nextName = null;
			return id;
		}

		static void Tip (Rect r, GUIContent content) {
			if (content != null && !string.IsNullOrEmpty (content.tooltip) && Inside (r))
				tooltip = content.tooltip;
		}

		static void Record (string kind, Rect r, GUIContent c, string state) {
			string text = null;
			if (c != null)
				text = !string.IsNullOrEmpty (c.text) ? c.text : !string.IsNullOrEmpty (c.tooltip) ? c.tooltip : c.image != null ? c.image.name : null;
			drawn.Add (new GUIRecord { kind = kind, rect = r, text = text, state = state, disabled = !enabled });
		}

		public static void Label (Rect position, string text) {
			Record ("Label", Abs (position), new GUIContent (text, ""), null);
		}

		public static void Box (Rect position, GUIContent content) {
			var r = Abs (position);
			Tip (r, content);
			Record ("Box", r, content, null);
		}

		public static void DrawTexture (Rect position, Texture image) {
			Record ("DrawTexture", Abs (position), new GUIContent (image, ""), null);
		}

		public static bool Button (Rect position, string text) {
			return Button (position, new GUIContent (text, ""));
		}

		public static bool Button (Rect position, GUIContent content) {
			var r = Abs (position);
			NextId ();
			Tip (r, content);
			Record ("Button", r, content, null);
			return Press (r);
		}

		public static bool Toggle (Rect position, bool value, GUIContent content) {
			var r = Abs (position);
			NextId ();
			Tip (r, content);
			if (Press (r))
				value = !value;
			Record ("Toggle", r, content, value ? "on" : "off");
			return value;
		}

		// The focused field takes the frame's typed text; '\b' removes the last character, and
		// line breaks are left out (one line).
		public static string TextField (Rect position, string text) {
			var r = Abs (position);
			var id = NextId ();
			text = text ?? "";
			if (Press (r))
				focusId = id;
			if (enabled && focusId == id) {
				foreach (var ch in Input.inputString ?? "") {
					if (ch == '\b') {
						if (text.Length > 0)
							text = text.Substring (0, text.Length - 1);
					} else if (ch != '\n' && ch != '\r') {
						text += ch;
					}
				}
			}
			Record ("TextField", r, new GUIContent (text, ""), null);
			return text;
		}

		public static float HorizontalSlider (Rect position, float value, float left, float right) {
			var r = Abs (position);
			var id = NextId ();
			if (Press (r))
				sliderId = id;
			if (enabled && sliderId == id) {
				value = left + (Mouse ().x - r.x) / r.width * (right - left);
				value = Math.Clamp (value, Math.Min (left, right), Math.Max (left, right));
			}
			Record ("HorizontalSlider", r, null, value.ToString (CultureInfo.InvariantCulture));
			return value;
		}

		// Calls func at once with the window's origin added to everything drawn inside; returns
		// the rect, moved if DragWindow dragged it.
		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text) {
			var r = Abs (clientRect);
			Record ("Window", r, new GUIContent (text, ""), null);
			saved.Push ((ox, oy, clip, clipped));
			ox = r.x;
			oy = r.y;
			windowId = id;
			window = clientRect;
			func (id);
			windowId = -1;
			(ox, oy, clip, clipped) = saved.Pop ();
			return window;
		}

		// A press inside the window that no control used starts a drag; the window then follows
		// the mouse while the button is held.
		public static void DragWindow () {
			if (windowId < 0)
				return;
			var m = Mouse ();
			if (Press (new Rect (ox, oy, window.width, window.height))) {
				dragId = windowId;
			} else if (dragId == windowId) {
				window.x += m.x - dragLast.x;
				window.y += m.y - dragLast.y;
			}
			dragLast = m;
		}

		// Draws no scroll bars and keeps scrollPosition; controls inside are offset by it and
		// answer only presses inside position.
		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect) {
			var r = Abs (position);
			saved.Push ((ox, oy, clip, clipped));
			ox = r.x - viewRect.x - scrollPosition.x;
			oy = r.y - viewRect.y - scrollPosition.y;
			clip = r;
			clipped = true;
			return scrollPosition;
		}

		public static void EndScrollView () {
			if (saved.Count > 0)
				(ox, oy, clip, clipped) = saved.Pop ();
		}

		public static void SetNextControlName (string name) {
			nextName = name;
		}

		// Focuses the control of that name already drawn this frame (it types from the next
		// frame on).
		public static void FocusControl (string name) {
			int id;
			if (name != null && names.TryGetValue (name, out id))
				focusId = id;
		}
	}
}
