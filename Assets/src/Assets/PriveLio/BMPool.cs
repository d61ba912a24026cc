using System;
using System.Collections.Generic;
using UnityEngine;
using PriveLio;

// Object pool by item name: an item is an object of that name carrying the item's widget component.
public static class BMPool
{
	static readonly Dictionary<string, Type> registry = new Dictionary<string, Type>
	{
		{ "crossboard", typeof(CrossBoardWidget) },
		{ "crossword", typeof(CrossWordWidget) },
		{ "crossblock", typeof(CrossBlockWidget) },
		{ "theme", typeof(ThemeWidget) },
		{ "package", typeof(PackageWidget) },
		{ "level", typeof(LevelWidget) },
		{ "miniletter", typeof(LetterWidget) },
		{ "letter", typeof(LetterWidget) },
		{ "pickletterwidget", typeof(PickLetterWidget) },
		{ "movecoin", typeof(MoveCoin) },
		{ "compliment", typeof(Compliment) },
		{ "mole", typeof(MoleWidget) },
		{ "butterfly", typeof(Butterfly) },
		{ "minifarmwidget", typeof(MiniFarmWidget) },
		{ "minifarmtext", typeof(MiniFarmTextWidget) },
		{ "effheartbrake", typeof(HeartBrakeWidget) },
	};

	static readonly Dictionary<string, List<GameObject>> free = new Dictionary<string, List<GameObject>>();
	static readonly Dictionary<string, List<GameObject>> used = new Dictionary<string, List<GameObject>>();
	static readonly Dictionary<GameObject, string> itemOf = new Dictionary<GameObject, string>(ReferenceEqualityComparer.Instance);
	static GameObject root;
	static int run;

	// Drops the items of an earlier engine run (the reset destroyed them).
	static void Check()
	{
		if (run == SceneRunner.Run) return;
		run = SceneRunner.Run;
		free.Clear();
		used.Clear();
		itemOf.Clear();
		root = null;
	}

	static List<GameObject> List(Dictionary<string, List<GameObject>> lists, string item)
	{
		List<GameObject> l;
		if (!lists.TryGetValue(item, out l)) lists[item] = l = new List<GameObject>();
		return l;
	}

	static Transform Root()
	{
		if (root == null)
		{
			root = new GameObject("BMPool");
			root.SetActive(false);
		}
		return root.transform;
	}

	static GameObject Create(string item)
	{
		Type type;
		if (!registry.TryGetValue(item, out type))
			throw new ArgumentException("BMPool: unknown item '" + item + "'");
		GameObject go = new GameObject(item);
		go.AddComponent(type);
		itemOf[go] = item;
		return go;
	}

	// A free (or new) item, parented under parent and active.
	public static T GetItem<T>(string item, Transform parent) where T : Component
	{
		Check();
		List<GameObject> f = List(free, item);
		f.RemoveAll(o => o == null);
		GameObject go;
		if (f.Count > 0)
		{
			go = f[f.Count - 1];
			f.RemoveAt(f.Count - 1);
		}
		else
		{
			go = Create(item);
		}
		List(used, item).Add(go);
		go.transform.SetParent(parent, false);
		go.SetActive(true);
		return go.GetComponent<T>();
	}

	// Back to the pool, hidden; a second call does nothing.
	public static void Abandon(GameObject obj)
	{
		Check();
		if (obj == null) return;
		string item;
		if (!itemOf.TryGetValue(obj, out item))
		{
			obj.SetActive(false);
			return;
		}
		List<GameObject> u = List(used, item);
		int i = u.FindIndex(o => ReferenceEquals(o, obj));
		if (i < 0) return;
		u.RemoveAt(i);
		obj.SetActive(false);
		obj.transform.SetParent(Root(), false);
		List(free, item).Add(obj);
	}

	public static void WarmUpItem(string item, int count)
	{
		Check();
		List<GameObject> f = List(free, item);
		for (int i = 0; i < count; i++)
		{
			GameObject go = Create(item);
			go.SetActive(false);
			go.transform.SetParent(Root(), false);
			f.Add(go);
		}
	}

	// Abandons every item of that name now in use.
	internal static void AbandonAll(string item)
	{
		Check();
		foreach (GameObject go in List(used, item).ToArray())
			Abandon(go);
		List(used, item).RemoveAll(o => o == null);
	}
}
