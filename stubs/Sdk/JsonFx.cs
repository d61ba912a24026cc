// Stand-in for JsonFx (JsonFx.Json): reading and writing JSON is handed on to Newtonsoft.Json. Members keep
// their names, fields marked [System.NonSerialized] are left out, and the output is plain compact JSON.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value) { return JsonConvert.DeserializeObject<T>(value); }
	}

	public class JsonWriter
	{
		public static string Serialize(object value) { return JsonConvert.SerializeObject(value, Formatting.None); }
	}
}
