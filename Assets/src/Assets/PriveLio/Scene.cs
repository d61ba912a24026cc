using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using PriveLio;

// The scene engine: scenes and popups by name, a popup stack with a waiting queue, messages to open handlers,
// input lock and the escape key. Each scene or popup is one object named after it, created on first use and kept.
public static class Scene
{
	static readonly Dictionary<string, Type> registry = new Dictionary<string, Type>
	{
		{ "MainScene", typeof(MainSceneHandler) },
		{ "MiniFarmScene", typeof(MiniFarmSceneHandler) },
		{ "PackageScene", typeof(PackageSceneHandler) },
		{ "PlayScene", typeof(PlaySceneHandler) },
		{ "EditorScene", typeof(EditorSceneHandler) },
		{ "PlayPopup", typeof(PlayPopupHandler) },
		{ "PackagePopup", typeof(PackagePopupHandler) },
		{ "MiniFarmPopup", typeof(MiniFarmPopupHandler) },
		{ "SettingPopup", typeof(SettingPopupHandler) },
		{ "ShopPopup", typeof(ShopPopupHandler) },
		{ "AlertPopup", typeof(AlertPopupHandler) },
		{ "DailyWheelPopup", typeof(DailyWheelPopupHandleer) },
		{ "HalloweenEventPopup", typeof(HalloweenEventPopupHandler) },
		{ "BonusPopup", typeof(BonusPopupHandler) },
		{ "LevelPopup", typeof(LevelPopupHandler) },
		{ "ClearPopup", typeof(ClearPopupHandler) },
		{ "MiniFarmTutorialPopup", typeof(MiniFarmTutorialPopupHandler) },
		{ "MiniFarmOverPopup", typeof(MiniFarmOverPopupHandler) },
		{ "MiniFarmHowtoPopup", typeof(MiniFarmHowtoPopupHandler) },
		{ "MiniFarmReviewPopup", typeof(MiniFarmReviewPopupHandler) },
	};

	class Popup
	{
		public string name;
		public object param;
		public Action<object> onClose;
		public MonoBehaviour handler;
	}

	static readonly Dictionary<string, MonoBehaviour> handlers = new Dictionary<string, MonoBehaviour>();
	static readonly List<Popup> popups = new List<Popup>();	// open popups, top last
	static readonly Queue<Popup> queue = new Queue<Popup>();
	static MonoBehaviour current;
	static int run;
	static bool escapeEvent;
	static float changeTime;

	// Drops the state of an earlier engine run (its objects were destroyed by the reset).
	static void Check()
	{
		if (run == SceneRunner.Run) return;
		run = SceneRunner.Run;
		handlers.Clear();
		popups.Clear();
		queue.Clear();
		current = null;
		escapeEvent = false;
		changeTime = 0f;
	}

	public static bool EnableAndroidEscapeEvent
	{
		get { Check(); return escapeEvent; }
		set { Check(); escapeEvent = value; }
	}

	public static float SceneChangeTime
	{
		get { Check(); return changeTime; }
		set { Check(); changeTime = value; }
	}

	static MonoBehaviour GetHandler(string name)
	{
		MonoBehaviour h;
		if (handlers.TryGetValue(name, out h) && h != null) return h;
		Type type;
		if (!registry.TryGetValue(name, out type))
			throw new ArgumentException("Scene: unknown scene or popup '" + name + "'");
		h = (MonoBehaviour)new GameObject(name).AddComponent(type);
		handlers[name] = h;
		return h;
	}

	public static void ChangeTo(string scene, object param = null)
	{
		Check();
		MonoBehaviour next = GetHandler(scene);
		foreach (Popup p in popups)	// the popups still open belong to the scene that is left
		{
			((IPopupWnd)p.handler).OnLeavePopup();
			p.handler.gameObject.SetActive(false);
		}
		popups.Clear();
		if (current != null)
		{
			((IGameScene)current).OnLeaveScene();
			if (current != next) current.gameObject.SetActive(false);
		}
		current = next;
		next.gameObject.SetActive(true);
		((IHandlerBase)next).DoDataExchange();
		((IGameScene)next).OnEnterScene(param);
		ShowQueued();
	}

	public static void ShowPopup(string popup, object param = null, Action<object> onClose = null)
	{
		Check();
		Show(new Popup { name = popup, param = param, onClose = onClose });
	}

	static void Show(Popup p)
	{
		p.handler = GetHandler(p.name);
		popups.RemoveAll(o => o.name == p.name);
		popups.Add(p);
		p.handler.gameObject.SetActive(true);
		IPopupWnd wnd = (IPopupWnd)p.handler;
		wnd.DoDataExchange();
		wnd.OnEnterPopup(p.param);
	}

	// Shows the popup once no popup is open; queued popups come in call order.
	public static void QueuePopup(string popup, object param = null, Action<object> onClose = null)
	{
		Check();
		queue.Enqueue(new Popup { name = popup, param = param, onClose = onClose });
		ShowQueued();
	}

	static void ShowQueued()
	{
		while (popups.Count == 0 && queue.Count > 0)
			Show(queue.Dequeue());
	}

	// Closes the popup, releases the input lock, then runs its onClose with the result.
	public static void ClosePopup(string popup, object result)
	{
		Check();
		Unlock();
		int i = popups.FindLastIndex(o => o.name == popup);
		if (i < 0) return;
		Popup p = popups[i];
		popups.RemoveAt(i);
		if (p.handler != null)
		{
			((IPopupWnd)p.handler).OnLeavePopup();
			p.handler.gameObject.SetActive(false);
		}
		if (p.onClose != null) p.onClose(result);
		ShowQueued();
	}

	// Calls the method (any visibility) on the open scene or popup whose handler is a T; nothing when none is open.
	public static void SendMessage<T>(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
	{
		Check();
		MonoBehaviour target = null;
		for (int i = popups.Count - 1; i >= 0 && target == null; i--)
			if (popups[i].handler is T && popups[i].handler != null) target = popups[i].handler;
		if (target == null && current is T && current != null) target = current;
		if (target == null) return;
		if (!Invoke(target, method, value) && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("Scene.SendMessage " + method + " has no receiver on " + typeof(T).Name);
	}

	// One-parameter receiver when a value is given, else a zero-parameter one; either is used when it is the only one.
	static bool Invoke(object target, string method, object value)
	{
		MethodInfo zero = null, one = null;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != method || m.IsGenericMethodDefinition) continue;
				int n = m.GetParameters().Length;
				if (n == 0 && zero == null) zero = m;
				else if (n == 1 && one == null) one = m;
			}
		}
		MethodInfo pick = value != null ? (one ?? zero) : (zero ?? one);
		if (pick == null) return false;
		object[] args = null;
		if (pick == one)
		{
			Type pt = one.GetParameters()[0].ParameterType;
			args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
		}
		try
		{
			pick.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);	// as a message call in the engine: logged, not thrown
		}
		return true;
	}

	// Escape key (polled by SceneRunner): "OnEscape" to the top popup, else to the scene; a missing receiver is fine.
	internal static void OnEscapeKey()
	{
		Check();
		if (!escapeEvent) return;
		MonoBehaviour top = popups.Count > 0 ? popups[popups.Count - 1].handler : current;
		if (top != null) Invoke(top, "OnEscape", null);
	}

	public static void Lock()
	{
		tk2dUIManager.Instance.InputEnabled = false;
	}

	public static void Unlock()
	{
		tk2dUIManager.Instance.InputEnabled = true;
	}

	// World bounds of the object's renderers and those of its active children.
	public static Bounds GetBound(GameObject obj)
	{
		Renderer[] rs = obj.GetComponentsInChildren<Renderer>();
		if (rs.Length == 0) return new Bounds(obj.transform.position, Vector3.zero);
		Bounds b = rs[0].bounds;
		for (int i = 1; i < rs.Length; i++) b.Encapsulate(rs[i].bounds);
		return b;
	}

	// Visible world size of an orthographic camera.
	public static Vector2 GetCameraSizeInWorldSpace(Camera cam)
	{
		float h = cam.orthographicSize * 2f;
		return new Vector2(h * cam.aspect, h);
	}
}
