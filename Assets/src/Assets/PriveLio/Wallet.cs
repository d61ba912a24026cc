using UnityEngine;

namespace PriveLio
{
	// The player's items (coins, hints, picks, drops, pack rewards…), kept in PlayerPrefs under "WALLET_<item>".
	public static class Wallet
	{
		static string Key(string item) { return "WALLET_" + item; }

		public static int GetItemCount(string item)
		{
			return PlayerPrefs.GetInt(Key(item), 0);
		}

		public static void Use(string item, int count, string reason)
		{
			PlayerPrefs.SetInt(Key(item), GetItemCount(item) - count);
		}

		public static void Gain(string item, int count, string reason)
		{
			PlayerPrefs.SetInt(Key(item), GetItemCount(item) + count);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
