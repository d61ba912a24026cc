/*
 * Shows a floating score. Init places it at a start point with z forced to -20 and writes +10 for
 * a correct answer, or -1 with or without an icon. ShowTextInfo then raises it one unit while
 * fading it out over one second, and on completion hands the object to BMPool.Abandon. Init must
 * run first, because ShowTextInfo reads the start point and the icon flag it stores.
 */
using UnityEngine;

using Holoville.HOTween;
public class MiniFarmTextWidget : BMRecycler {
	public TMPro.TextMeshPro score;
	public tk2dSprite icon;

	private bool isIcon;

	private Vector3 startPos = Vector3.one;
	public void Init(bool isCorrect, bool _isIcon, Vector3 _startPos)
	{
		startPos = _startPos;
		startPos.z = -20f;
		Debug.Log ("minifarmText : " + startPos);
		isIcon = _isIcon;
		transform.position = startPos;
		if (isCorrect) {
			icon.gameObject.SetActive (false);
			score.text = string.Format("+{0}", 10);
		} else {
			if (isIcon) {
				icon.gameObject.SetActive(true);
				// The three leading spaces appear only in the variant that shows the icon.
				score.text = string.Format("   -{0}", 1);
			} else {
				icon.gameObject.SetActive(false);
				score.text = string.Format("-{0}", 1);
			}
		}

	}

	public void ShowTextInfo()
	{
		HOTween.Complete(transform.GetInstanceID());

		Sequence seqPopup = new Sequence(new SequenceParms().IntId(transform.GetInstanceID()).OnComplete(CompeleteText));
		// startPos is changed in place. After Init at (2, 3, 0), the target is (2, 4, -20).
		startPos.y += 1f;
		Debug.Log("minifarmText : " + startPos);
		seqPopup.Append(HOTween.To (this.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(startPos.x, startPos.y, startPos.z))));
		// Alpha is first forced to 1 so the fade starts from opaque. The copies then get alpha 0
		// to serve as fade targets.
		Color clr = score.color;
		clr.a = 1;
		score.color = clr;
		Color clr1 = icon.color;
		clr1.a = 1;
		icon.color = clr1;
		clr1.a = 0;
		clr.a = 0;
		// Inserted at time 0, the fades run alongside the one-second rise.
		seqPopup.Insert(0f, HOTween.To(score, 1f, new TweenParms().Prop("color", new Color(clr.r, clr.g, clr.b, clr.a)).Ease(EaseType.EaseInExpo)));
		if (isIcon) {
			seqPopup.Insert (0f, HOTween.To (icon, 1f, new TweenParms().Prop ("color", new Color (clr1.r, clr1.g, clr1.b, clr1.a)).Ease (EaseType.EaseInExpo)));
		}
		seqPopup.Play();

	}

	private void CompeleteText()
	{
		BMPool.Abandon (this.gameObject);
	}
}
