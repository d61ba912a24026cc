using UnityEngine;

namespace BMCommon
{
	public static class BMTool
	{
		const string DeviceKey = "BMTOOL_DEVICE_ID";

		// Makes every pixel opaque, in place.
		public static void ConvertToNonTransparent(Texture2D tex)
		{
			Color[] px = tex.GetPixels();
			for (int i = 0; i < px.Length; i++) px[i].a = 1f;
			tex.SetPixels(px);
			tex.Apply();
		}

		// A value in [0, range) that stays the same on this install (from an id made once and kept in PlayerPrefs).
		public static int GetUniqueIndex(int range)
		{
			int id = PlayerPrefs.GetInt(DeviceKey, -1);
			if (id < 0)
			{
				id = Random.Range(0, int.MaxValue);
				PlayerPrefs.SetInt(DeviceKey, id);
			}
			return id % range;
		}
	}
}
