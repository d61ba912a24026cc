using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class FingerAnimation : MonoBehaviour
{
	public tk2dSprite hand;

	private List<LetterWidget> path = new List<LetterWidget>();
	private string aniId = "fingerAnimation";

	void Awake()
	{
		hand.SetSprite("img_finger");
		hand.transform.localPosition = new Vector3(0.3f, -0.5f, 0f);
		gameObject.SetActive(false);
	}

	public void SetPath(List<LetterWidget> lws)
	{
		path = new List<LetterWidget>(lws);
	}

	// the finger glides over the path's tiles, again and again, until Stop
	public void Show(bool isShow)
	{
		Stop();
		if(!isShow || path.Count == 0)
		{
			return;
		}

		gameObject.SetActive(true);
		transform.position = GetFingerPosition(0);

		Sequence seq = new Sequence(new SequenceParms().Id(aniId).Loops(-1, LoopType.Restart));
		seq.Append(HOTween.To(transform, 0.2f, new TweenParms().Prop("position", GetFingerPosition(0))));
		seq.AppendInterval(0.3f);
		for(int i = 1; i < path.Count; ++i)
		{
			seq.Append(HOTween.To(transform, 0.5f, new TweenParms().Prop("position", GetFingerPosition(i)).Ease(EaseType.Linear)));
		}
		seq.AppendInterval(0.6f);
		seq.Play();
	}

	public void Stop()
	{
		HOTween.Kill(aniId);
		gameObject.SetActive(false);
	}

	Vector3 GetFingerPosition(int i)
	{
		Vector3 pos = path[i].transform.position;
		pos.z = -55f;
		return pos;
	}
}
