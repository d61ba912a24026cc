// Stand-in for the native calls (PriveLio.NativeInterface): ApplicationQuit only notes that the game asked to quit
// and logs "quit"; the host decides what to do then. The note is cleared when the engine resets.
using UnityEngine;

namespace PriveLio
{
	public static class NativeInterface
	{
		static NativeInterface() { Engine.Resetting += () => QuitRequested = false; }

		public static bool QuitRequested { get; set; }

		public static void ApplicationQuit()
		{
			QuitRequested = true;
			Debug.Log("quit");
		}
	}
}
