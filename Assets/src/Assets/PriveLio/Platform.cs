using System;
using UnityEngine;

namespace PriveLio
{
	// Native platform calls. Stand-in for the native alert: it is logged and answered "ok".
	public static class Platform
	{
		public static void Init()
		{
			// nothing native to start without a device
		}

		public static void SystemAlert(string title, string message, string ok, string cancel, Action<bool> done)
		{
			Debug.Log("Alert " + title + ": " + message + " [" + ok + (cancel != null ? "/" + cancel : "") + "]");
			if (done != null) done(true);
		}
	}
}
