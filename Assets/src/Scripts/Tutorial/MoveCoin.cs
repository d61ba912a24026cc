/*
 * Animates one pooled coin or item icon. Init or a ShowCoin overload sets it up and fixes the
 * scale that a Move coroutine later applies, and Move then flies it along a curved HOTween path.
 * Init leaves the coin transparent so that Move fades it in. The ShowCoin overloads make it
 * visible at once, and the three-argument overload can add an "x{count}" label. MoveAndFadeOut is
 * the only path that fades the coin out and hands it back through BMPool.Abandon.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MoveCoin : BMRecycler
{
  public tk2dSprite coin;
  public TMPro.TextMeshPro cointext;


  /// <summary>
  /// Scale that the Move coroutines apply or tween to; it is set by Init and by both ShowCoin
  /// overloads.
  /// </summary>
  private Vector3 scale = Vector3.one;
  private Color textcolor = new Color(0.99215686f, 0.91764706f, 0.80784315f, 1f);
  
  public void Init(Vector3 startScale)
  {
    coin.color = new Color(1,1,1,0);
    scale = startScale;
    transform.localScale = Vector3.one;
    coin.SetSprite("img_coin_ms");    
    cointext.gameObject.SetActive(false);
    coin.scale = Vector3.one;
  }

  public void ShowCoin(Vector3 startScale)
  {
    coin.SetSprite("img_coin_ms");    
    coin.color = new Color(1,1,1,1);
    scale = startScale;    
    transform.localScale = startScale;
    cointext.gameObject.SetActive(false);
    coin.scale = Vector3.one;
  }

  public void ShowCoin(string spriteName, int count, Vector3 startScale)
  {
    coin.SetSprite(spriteName);       
    // An item icon that has a count is drawn at 0.7 of full size beside its label.
    coin.scale = Vector3.one * 0.7f;
    coin.color = new Color(1,1,1,1);
    if(count > 0)
    {
      cointext.color = textcolor;
      // With a count, the five-argument Move tweens the scale from startScale to one; without a
      // count (else branch) scale equals startScale, so the size does not change.
      scale = Vector3.one;     
      transform.localScale = startScale;
      cointext.gameObject.SetActive(true);
      cointext.text = string.Format("x{0}", count);


      // "img_coin_l" is swapped for "img_coin_ms" only when the count label is shown.
      if(spriteName == "img_coin_l")
      {
        spriteName = "img_coin_ms";
      }      
      coin.SetSprite(spriteName);
    }else{
      scale = startScale;                 
      coin.scale = Vector3.one;
      transform.localScale = startScale;
      cointext.gameObject.SetActive(false);      
    }
  }

  public IEnumerator Move(Vector3 startPos, Vector3 endPos, float dur)
  {
    transform.localScale = scale;
    // The coin starts at depth z -20 and travels at z -25, whatever z the caller passes.
    startPos.z = -20;
    transform.position = startPos;
    HOTween.To(coin, 0.2f, new TweenParms().Prop("color", new Color(1,1,1,1)));
    yield return new WaitForSeconds(0.2f);
    Vector3 pos = endPos;
    pos.z = -25;
    Debug.Log( "Move : " + startPos + "     " + endPos );
    // Two-point curve whose first point lies 1 left of and 1 above the start; a start of (2,0)
    // bends through (1,1) before reaching endPos.
    Vector3[] path = new Vector3[] {
      new Vector3(startPos.x-1, startPos.y+1, pos.z),
      pos
    };
    // The coroutine ends as soon as this tween starts and does not wait for the flight to finish.
    HOTween.To (transform, dur, new TweenParms().Prop("position", new PlugVector3Path(path, EaseType.EaseOutCubic, PathType.Curved)));

  }
  public IEnumerator Move(Vector3 startPos, Vector3 middlePos, Vector3 endPos, Vector3 startScale, float dur)
  {
    startPos.z = -20;
    transform.position = startPos;
    HOTween.To(coin, 0.2f, new TweenParms().Prop("color", new Color(1,1,1,1)));
    yield return new WaitForSeconds(0.2f);
    endPos.z = -25;
    middlePos.z = -25;
    Vector3[] path = new Vector3[] {
      middlePos,
      endPos
    };
    transform.localScale = startScale;
    // The scale and position tweens run together, both lasting dur.
    HOTween.To (transform, dur, new TweenParms().Prop("localScale", scale));
    HOTween.To (transform, dur, new TweenParms().Prop("position", new PlugVector3Path(path, EaseType.EaseOutCubic, PathType.Curved)));

  }

  public IEnumerator MoveAndFadeOut(Vector3 startPos, Vector3 middlePos, Vector3 endPos)
  {
    transform.localScale = scale;
    startPos.z = -20;
    transform.position = startPos;
    HOTween.To(coin, 0.2f, new TweenParms().Prop("color", new Color(1,1,1,1)));
    yield return new WaitForSeconds(0.2f);
    endPos.z = -25;
    middlePos.z = -25;
    Vector3[] path = new Vector3[] {
      middlePos,
      endPos
    };
    // The flight and the shrink to 0.6 both take 1.0 s, and the fade begins 0.9 s in. With the 0.2
    // s fade-in, the coin is abandoned 1.3 s after the call.
    HOTween.To (transform, 1.0f, new TweenParms().Prop("position", new PlugVector3Path(path, EaseType.EaseOutCubic, PathType.Curved)).OnComplete( () => {}));    
    HOTween.To (transform, 1.0f, "localScale", Vector3.one * 0.6f);
    yield return new WaitForSeconds(0.9f);
    HOTween.To(coin, 0.2f, new TweenParms().Prop("color", new Color(1,1,1,0)));
    yield return new WaitForSeconds(0.2f);
    BMPool.Abandon(gameObject);
  }

  public void FadeOut()
  {
    HOTween.To(coin, 0.2f, new TweenParms().Prop("color", new Color(1,1,1,0)));
    // This local copy hides the textcolor field; only the alpha of the label's current color is
    // changed.
    Color textcolor = cointext.color;
    textcolor.a = 0;
    HOTween.To(cointext, 0.2f, new TweenParms().Prop("color", textcolor));
  }
}
