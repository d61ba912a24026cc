using System;
using UnityEngine;

namespace PriveLio
{
	// Native platform calls. Stand-in for the native alert: it is logged and remembered, and answered "ok".
	public static class Platform
	{
		public static string LastAlert;

		public static void Init()
		{
		}

		public static void SystemAlert(string title, string message, string ok, string cancel, Action<bool> done)
		{
			LastAlert = title + ": " + message;
			Debug.Log("Alert " + LastAlert + " [" + ok + (cancel != null ? "/" + cancel : "") + "]");
			if (done != null) done(true);
		}
	}
}
