/*
 * Drives one word-carrying mole in the mini farm game. Init sets the word and position, raises the
 * mole with the "up" trigger and hides the hit overlay and check mark. Hit and Disable fire the
 * "hit" and "down" triggers. Check shows a correct or wrong overlay and pops a check mark that
 * shrinks away.
 */
using UnityEngine;
using Holoville.HOTween;
using TMPro;
[RequireComponent(typeof(BoxCollider))]
public class MiniFarmWidget : BMRecycler {

	public TextMeshPro wordText;
	public tk2dSprite widgethit;
	public Animator moleAni;
	public tk2dSprite check;
	private string word;
	private bool isHit;
	public string Word
	{
		get { return word; }
	}

	public void Init(string _word, Vector3 pos)
	{
		Debug.Log ("Init");
		isHit = false;
		word = _word;
		wordText.text = word;
		// Each trigger method clears all three triggers before setting one, so a trigger left
		// pending by an earlier call cannot fire after the new one.
		moleAni.ResetTrigger ("down");
		moleAni.ResetTrigger ("hit");
		moleAni.ResetTrigger ("up");
		moleAni.SetTrigger ("up");
		widgethit.gameObject.SetActive (false);
        check.gameObject.SetActive(false);
		transform.position = pos;



	}

	public void Hit()
	{
		Debug.Log ("Hit");
		isHit = true;
		moleAni.ResetTrigger ("up");
		moleAni.ResetTrigger ("down");
		moleAni.ResetTrigger ("hit");
		moleAni.SetTrigger ("hit");


		
	}


    public void Check(bool isCorrect)
    {
        if (isCorrect)
        {
            check.SetSprite("obj_correct");
            widgethit.gameObject.SetActive(true);
            widgethit.SetSprite("obj_mole_word_demage");
        }
        else
        {
            check.SetSprite("obj_wrong");
            widgethit.gameObject.SetActive(true);
            widgethit.SetSprite("obj_mole_word_wrong");
        }

        // "moleCheck" is a fixed id, so this completes the check sequence of every widget using
        // it. Their OnComplete handlers then hide those check marks.
        HOTween.Complete("moleCheck");

        check.transform.localScale = Vector3.one * 1.5f;
        check.gameObject.SetActive(true);
        // The check mark grows from 1.5 to 1 over 1 s with EaseOutBack, then shrinks to 0 over 0.5
        // s before it is hidden.
        Sequence sequence = new Sequence(new SequenceParms().Id("moleCheck").OnComplete(() =>
        {
            check.gameObject.SetActive(false);
        }));
        sequence.Append(HOTween.To(check.transform, 1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)));
        sequence.Append(HOTween.To(check.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.zero)));

        sequence.Play();

    }

	public void Disable()
	{
		Debug.Log ("Disable");
		moleAni.ResetTrigger ("hit");
		moleAni.ResetTrigger ("up");
		moleAni.ResetTrigger ("down");
		moleAni.SetTrigger ("down");


	}



}
