// Stand-in for the Facebook SDK (Facebook.Unity.FB): Init marks the SDK initialised and calls back at once;
// ActivateApp only logs. Nothing goes over the network.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(Action onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }
	}
}
