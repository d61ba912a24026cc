// Stand-in for the Unity engine's player loop (host-facing, not Unity API): the object registry, AddComponent, and one frame per Step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();

		// Every live GameObject, in creation order.
		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		// Runs each frame after the coroutines and before LateUpdate, with the frame's delta time (tweens hook here).
		public static event Action<float> AfterUpdate;

		// Runs last in each frame (after OnGUI): per-frame input and GUI state is cleared here.
		public static event Action EndOfFrame;

		// Runs at the end of Reset, after every object is gone: other stand-ins drop their state here.
		public static event Action Resetting;

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Unregister(GameObject go) { objects.Remove(go); }

		public static void Step(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			var behaviours = Behaviours();
			foreach (var mb in behaviours)
				if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Messages.Call(mb, "Start"); }
			foreach (var mb in behaviours)
				if (mb.started && mb.isActiveAndEnabled) Messages.Call(mb, "Update");
			Coroutines.Resume(false);
			AfterUpdate?.Invoke(dt);
			foreach (var mb in Behaviours())
				if (mb.started && mb.isActiveAndEnabled) Messages.Call(mb, "LateUpdate");
			foreach (var mb in Behaviours())
				if (mb.isActiveAndEnabled) Messages.Call(mb, "OnGUI");
			Coroutines.Resume(true);
			EndOfFrame?.Invoke();
		}

		public static void Reset()
		{
			for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
				foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) Object.DestroyImmediate(go);
			foreach (var go in objects.ToList()) go.destroyed = true;
			objects.Clear();
			Coroutines.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Resetting?.Invoke();
		}

		public static void Quit()
		{
			foreach (var mb in Behaviours()) Messages.Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		// Create; honour [RequireComponent]; fill serialized fields; apply the view file; Awake; OnEnable.
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.destroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			go.AttachComponent(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
			Loading.FillFields(c);
			Loading.ApplyView(c);
			if (c is Behaviour b)
			{
				Messages.Call(b, "Awake");
				if (!b.destroyed && b.enabled && go.activeInHierarchy) Messages.Call(b, "OnEnable");
			}
			return c;
		}

		// The object and everything under it, parents before children.
		internal static IEnumerable<GameObject> Subtree(GameObject root)
		{
			yield return root;
			foreach (var child in root.transform.children.ToList())
				foreach (var go in Subtree(child.gameObject)) yield return go;
		}

		internal static Dictionary<GameObject, bool> ActiveStates(GameObject root)
		{
			return Subtree(root).ToDictionary(go => go, go => go.activeInHierarchy);
		}

		// After an activation change: OnEnable / OnDisable where the object's active-in-hierarchy state changed.
		internal static void NotifyActiveChanges(Dictionary<GameObject, bool> before)
		{
			foreach (var pair in before)
			{
				var go = pair.Key;
				bool now = go.activeInHierarchy;
				if (go.destroyed || now == pair.Value) continue;
				foreach (var b in go.components.OfType<Behaviour>().ToList())
				{
					if (b.destroyed || !b.enabled) continue;
					Messages.Call(b, now ? "OnEnable" : "OnDisable");
				}
				if (!now) foreach (var mb in go.components.OfType<MonoBehaviour>()) Coroutines.Stop(mb, c => true);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb) { Coroutines.Stop(mb, c => true); }
	}
}
