using System.Collections.Generic;
using UnityEngine;

// One mini-farm run: the chosen game, its questions, score and hearts.
public static class MiniFarmData
{
	const int startLife = 3;

	static MINI_FARM status = MINI_FARM.NONE;
	static int answerCount = 0;
	static int life = 0;
	static int useLife = 0;
	static int answerIdx = 0;

	static Data.Mole mole;
	static Data.Egg egg;
	static int harvestIdx = 0;

	static List<int> moleOrder = new List<int>();
	static List<int> eggOrder = new List<int>();
	static List<int> harvestOrder = new List<int>();

	static Dictionary<int, bool> harvestExample = new Dictionary<int, bool>();
	static List<string> harvestCheck = new List<string>();

	public static MINI_FARM Status
	{
		get { return status; }
	}

	public static int Goal
	{
		get { return 10; }
	}

	public static int AnswerCount
	{
		get { return answerCount; }
	}

	public static int Life
	{
		get { return life; }
	}

	public static int UseLife
	{
		get { return useLife; }
	}

	public static int AnswerIdx
	{
		get { return answerIdx; }
	}

	// key = index into Root.harvest, value = the misspelling was shown
	public static Dictionary<int, bool> HarvestExample
	{
		get { return harvestExample; }
	}

	// the pick for each HarvestExample key, same order: "true", "false" or "over"
	public static List<string> HarvestCheck
	{
		get { return harvestCheck; }
	}

	public static void StartGame(MINI_FARM _status)
	{
		status = _status;
		answerCount = 0;
		life = startLife;
		useLife = 0;
		answerIdx = 0;
		harvestExample.Clear();
		harvestCheck.Clear();
		harvestOrder.Clear();
	}

	public static void ReStart()
	{
		StartGame(status);
	}

	public static void ResetLife()
	{
		life = startLife;
	}

	public static bool IsGameOver()
	{
		return life <= 0 || answerCount >= Goal;
	}

	public static void OverLife()
	{
		life--;
		useLife++;
	}

	public static void HarvestCheckTimeOver()
	{
		harvestCheck.Add("over");
	}

	public static bool CheckAnswer(string selectWord)
	{
		bool isAnswer = false;

		if (status == MINI_FARM.MOLE)
		{
			isAnswer = selectWord == mole.wrong;
		}
		else if (status == MINI_FARM.EGG)
		{
			isAnswer = selectWord == egg.answer;
		}
		else if (status == MINI_FARM.HARVEST)
		{
			harvestCheck.Add(selectWord);
			isAnswer = (selectWord == "true") == !harvestExample[harvestIdx];
		}

		if (isAnswer)
		{
			answerCount++;
		}
		else
		{
			OverLife();
		}

		return isAnswer;
	}

	// the mole's one wrong word among three of its right words; AnswerIdx = the wrong word
	public static string[] GetMoleBoard()
	{
		Data.Mole[] moles = DataContainer<Data.Root>.Data.moles;
		mole = moles[NextIndex(moleOrder, moles.Length)];

		List<string> rights = new List<string>(mole.answer);
		Shuffle(rights);

		List<string> words = rights.GetRange(0, Mathf.Min(3, rights.Count));
		words.Add(mole.wrong);
		Shuffle(words);

		answerIdx = words.IndexOf(mole.wrong);
		return words.ToArray();
	}

	// the right word among the wrong ones; AnswerIdx = the right word
	public static string[] GetEggBoard()
	{
		Data.Egg[] eggs = DataContainer<Data.Root>.Data.eggs;
		egg = eggs[NextIndex(eggOrder, eggs.Length)];

		List<string> words = new List<string>(egg.wrong);
		words.Add(egg.answer);
		Shuffle(words);

		answerIdx = words.IndexOf(egg.answer);
		return words.ToArray();
	}

	// the next unused harvest word, shown right or misspelt
	public static string GetHarvestBoard()
	{
		Data.Harvest[] harvest = DataContainer<Data.Root>.Data.harvest;
		if (harvestOrder.Count == 0)
		{
			// every word asked: the log starts over with them
			harvestExample.Clear();
			harvestCheck.Clear();
		}
		harvestIdx = NextIndex(harvestOrder, harvest.Length);

		bool isWrong = Random.Range(0, 2) == 0;
		harvestExample[harvestIdx] = isWrong;

		return isWrong ? harvest[harvestIdx].wrong : harvest[harvestIdx].answer;
	}

	static int NextIndex(List<int> order, int count)
	{
		if (order.Count == 0)
		{
			for (int i = 0; i < count; i++)
			{
				order.Add(i);
			}
			Shuffle(order);
		}

		int idx = order[0];
		order.RemoveAt(0);
		return idx;
	}

	static void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
