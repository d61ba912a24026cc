/*
 * Builds a row of letter widgets from a keyword, lays them out centred on a background sized to
 * fit, and plays a pulse or a shake when the pick is judged. ShowPickLetter abandons the old
 * widgets, makes one PickLetterWidget per character, and positions them a frame later.
 * RightAnimation and WrongPickLetter both end by abandoning this object through BMPool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class PickLetter : BMRecycler
{
  public tk2dSlicedSprite bg;
  public GameObject pickLetterList;

  /// <summary>
  /// Widgets currently shown, in keyword order.
  /// </summary>
  private List<PickLetterWidget> pls = new List<PickLetterWidget>();

  private const float GAP = 0.9f;

  public void ShowPickLetter(string keyword)
  {
    HOTween.Complete("pickletterbg");

    for(int i=0; i<pls.Count; ++i)
    {
      BMPool.Abandon( pls[i].gameObject );
    }
    pls.Clear();

    char[] splitKeyword = keyword.ToCharArray();
    for(int i = 0; i < splitKeyword.Length; ++i)
    {      
      PickLetterWidget pl = BMPool.GetItem<PickLetterWidget>( "pickletterwidget", pickLetterList.transform );
      pl.Init( splitKeyword[i].ToString() );
      pls.Add( pl );
    }

    bg.color = new Color(0x6d/255f, 0x66/255f, 0x26/255f, 1); 
    StartCoroutine( CoPickLetterPosition() );
  }

  IEnumerator CoPickLetterPosition()
  {
    // Measuring waits one frame after Init has filled the widgets.
    yield return null;

    float initLetterExt = 0;
    float totalgap = 0;
    float totalWidth = 0;
    float specificGap = 0.1f;
    for(int i = 0; i < pls.Count; ++i)
    {
      Bounds bound = Scene.GetBound( pls[i].gameObject );
      if(i == 0)
      {
        initLetterExt = bound.extents.x;
      }

      totalWidth += bound.extents.x * 2;

      if( i > 0 )
      {
        float prevWidth = pls[i - 1].transform.Find ("text").GetComponent<TMPro.TextMeshPro>().bounds.extents.x;

        float curWidth = bound.extents.x;
        
        // Neighbouring centres are half of each width plus 0.1 apart; two letters of half-width
        // 0.3 put the second at x 0.7.
        totalgap += prevWidth + specificGap + curWidth;
      }
      
      pls[i].transform.localPosition = new Vector3(totalgap, 0, -2);
    }

    totalWidth += specificGap *(pls.Count-1);
    // Centres the row. In the same example totalWidth is 1.3, so offx = 0.3 - 0.65 = -0.35 and the
    // letters end up at -0.35 and 0.35.
    float offx = initLetterExt - (totalWidth/2);
    pickLetterList.transform.localPosition = new Vector3(offx, 0.03f, -2);

    // In the same example this gives 1.3 / 11.2 * 640 + 34.2857 ≈ 108.6 for the width, and bgoffx
    // = -0.35 - 0.3 - 0.25 = -0.9.
    float dx = totalWidth / 11.2f * 640 + 34.2857f;
    float bgPadding = 0.25f;
    float bgoffx = offx - initLetterExt - bgPadding;

    int packIdx = CrossWordGameData.GetCurrentPackIdx();

    // A narrow row gets the minimum width of 70 and a fixed offset.
    if( dx < 70 )
    {
      dx = 70;
      bgoffx = -0.54f;
    }
    bg.dimensions = new Vector2(dx, 70);
    bg.transform.localPosition = new Vector3(bgoffx, 0, -0.1f);
  }


  void RightAnimation()
  {
    // Completing an earlier pulse with the same id first keeps two pulses from overlapping.
    HOTween.Complete( gameObject.GetInstanceID().ToString());
    var seq = new Sequence (new SequenceParms ().Id(gameObject.GetInstanceID().ToString()).OnComplete(() =>
     {  
       BMPool.Abandon( gameObject );
     }));
    seq.Append (HOTween.To(transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one * 1.2f)));
    seq.Append (HOTween.To(transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one)));
    seq.Play();
  }

  public void RightPickLetter ()
  {
    // The list is cleared without abandoning the widgets.
    pls.Clear ();
  RightAnimation();
  }

  public void WrongPickLetter ()
  {
    // From with relative true: the object starts 0.2 to the right of its place and springs back
    // elastically over 0.5 s.
    TweenParms parms = new TweenParms ().Prop ("localPosition", new Vector3 (0.2f, 0, 0), true)
      .Ease (EaseType.EaseOutElastic, 0.1f, 0.15f)
      .OnComplete (() => {
      CommonFun.ClearRecycleWidget("pickletterwidget");
      BMPool.Abandon( gameObject );
      });

    HOTween.From (transform, 0.5f, parms);   
  }

  public void ExtraPickLetter()
  {
  RightAnimation();
  }

  public List<PickLetterWidget> GetPickLetterList()
  {
    return pls;
  }
}
