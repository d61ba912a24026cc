using System.IO;
using UnityEngine;

// The game's data set, loaded once from Resources "Data/<type name><postfix>" (protobuf, read by DataBuilder).
public static class DataContainer<T> where T : class
{
	static T data;
	static string postfix = "A";	// until Director picks the data set (a scene opened on its own uses A)

	public static T Data
	{
		get
		{
			if (data == null)
			{
				string path = "Data/" + typeof(T).Name + postfix;
				TextAsset asset = Resources.Load(path) as TextAsset;
				if (asset == null) throw new FileNotFoundException("DataContainer: no resource " + path);
				using (MemoryStream ms = new MemoryStream(asset.bytes))
					data = (T)new DataBuilder().Deserialize(ms, null, typeof(T));
			}
			return data;
		}
	}

	public static void SetPostfix(string value)
	{
		if (value == postfix) return;
		postfix = value ?? "";
		data = null;
	}

	public static string GetPostfix()
	{
		return postfix;
	}

	// Reads the data again on the next use.
	public static void Reload()
	{
		data = null;
	}
}
