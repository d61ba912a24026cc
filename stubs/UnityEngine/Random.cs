// Stand-in for the Unity engine's Random: seedable (InitState, or the WORDFARM_SEED environment setting at start).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = NewStart();

		static System.Random NewStart()
		{
			return int.TryParse(Environment.GetEnvironmentVariable("WORDFARM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();
		}

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value { get { return (float)rng.NextDouble(); } }

		// Integer range: min inclusive, max exclusive (min when max <= min).
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		// Float range: both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
	}
}
