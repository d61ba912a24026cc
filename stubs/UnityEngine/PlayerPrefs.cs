// Stand-in for the Unity engine's PlayerPrefs: kept in memory, read from and saved to PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		// Host addition: the file the prefs are read from and saved to.
		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// Host addition: forget what is in memory and read the file again (the folder may have changed).
		public static void Reload()
		{
			loadedFrom = FilePath;
			prefs = new Dictionary<string, object>();
			if (!File.Exists(loadedFrom)) return;
			foreach (var p in JObject.Load(new JsonTextReader(new StringReader(File.ReadAllText(loadedFrom))) { DateParseHandling = DateParseHandling.None }).Properties())
			{
				if (p.Value.Type == JTokenType.Integer) prefs[p.Name] = p.Value.ToObject<int>();
				else if (p.Value.Type == JTokenType.Float) prefs[p.Name] = p.Value.ToObject<float>();
				else prefs[p.Name] = p.Value.ToString();
			}
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null || loadedFrom != FilePath) Reload();
				return prefs;
			}
		}

		static T Get<T>(string key, T defaultValue) { return Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			var data = Prefs;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			var json = new JObject(data.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p => new JProperty(p.Key, p.Value)));
			File.WriteAllText(loadedFrom, json.ToString(Formatting.Indented));
		}
	}
}
