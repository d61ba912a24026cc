using System.Collections.Generic;

// Small helpers shared by the game's widgets.
public static class CommonFun
{
	// Every in-use item of that pool goes back to it.
	public static void ClearRecycleWidget(string item)
	{
		BMPool.AbandonAll(item);
	}

	// The list shuffled in place (Fisher-Yates on the engine's seedable random) and returned.
	public static List<T> Randomize<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
		return list;
	}
}
