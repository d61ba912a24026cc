// Stand-in for the Unity engine's Application and Screen (with NetworkReachability, SystemLanguage, ScreenOrientation): settings the host can change.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English = 10, Korean = 23, Unknown = 42 }

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Application
	{
		static string Env(string name) { var v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? null : v; }

		public static string persistentDataPath { get; set; } =
			Env("WORDFARM_PREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wordfarm");

		public static string dataPath { get; set; } = Env("WORDFARM_DATA") ?? AppContext.BaseDirectory.TrimEnd('/', '\\');

		public static NetworkReachability internetReachability { get; set; } =
			string.Equals(Env("WORDFARM_NETWORK"), "off", StringComparison.OrdinalIgnoreCase)
				? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}
}
