using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

// The chicken yard of the egg game: one ChickenWidget per word of the board.
public class ChickenMove : MonoBehaviour {

	List<ChickenWidget> chickenList = new List<ChickenWidget>();

	public void MoveChicken(bool isInit, string[] words)
	{
		for (int i = 0; i < words.Length; i++)
		{
			if (i == chickenList.Count)
			{
				var item = new GameObject("chicken").AddComponent<ChickenWidget>();
				item.transform.parent = this.transform;
				chickenList.Add(item);
			}

			var chicken = chickenList[i];
			Vector3 pos = new Vector3(i % 2 == 0 ? -2.6f : 2.6f, -1.5f - (i / 2) * 4.5f, -0.1f);

			HOTween.Kill(chicken.transform);
			chicken.gameObject.SetActive(true);
			chicken.Init(words[i]);

			if (isInit)
			{
				chicken.transform.localPosition = pos;
			}
			else
			{
				// the new chickens walk in from the right
				chicken.transform.localPosition = pos + new Vector3(8f, 0f, 0f);
				HOTween.To(chicken.transform, 1.2f, new TweenParms().Prop("localPosition", pos));
			}
		}

		for (int i = words.Length; i < chickenList.Count; i++)
		{
			chickenList[i].gameObject.SetActive(false);
		}
	}

	public GameObject GetAnswerObject(int idx)
	{
		return this.chickenList[idx].gameObject;
	}
}
