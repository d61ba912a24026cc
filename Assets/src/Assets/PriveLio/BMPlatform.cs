using UnityEngine;

namespace PriveLio.Context
{
	// Facts about this install on this device.
	public static class BMPlatform
	{
		const string RunKey = "BMPLATFORM_RUN";
		static int run;
		static bool firstRun;

		// True during the first run of the game; fixed for the whole run (decided on the first read, which records the run).
		public static bool isFirstRun
		{
			get
			{
				if (run != SceneRunner.Run)
				{
					run = SceneRunner.Run;
					firstRun = PlayerPrefs.GetInt(RunKey, 0) == 0;
					PlayerPrefs.SetInt(RunKey, 1);
				}
				return firstRun;
			}
		}
	}
}
