using UnityEngine;
using Holoville.HOTween;

public class FadeBtns : MonoBehaviour
{
	public GameObject[] btns;

	// isImmediate : around a level clear the buttons go and come back at once, otherwise they shrink or grow
	public void FadeBtn(bool isShow, bool isImmediate)
	{
		for(int i = 0; i < btns.Length; ++i)
		{
			GameObject btn = btns[i];
			Vector3 to = isShow ? Vector3.one : Vector3.zero;
			HOTween.Complete(btn.transform);
			if(isImmediate)
			{
				btn.transform.localScale = to;
				btn.SetActive(isShow);
				continue;
			}
			btn.SetActive(true);
			btn.transform.localScale = isShow ? Vector3.zero : Vector3.one;
			HOTween.To(btn.transform, 0.3f, new TweenParms().Prop("localScale", to).Ease(EaseType.EaseOutBack).OnComplete(() => btn.SetActive(isShow)));
		}
	}
}
