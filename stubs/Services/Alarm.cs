// Stand-in for local notifications (PriveLio.Alarm): nothing is scheduled on a device; registered alarms are kept
// by id (a new one with the same id replaces it) so they can be listed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio
{
	public static class Alarm
	{
		public struct Entry
		{
			public string title;
			public string message;
			public DateTime time;
		}

		static readonly SortedDictionary<string, Entry> registered = new SortedDictionary<string, Entry>();

		// Engine.Reset is a new run of the program, which starts with none.
		static Alarm() { Engine.Resetting += () => registered.Clear(); }

		public static IReadOnlyDictionary<string, Entry> Registered { get { return registered; } }

		public static void Register(string id, string title, string message, DateTime time)
		{
			registered[id] = new Entry { title = title, message = message, time = time };
			Debug.Log("Alarm.Register " + id + " " + time.ToString("yyyy-MM-dd HH:mm") + " " + message);
		}

		public static void Unregister(string id)
		{
			registered.Remove(id);
		}
	}
}
