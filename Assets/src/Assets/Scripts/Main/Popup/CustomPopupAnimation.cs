/*
 * Animates a popup on open and close. The background alpha moves between 0 and 0.8 while the
 * content and its backing objects scale, each tween lasting 0.2 seconds after a 0.2-second delay.
 * Showing snaps everything to scale zero and alpha zero, then grows it with EaseOutBack. Closing
 * locks Scene, shrinks the objects to 0.7 while fading out, and waits for the tweens. It then
 * unlocks Scene and asks it to close the named popup with the result.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CustomPopupAnimation : MonoBehaviour {

	public GameObject bg;
	public GameObject content;
	public GameObject[] contentbg;

	Color bgColor = new Color(0f, 0f, 0f, 0.8f);
	Color bgBlurClr = new Color(0f, 0f, 0f, 1f);
	float bgBlur = 2.7f;

    public void ShowPopup() {
        Debug.Log("ShowPopup");
        StartCoroutine(CoShowPopup());
    }
	IEnumerator CoShowPopup() {
		float duration = 0.2f;
		Material bgMaterial = bg.GetComponent<Renderer>().material;
		TweenParms tp = new TweenParms().Prop("color", bgColor).OnComplete(delegate() {
		});
		// Running tweens are completed before the snap below, so an earlier open or close can't
		// overwrite the start values.
		HOTween.Complete(content.transform);
		for(int i = 0; i < contentbg.Length; ++i) {
			HOTween.Complete(contentbg[i].transform);
		}
		content.transform.localScale = Vector3.zero;
		for(int i = 0; i < contentbg.Length; ++i) {
			contentbg[i].transform.localScale = Vector3.zero;
		}
		bgMaterial.color = new Color(0f, 0f, 0f, 0f);
		// The popup sits hidden for 0.2 seconds before the tweens start.
		yield return new WaitForSeconds(0.2f);
		HOTween.To(bgMaterial, duration, tp);
        HOTween.To(content.transform, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		for(int i = 0; i < contentbg.Length; ++i) {
	        HOTween.To(contentbg[i].transform, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		}
	}


    /// <summary>
    /// result is carried unchanged to Scene.ClosePopup once the close animation has finished.
    /// </summary>
    public void ClosePopup(string closepopup, object result = null) {
        Debug.Log("ClosePopup");
        StartCoroutine(CoClosePopup(closepopup, result));
    }

	IEnumerator CoClosePopup(string closepopup, object result) {
		// Scene stays locked for about 0.4 seconds, the delay plus the tween, and is unlocked just
		// before ClosePopup is called.
		Scene.Lock();
		float duration = 0.2f;
		Material bgMaterial = bg.GetComponent<Renderer>().material;
		TweenParms tp = new TweenParms().Prop("color", new Color(0f, 0f, 0f, 0f)).OnComplete(delegate() {
			// After the fade-out, the material goes back to bgColor (alpha 0.8), so it is not left
			// fully transparent.
			bgMaterial.color = bgColor;
		});
		HOTween.Complete(content.transform);
		for(int i = 0; i < contentbg.Length; ++i) {
			HOTween.Complete(contentbg[i].transform);
		}
		content.transform.localScale = Vector3.one;
		for(int i = 0; i < contentbg.Length; ++i) {
			contentbg[i].transform.localScale = Vector3.one;
		}
		bgMaterial.color = bgColor;
		yield return new WaitForSeconds(0.2f);
		HOTween.To(bgMaterial, duration, tp);
        HOTween.To(content.transform, duration, new TweenParms().Prop("localScale", Vector3.one * 0.7f).Ease(EaseType.EaseInBack));
		for(int i = 0; i < contentbg.Length; ++i) {
	        HOTween.To(contentbg[i].transform, duration, new TweenParms().Prop("localScale", Vector3.one * 0.7f).Ease(EaseType.EaseInBack));
		}
		yield return new WaitForSeconds(0.2f);
		Scene.Unlock();
		Scene.ClosePopup(closepopup, result);
	}
}
