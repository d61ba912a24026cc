// Stand-in for the ad service (PriveLio.Context.AdManager): no ads are shown. A rewarded video can play while the
// service runs and the network is reachable; it "plays" and reports on the next frame whether it was watched.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio.Context
{
	public static class AdManager
	{
		static readonly List<Action> pending = new List<Action>();

		static AdManager()
		{
			Engine.AfterUpdate += dt => {
				Action[] calls = pending.ToArray();
				pending.Clear();
				foreach (Action call in calls) call();
			};
			Engine.Resetting += () => pending.Clear();
		}

		public static bool IsRunning { get; private set; }

		public static void Run() { IsRunning = true; Debug.Log("AdManager.Run"); }

		public static void Stop() { IsRunning = false; Debug.Log("AdManager.Stop"); }

		public static void SkipInterstitial(float seconds) { Debug.Log("AdManager.SkipInterstitial " + seconds); }

		public static bool IsPossibleToShowVideo()
		{
			return IsRunning && Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void ShowVideo(string zone, Action<bool> done, int x = 0)
		{
			bool watched = IsPossibleToShowVideo();
			Debug.Log("AdManager.ShowVideo " + zone + (watched ? " played" : " not available"));
			if (done != null) pending.Add(() => done(watched));
		}
	}
}
