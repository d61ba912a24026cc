using UnityEngine;
using System.Collections.Generic;

public class LetterBoard : MonoBehaviour
{
	private List<LetterWidget> letterList = new List<LetterWidget>();
	private List<int> slotList = new List<int>();
	private float radius = 2.5f;

	void Awake()
	{
		// the wheel sits under the cross board
		transform.localPosition = new Vector3(0f, -6f, 0f);
	}

	// one tile per letter on a circle of the given radius, the first one on top, clockwise
	public void ShowLetter(string[] letters, float _radius)
	{
		ClearLetter();
		radius = _radius;

		for(int i = 0; i < letters.Length; ++i)
		{
			LetterWidget lw = BMPool.GetItem<LetterWidget>("letter", transform);
			lw.Init(i, letters[i]);
			lw.transform.localPosition = GetLetterPosition(i, letters.Length);
			lw.ShowLetter(i * 0.05f);
			letterList.Add(lw);
			slotList.Add(i);
		}
	}

	Vector3 GetLetterPosition(int slot, int count)
	{
		float angle = Mathf.PI / 2f - slot * 2f * Mathf.PI / count;
		return new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, -1f);
	}

	void ClearLetter()
	{
		for(int i = 0; i < letterList.Count; ++i)
		{
			BMPool.Abandon(letterList[i].gameObject);
		}
		letterList.Clear();
		slotList.Clear();
	}

	// tiles change places, each keeps its Idx and Letter
	public void Shuffle()
	{
		int count = letterList.Count;
		if(count < 2)
		{
			return;
		}

		List<int> before = new List<int>(slotList);
		bool isSame = true;
		while(isSame)
		{
			for(int i = count - 1; i > 0; --i)
			{
				int j = Random.Range(0, i + 1);
				int tmp = slotList[i];
				slotList[i] = slotList[j];
				slotList[j] = tmp;
			}
			for(int i = 0; i < count; ++i)
			{
				if(slotList[i] != before[i])
				{
					isSame = false;
					break;
				}
			}
		}

		for(int i = 0; i < count; ++i)
		{
			letterList[i].MoveLetter(GetLetterPosition(slotList[i], count));
		}
	}

	public void ShowClearLetterBoard()
	{
		for(int i = 0; i < letterList.Count; ++i)
		{
			letterList[i].ShowClearLetter();
		}
	}

	// distinct tiles spelling the keyword in order
	public List<LetterWidget> GetLetterWidgetByKeyword(string keyword)
	{
		List<LetterWidget> lws = new List<LetterWidget>();
		for(int i = 0; i < keyword.Length; ++i)
		{
			string ch = keyword[i].ToString();
			for(int j = 0; j < letterList.Count; ++j)
			{
				if(!lws.Contains(letterList[j]) && string.Equals(letterList[j].Letter, ch, System.StringComparison.OrdinalIgnoreCase))
				{
					lws.Add(letterList[j]);
					break;
				}
			}
		}
		return lws;
	}
}
