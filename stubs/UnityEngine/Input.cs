// Stand-in for the Unity engine's Input: one mouse (button 0) and key presses, set by the host instead of a device.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static bool held, pressed, released;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		static Input()
		{
			Engine.EndOfFrame += ClearEdges;
			Engine.Resetting += () => { held = false; mousePosition = Vector3.zero; ClearEdges(); };
		}

		static void ClearEdges()
		{
			pressed = released = false;
			keysDown.Clear();
		}

		public static bool multiTouchEnabled { get; set; }

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return button == 0 && held; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && released; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// Host addition: the mouse is at this screen point, button 0 held or not; press/release edges last one frame.
		public static void SetMouse(Vector3 screenPos, bool down)
		{
			mousePosition = screenPos;
			if (down && !held) pressed = true;
			if (!down && held) released = true;
			held = down;
		}

		// Host addition: the key counts as pressed down during the next frame.
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
	}
}
