/*
 * Fades a popup's background material in or out and scales a set of objects over 0.3 seconds, and
 * yields for that length so a caller can wait on the animation. Each coroutine completes any
 * running tween on a target, snaps it to its start value, and then starts the new tween.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CustomBgAnimation : MonoBehaviour {

	public GameObject bg;
	public GameObject[] scaleObjs;
	Material bgMaterial;
	Material bgBlulrMaterial;
	Color bgClr = new Color(0f, 0f, 0f, 0.8f);
	Color bgBlurClr = new Color(0f, 0f, 0f, 1f);
	public IEnumerator CoShowPopupAnimation() {
        Debug.Log("CoShowPopupAnimation");
		// Renderer.material returns this renderer's own material instance, so the fade leaves
		// other objects that use the same asset unchanged.
		bgMaterial = bg.GetComponent<Renderer>().material;
		bgClr.a = 0f;
		bgBlurClr.a = 0f;
		bgMaterial.color = bgClr;

		bgClr.a = 0.8f;
		bgBlurClr.a = 1f;

		// Completing first makes an earlier tween on this material jump to its end, so it can't
		// keep writing color while the new tween runs.
		HOTween.Complete(bgMaterial);
		HOTween.To(bgMaterial, 0.3f, new TweenParms().Prop("color", bgClr));

        for(int i = 0; i < scaleObjs.Length; ++i) {
			HOTween.Complete(scaleObjs[i].transform);
            // A start scale of 0.7 with EaseOutBack overshoots past 1 before it settles at full
            // size.
            scaleObjs[i].transform.localScale = Vector3.one * 0.7f;
            HOTween.To(scaleObjs[i].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        }
        yield return new WaitForSeconds(0.3f);
	}
	public IEnumerator CoClosePopupAnimation() {
		bgMaterial = bg.GetComponent<Renderer>().material;
		bgClr.a = 0.8f;
		bgBlurClr.a = 1f;
		bgMaterial.color = bgClr;

		bgClr.a = 0f;
		bgBlurClr.a = 0f;

		HOTween.Complete(bgMaterial);
		HOTween.To(bgMaterial, 0.3f, new TweenParms().Prop("color", bgClr));

        for(int i = 0; i < scaleObjs.Length; ++i) {
			HOTween.Complete(scaleObjs[i].transform);
            scaleObjs[i].transform.localScale = Vector3.one;
            // EaseInBack pulls the scale slightly outward before it shrinks to zero.
            HOTween.To(scaleObjs[i].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
        }
        yield return new WaitForSeconds(0.3f);
	}
}
