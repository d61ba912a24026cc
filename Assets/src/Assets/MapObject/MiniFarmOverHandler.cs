/*
 * Shows and hides the dark overlay and result text over the mini-game. ShowOver fades the
 * background from clear to 70% black while the text pops, and DisableOver reverses this. Both
 * first complete any running tween on the material and the shared "minifarmover" sequence. bgClr
 * is reused as the tween target, so its alpha is set again after each start color is applied.
 */
using UnityEngine;
using Holoville.HOTween;

public class MiniFarmOverHandler : MonoBehaviour
{

    public GameObject bg;

    public TMPro.TextMeshPro overText;

    Color bgClr = new Color(0,0,0,0.7f);
    Color textClr = Color.white;

    /// <summary>
    /// Applies 70% black at once, with no tween, before the scene changes.
    /// </summary>
    public void ShowBlock()
    {
        this.gameObject.SetActive(true);

        var mat = bg.GetComponent<Renderer>().material;
        bgClr.a = 0.7f;
        mat.color = bgClr;       
    }

    public void ShowOver(bool isResart)
    {
        this.gameObject.SetActive(true);

        var mat = bg.GetComponent<Renderer>().material;
        bgClr.a = 0;
        mat.color = bgClr;

        bgClr.a = 0.7f;

        HOTween.Complete(mat);
        HOTween.Complete("minifarmover");

        if (isResart)
        {
            this.overText.text = "Restart";
        }
        else
        {
            // Reaching the goal exactly counts as complete; any other ending is a loss.
            if (MiniFarmData.Goal == MiniFarmData.AnswerCount)
            {
                BMSoundHelper.Play("miniComplete", false);
                this.overText.text = "Complete!";
            }
            else
            {
                BMSoundHelper.Play("miniFail", false);
                this.overText.text = "Game over";
            }
        }

        overText.transform.localScale = Vector3.one;
        textClr = overText.color;
        textClr.a = 1;
        overText.color = textClr;

        // The background fades over 0.5 s while the text scales to 1.1, then 0.9, then 1, in 0.25
        // s steps for 0.75 s in all.
        var sequence = new Sequence(new SequenceParms().Id("minifarmover"));
        sequence.Append(HOTween.To(mat, 0.5f, new TweenParms().Prop("color", this.bgClr)));
        sequence.Insert(0f, HOTween.To(overText.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one * 1.1f)));
        sequence.Insert(0.25f, HOTween.To(overText.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one * 0.9f)));
        sequence.Insert(0.5f, HOTween.To(overText.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one)));
        sequence.Play();
    }

    /// <summary>
    /// Without animation the overlay turns off at once. With it, the background fades, the text
    /// shrinks to zero and then fades, 0.25 s each, and the object turns off when the sequence
    /// completes.
    /// </summary>
    public void DisableOver(bool isAni)
    {
        if (!isAni)
        {
            this.gameObject.SetActive(false);
        }
        else
        {            
            var mat = bg.GetComponent<Renderer>().material;
            bgClr.a = 0.7f;
            mat.color = bgClr;

            bgClr.a = 0;

            HOTween.Complete(mat);
            HOTween.Complete("minifarmover");                     

            overText.transform.localScale = Vector3.one;
            textClr = overText.color;
            textClr.a = 0;

            var sequence = new Sequence(new SequenceParms().Id("minifarmover").OnComplete(()=> { this.gameObject.SetActive(false); }));
            sequence.Append(HOTween.To(mat, 0.25f, new TweenParms().Prop("color", this.bgClr)));            
            sequence.Append(HOTween.To(overText.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero)));
            sequence.Append(HOTween.To(overText, 0.25f, new TweenParms().Prop("color", this.textClr)));           
            sequence.Play();
        }
    }
}
