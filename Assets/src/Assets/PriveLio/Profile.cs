using System;
using System.Globalization;
using UnityEngine;

namespace PriveLio
{
	// The player's profile: when the game was installed (first asked), and whether cheats are on.
	public static class Profile
	{
		const string InstallKey = "PROFILE_INSTALL_TIME";

		public static DateTime InstallTime
		{
			get
			{
				string s = PlayerPrefs.GetString(InstallKey, "");
				if (s != "") return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				DateTime now = DateTime.Now;
				PlayerPrefs.SetString(InstallKey, now.ToString("o", CultureInfo.InvariantCulture));
				return now;
			}
		}

		public static bool IsEnableCheat { get { return false; } }
	}
}
