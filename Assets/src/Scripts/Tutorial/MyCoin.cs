/*
 * Shows the player's coin balance from PriveLio.Wallet and animates coins or items flying toward
 * coinIcon, refreshing the text after they arrive. Coin objects come from BMPool under "movecoin".
 * MyCoin starts MoveCoin's coroutines on itself. It also opens the shop popup. When the shop
 * closes, MyCoin refreshes its own text, asks other scene handlers to refresh theirs, and runs the
 * one-shot callback given to ShowStore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyCoin : MonoBehaviour
{
    public TMPro.TextMeshPro coinText;
    public Transform coinlist;
    public GameObject coinIcon;
  
    public GameObject sale;

    /// <summary>
    /// Callback run once when the shop popup closes, then cleared.
    /// </summary>
    private System.Action OnCloseStore;

    private int beforeCoin = 0;


    // Use this for initialization
    void Start()
    {
        DisplaySale();
    }

    /// <summary>
    /// The sale object is always hidden, both at Start and on every refresh.
    /// </summary>
    void DisplaySale()
    {
      sale.SetActive(false);
    }


    public void DisplayCoin()
    {

        int showCoin = PriveLio.Wallet.GetItemCount( "coin" );
        // A balance over 9999 is wrapped in a TextMeshPro size tag. "n0" adds group separators and
        // no decimals, so 12345 shows as 12,345 under a culture that uses commas.
        if(showCoin > 9999)
        {
            coinText.text = string.Format("<size=4.5>{0:n0}</size>", showCoin);
        }else{
            coinText.text = string.Format("{0:n0}", showCoin);
        }
        beforeCoin = showCoin;
        DisplaySale();


    }

    public void DisplayCoin(GameObject startObj, Vector3 middlePos, int coinCount, float scale = 1.0f)
    {
        StartCoroutine( CoGainCoin(startObj.transform.position, middlePos, coinCount, scale) );
    }

    public void GainItem(string item, int count, string status)
    {
        // The wallet changes first so that the refresh below reads the new total.
        PriveLio.Wallet.Gain( item, count, status );
        DisplayCoin();
    }


    IEnumerator CoGainCoin(Vector3 startPos, Vector3 middlePos, int coinCount, float scale)
    {
        // At most five coins fly, whatever amount was gained.
        coinCount = Mathf.Min(coinCount, 5);
        
      for(int i=0; i<coinCount; ++i)
      {
        MoveCoin moveCoin = BMPool.GetItem<MoveCoin>( "movecoin", coinlist );
        moveCoin.Init( Vector3.one * scale );
        StartCoroutine( moveCoin.MoveAndFadeOut(startPos, middlePos, coinIcon.transform.position) );
        yield return new WaitForSeconds(0.1f);
      }

      // With 5 coins, they launch at 0, 0.1 … 0.4 s and the loop ends at 0.5 s, so the sound and
      // the refresh come at 1.5 s.
      yield return new WaitForSeconds(1.0f); //for wait moveCoin.MoveAndFadeOut(startPos, middlePos, coinIcon.transform.position)

      BMSoundHelper.Play( "coinGet" );
      DisplayCoin();

    }


    public MoveCoin PutCoinBoard(Transform specialcoinlist, Vector3 pos, float scale = 1.0f )
    {
      MoveCoin moveCoin = BMPool.GetItem<MoveCoin>( "movecoin", specialcoinlist );
      moveCoin.ShowCoin( Vector3.one * scale );
      // The coin is placed 3 units further along -z than the given point. It stays there until the
      // caller passes it to DisplaySpecialCoin.
      pos.z -= 3;
      moveCoin.transform.position = pos;
      return moveCoin;

    }


    public MoveCoin PutItemAnimation(Vector3 startpos, Vector3 pos, string spriteImg, int count, float dur = 1.0f )
    {
        MoveCoin moveCoin = BMPool.GetItem<MoveCoin>( "movecoin", coinlist );
        // These item flights are not handed back to the pool here; the caller receives the
        // MoveCoin and owns what happens next.
        moveCoin.ShowCoin(spriteImg, count, Vector3.one);
        StartCoroutine( moveCoin.Move(startpos, pos, dur) );
        return moveCoin;

    }


    public MoveCoin PutItemAnimation(Vector3 startpos, Vector3 middlePos, Vector3 pos, string spriteImg, int count, Vector3 startScale, float dur = 1.0f )
    {
        MoveCoin moveCoin = BMPool.GetItem<MoveCoin>( "movecoin", coinlist );
        moveCoin.ShowCoin(spriteImg, count, startScale);
        StartCoroutine( moveCoin.Move(startpos, middlePos, pos, startScale, dur) );
        return moveCoin;

    }

    public MoveCoin PutItemAnimation(Transform specialcoinlist, Vector3 startpos, Vector3 middlePos, Vector3 pos, string spriteImg, int count, float scale, float dur = 1.0f )
    {
        MoveCoin moveCoin = BMPool.GetItem<MoveCoin>( "movecoin", specialcoinlist );
        moveCoin.ShowCoin(spriteImg, count, Vector3.one * scale);
        StartCoroutine( moveCoin.Move(startpos, middlePos, pos, Vector3.one * scale, dur) );
        return moveCoin;

    }


    public void DisplaySpecialCoin(MoveCoin movecoin, Vector3 middlePos)
    {
      StartCoroutine( CoDisplaySpecialCoin(movecoin, middlePos));
    }

    IEnumerator CoDisplaySpecialCoin(MoveCoin movecoin, Vector3 middlePos)
    {
      // Waits for the whole flight and fade, which also abandons the coin, before playing the
      // sound and refreshing the text.
      yield return StartCoroutine(movecoin.MoveAndFadeOut(movecoin.transform.position, middlePos, coinIcon.transform.position));
      BMSoundHelper.Play( "coinGet" );
      DisplayCoin();
    }

    public void ShowStore( System.Action callback = null)
    {
      // A null callback keeps whatever callback is already stored.
      if( callback != null )
      {
        OnCloseStore = callback;
      }

      OnClickStore();
    }

    void OnClickStore()
    {
        BMSoundHelper.Play("btn_click");
        Scene.ShowPopup( "ShopPopup", null, OnCloseStorePopup );
        Scene.SendMessage<MiniFarmSceneHandler>("ShowShop");
    }

    void OnCloseStorePopup(object result)
    {
        DisplayCoin();
        Scene.SendMessage<PlayPopupHandler>("ShowMyCoin");
        Scene.SendMessage<MainSceneHandler>("ShowMyCoin");
        Scene.SendMessage<PackagePopupHandler>("ShowMyCoin");
        Scene.SendMessage<MiniFarmSceneHandler>("CloseShop");

        if(OnCloseStore != null)
          OnCloseStore();
        // Clearing the callback after the call means a later close without ShowStore runs nothing.
        OnCloseStore = null;
    }

    
}
