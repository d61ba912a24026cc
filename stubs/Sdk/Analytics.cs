// Stand-in for the analytics services (the in-house DWATTHelper event log and AppsFlyer): events are only
// written to the log; nothing is sent and nothing throws.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DWATTHelper
{
	public static void logEvent(string name, params object[] args)
	{
		try { Debug.Log("event " + name + (args == null ? "" : " " + string.Join(",", args.Select(a => a == null ? "null" : a.ToString())))); }
		catch { }
	}
}

public static class AppsFlyer
{
	public static void trackRichEvent(string name, Dictionary<string, string> values)
	{
		Debug.Log("AppsFlyer " + name + (values == null ? "" : " " + string.Join(",", values.Select(v => v.Key + "=" + v.Value))));
	}
}
