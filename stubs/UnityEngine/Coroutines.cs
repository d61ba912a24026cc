// Stand-in for the Unity engine's coroutine scheduler: runs each routine to its next yield and resumes it on the frame clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static bool inEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (owner == null ? "null" : owner.name) + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(c);
			Advance(c);
			return c;
		}

		// Runs the routine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			bool moved;
			try { moved = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); moved = false; }
			if (c.done) return;
			if (!moved) { Finish(c); return; }
			object y = c.routine.Current;
			c.resumeFrame = Time.frameCount + 1;
			c.resumeTime = 0f;
			c.atEndOfFrame = false;
			c.waitFor = null;
			if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
			else if (y is WaitForEndOfFrame) { c.atEndOfFrame = true; c.resumeFrame = Time.frameCount + (inEndOfFrame ? 1 : 0); }
			else if (y is Coroutine child) c.waitFor = child;
			else if (y is IEnumerator nested) c.waitFor = Start(c.owner, nested, null);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
			foreach (var parent in running.Where(p => p.waitFor == c).ToList())
				if (!parent.done && parent.owner.gameObject.activeInHierarchy) Advance(parent);
		}

		// One pass over the waiting routines: the main pass after Update, or the end-of-frame pass after OnGUI.
		internal static void Resume(bool endOfFrame)
		{
			inEndOfFrame = endOfFrame;
			foreach (var c in running.ToList())
			{
				if (c.done) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { Drop(c); continue; }
				if (c.atEndOfFrame != endOfFrame || Time.frameCount < c.resumeFrame) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (Time.time + 1e-4f < c.resumeTime) continue;
				Advance(c);
			}
			inEndOfFrame = false;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in running.Where(c => c.owner == (object)owner && which(c)).ToList()) Drop(c);
		}

		static void Drop(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		internal static void Clear()
		{
			foreach (var c in running) c.done = true;
			running.Clear();
		}
	}
}
