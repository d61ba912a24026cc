// Stand-in for the Unity engine's Resources and TextAsset: files under the game's Resources folder, loaded by path without extension.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		// Host addition: the folder that stands for the game's Resources.
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			string file = Path.Combine(Root, path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				file = Directory.Exists(dir)
					? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault()
					: null;
			}
			if (file == null) return null;
			return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] bytes) { data = bytes; }

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public string text
		{
			get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); }
		}

		public override string ToString() { return text; }
	}
}
