using UnityEngine;

namespace PriveLio.Diagnostics
{
	// Debug output; a failed assertion is logged, never thrown.
	public static class Debugger
	{
		public static void Assert(bool condition, string message)
		{
			if (!condition) Debug.Log("Assert failed: " + message);
		}

		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
