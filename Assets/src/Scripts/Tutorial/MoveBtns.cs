/*
 * Slides two groups of buttons between fixed side positions and their home spots with HOTween.
 * Home is the local position each button has when Awake runs. Left buttons use x = -5 and right
 * buttons use x = 5, keeping their own y and z, so they move only horizontally. ShowBtns snaps
 * each button to its side and eases it home, and DisableBtns eases it from its current place out
 * to the side.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class MoveBtns : MonoBehaviour
{
    public GameObject[] leftBtns;
    public GameObject[] rightBtns;

    /// <summary>
    /// Home positions are filled in Awake in array order, so index i here matches leftBtns[i]. The
    /// arrays must not be reordered or resized after Awake.
    /// </summary>
    private List<Vector3> leftBtnPos = new List<Vector3>();
    private List<Vector3> rightBtnPos = new List<Vector3>();
    
    void Awake()
    {
        for(int i = 0; i < leftBtns.Length; ++i)
        {
            leftBtnPos.Add( leftBtns[i].transform.localPosition );
        }

        for(int i = 0; i < rightBtns.Length; ++i)
        {
            rightBtnPos.Add( rightBtns[i].transform.localPosition );
        }
    }


    public void ShowBtns( bool isActive=true )
    {
        for(int i = 0; i < leftBtns.Length; ++i)
        {
            // When isActive is false, the "minifarm" button is put straight back at home with no
            // slide-in.
            if( !isActive && leftBtns[i].name == "minifarm" )
            {
                leftBtns[i].transform.localPosition = leftBtnPos[i];
                continue;
            }

            // Finishing any running tween first stops an unfinished slide-out from fighting this
            // slide-in.
            HOTween.Complete( leftBtns[i].transform );
            Vector3 pos = leftBtnPos[i];
            pos.x = -5;
            leftBtns[i].transform.localPosition = pos;
            HOTween.To( leftBtns[i].transform, 0.3f, new TweenParms().Prop("localPosition", leftBtnPos[i]).Ease(EaseType.EaseOutBack) );
        }

        for(int i = 0; i < rightBtns.Length; ++i)
        {
            HOTween.Complete( rightBtns[i].transform );
            Vector3 pos = rightBtnPos[i];
            pos.x = 5;
            rightBtns[i].transform.localPosition = pos;
            HOTween.To( rightBtns[i].transform, 0.3f, new TweenParms().Prop("localPosition", rightBtnPos[i]).Ease(EaseType.EaseOutBack) );
        }

    }

    public void DisableBtns( bool isActive = false )
    {
        for(int i = 0; i < leftBtns.Length; ++i)
        {
            // With the default isActive false, the "bonus" button stays where it is; passing true
            // sends it out with the rest.
            if( !isActive && leftBtns[i].name == "bonus" ) continue;



            HOTween.Complete( leftBtns[i].transform );
            Vector3 pos = leftBtnPos[i];
            pos.x = -5;
            // There is no snap here, so the tween starts from the current position; a button that
            // is halfway in slides out from there.
            HOTween.To( leftBtns[i].transform, 0.3f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseInBack) );
        }

        for(int i = 0; i < rightBtns.Length; ++i)
        {
            Vector3 pos = rightBtnPos[i];
            pos.x = 5;

            HOTween.Complete( rightBtns[i].transform );
            HOTween.To( rightBtns[i].transform, 0.3f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseInBack) );
        }        
    }

}
