using UnityEngine;
using Holoville.HOTween;
using TMPro;

public class FadeBtns : MonoBehaviour
{
	public GameObject[] btns;

	// isImmediate : around a level clear the buttons go and come back at once, otherwise they fade
	public void FadeBtn(bool isShow, bool isImmediate)
	{
		float duration = isImmediate ? 0f : 0.3f;
		for(int i = 0; i < btns.Length; ++i)
		{
			GameObject btn = btns[i];
			HOTween.Complete(btn.transform);
			if(isShow)
			{
				btn.SetActive(true);
			}

			foreach(tk2dSprite sprite in btn.GetComponentsInChildren<tk2dSprite>(true))
			{
				Color clr = sprite.color;
				HOTween.Complete(sprite);
				clr.a = isShow ? 1f : 0f;
				if(duration > 0f)
					HOTween.To(sprite, duration, new TweenParms().Prop("color", clr));
				else
					sprite.color = clr;
			}
			foreach(TextMeshPro text in btn.GetComponentsInChildren<TextMeshPro>(true))
			{
				Color clr = text.color;
				HOTween.Complete(text);
				clr.a = isShow ? 1f : 0f;
				if(duration > 0f)
					HOTween.To(text, duration, new TweenParms().Prop("color", clr));
				else
					text.color = clr;
			}

			if(isShow)
			{
				btn.transform.localScale = Vector3.one * 0.8f;
				if(duration > 0f)
					HOTween.To(btn.transform, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
				else
					btn.transform.localScale = Vector3.one;
			}
			else if(duration > 0f)
			{
				HOTween.To(btn.transform, duration, new TweenParms().Prop("localScale", Vector3.one * 0.8f).OnComplete(() => {
					btn.SetActive(false);
					btn.transform.localScale = Vector3.one;
				}));
			}
			else
			{
				btn.SetActive(false);
			}
		}
	}
}
