/*
 * Shows a keyword as one text label on a background whose width follows the text. It can also lay
 * out half-scale letter widgets for the same keyword. ShowPickLetter stores the keyword and
 * GetCreatePickLetter builds widgets from it; the caller then hands them to SetPosition, which
 * spaces and centres them a frame later. The right, wrong and multiple outcomes all end by hiding
 * the background and resetting it to 70 by 70.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class PickLetterList : MonoBehaviour
{
	public tk2dSlicedSprite bg;
  public TMPro.TextMeshPro pickletterText;
  public GameObject pickLetterList;

  /// <summary>
  /// Set by ShowPickLetter and read by GetCreatePickLetter to build the widgets.
  /// </summary>
  string showKeyword = "";

  public void ShowPickLetter(string keyword)
  {
    bg.gameObject.SetActive(true);
    showKeyword = keyword; 
    pickletterText.text = keyword;

    StartCoroutine( CoPickLetterPosition() );
  }

  IEnumerator CoPickLetterPosition()
  {
    yield return null;

    Bounds bound = Scene.GetBound(pickletterText.gameObject);

    float totalWidth = bound.extents.x * 2;
    
    // Text 2 units wide gives 2 / 11.2 * 640 + 34.2857 ≈ 148.6; anything under 70 is raised to 70.
    float dx = totalWidth / 11.2f * 640 + 34.2857f;
    if( dx < 70 )
    {
      dx = 70;
    }
    bg.dimensions = new Vector2(dx, 70);
  }


  void RightAnimation()
  {
    // Completing an earlier pulse with this instance id first keeps pulses from overlapping.
    HOTween.Complete( gameObject.GetInstanceID().ToString());
    var seq = new Sequence (new SequenceParms ().Id(gameObject.GetInstanceID().ToString()).OnComplete(() =>
       {          
        bg.gameObject.SetActive(false);
        bg.dimensions = new Vector2(70, 70);
      }));
    seq.Append (HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.2f)));
    seq.Append (HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one)));
    seq.Play();
  }

  public void RightPickLetter ()
  {       
    RightAnimation();
  }

  public void WrongPickLetter ()
  {   
    // The object starts 0.2 to the right of its place and springs back over 0.3 s, then the
    // background is hidden.
    TweenParms parms = new TweenParms ().Prop ("localPosition", new Vector3 (0.2f, 0, 0), true)
      .Ease (EaseType.EaseOutElastic, 0.1f, 0.15f)
      .OnComplete (() => {        
        bg.gameObject.SetActive(false);
        bg.dimensions = new Vector2(70, 70);
      });
    HOTween.From (transform, 0.3f, parms);   


  }

  public void ExtraPickLetter()
  {
    RightAnimation();
  }

  public void MultiPlePickLetter ()
  {
    bg.gameObject.SetActive(false);
    bg.dimensions = new Vector2(70, 70);
  }

  public List<PickLetterWidget> GetCreatePickLetter(string keyword) 
  { 
    List<PickLetterWidget> widgetList = new List<PickLetterWidget>();

    // The container goes back to the origin until SetPosition places it.
    pickLetterList.transform.localPosition = Vector3.zero;

    char[] splitKeyword = showKeyword.ToCharArray();
    for( int i = 0; i < splitKeyword.Length; ++i )
    {      
      PickLetterWidget pl = BMPool.GetItem<PickLetterWidget>( "pickletterwidget", pickLetterList.transform );
      pl.Init( splitKeyword[i].ToString() );
      pl.transform.localScale = Vector3.one * 0.5f;
      widgetList.Add( pl );
    }

    return widgetList;
  }

  public void SetPosition( List<PickLetterWidget> pls )
  {
    StartCoroutine( CoSetPosition(pls) );
  }

  IEnumerator CoSetPosition( List<PickLetterWidget> pls )
  {
    yield return null;

    float totalgap = 0;
    for(int i = 0; i < pls.Count; ++i)
    {
      Bounds bound = Scene.GetBound( pls[i].gameObject );
      
      if( i > 0 )
      {
        float prevWidth = pls[i - 1].transform.Find ("text").GetComponent<TMPro.TextMeshPro>().bounds.extents.x;

        float curWidth = bound.extents.x;
        
        // Unlike PickLetter there is no extra gap here, so the letters' edges touch.
        totalgap += prevWidth + curWidth;
      }
      
      pls[i].transform.localPosition = new Vector3(totalgap, 0, -2);
    }
    
    // totalgap is the distance from the first centre to the last, so this puts their midpoint at
    // 0. Three letters of half-width 0.2 sit at 0, 0.4 and 0.8, and the container moves to -0.4.
    pickLetterList.transform.localPosition = new Vector3(-(totalgap/2), 0, 0);
  }
}
