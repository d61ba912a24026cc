// Stand-in for the Unity engine's Debug: log lines go to standard output (errors to standard error) and to Debug.History.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		// Host addition: every logged line, in order; errors carry an "Error: " prefix.
		public static readonly List<string> History = new List<string>();

		public static void Log(object message) { Write("", message, Console.Out); }

		public static void LogError(object message) { Write("Error: ", message, Console.Error); }

		public static void LogException(Exception e) { Write("Error: ", e, Console.Error); }

		static void Write(string prefix, object message, System.IO.TextWriter to)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			lock (History) History.Add(line);
			to.WriteLine(line);
		}
	}
}
