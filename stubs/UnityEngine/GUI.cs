// Stand-in for the Unity engine's immediate-mode GUI (Button, TextField, Toggle): controls answer from what the host clicked or typed.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly HashSet<string> clicks = new HashSet<string>();
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static List<(string kind, string key, string value)> drawing = new List<(string, string, string)>();

		static GUI()
		{
			Engine.EndOfFrame += EndFrame;
			Engine.Resetting += () => { clicks.Clear(); typed.Clear(); drawing.Clear(); LastControls = new List<(string, string, string)>(); };
		}

		// Host addition: the controls drawn in the last frame, in order: kind (Button, TextField, Toggle), key (label or "x,y"), value.
		public static List<(string kind, string key, string value)> LastControls { get; private set; } = new List<(string, string, string)>();

		// Host addition: during the next frame the Button with this label returns true once, or the Toggle with this label flips.
		public static void HostClick(string label) { clicks.Add(label); }

		// Host addition: during the next frame the TextField at "x,y" (its Rect's corner) returns this text.
		public static void HostType(string key, string text) { typed[key] = text; }

		// A click or text nobody drew a control for lapses with the frame.
		static void EndFrame()
		{
			LastControls = drawing;
			drawing = new List<(string, string, string)>();
			clicks.Clear();
			typed.Clear();
		}

		static string Key(Rect r) { return r.x.ToString(CultureInfo.InvariantCulture) + "," + r.y.ToString(CultureInfo.InvariantCulture); }

		public static bool Button(Rect position, string text)
		{
			drawing.Add(("Button", text, ""));
			return clicks.Remove(text);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			string key = Key(position);
			if (typed.TryGetValue(key, out string t))
			{
				typed.Remove(key);
				text = t.Length > maxLength ? t.Substring(0, maxLength) : t;
			}
			drawing.Add(("TextField", key, text));
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (clicks.Remove(text)) value = !value;
			drawing.Add(("Toggle", text, value ? "on" : "off"));
			return value;
		}
	}
}
