/*
 * Runs a tutorial overlay. It fades in a curtain, slides a message box in from the left and moves
 * one widget 52 units along -z, optionally pulsing its scale. DisableTutorial undoes this: it
 * fades the curtain out, which deactivates this object at the end, moves the widget back 52 along
 * +z, stops the pulse and resets its scale. Each Show call must be paired with one
 * DisableTutorial, because the z shift is relative and obj is null until a Show call sets it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class PackageTutorialHandler : MonoBehaviour
{
  public GameObject curtain;
  public GameObject messageBox;
  public tk2dSlicedSprite messageBoxBg;
  public TMPro.TextMeshPro messageText;
  public GameObject gotitBtn;
  
    /// <summary>
    /// The widget currently moved forward; read by DisableTutorial and by the pulse coroutine.
    /// </summary>
    GameObject obj;
    /// <summary>
    /// True only in the minifarm variant, where OnClickAny is ignored.
    /// </summary>
    private bool isMinifamTutorial = false;

    public void DisableTutorial()
    {
        FadeCurtain( false );

        Vector3 pos = obj.transform.position;
        pos.z += 52;
        obj.transform.position = pos;

        // This id matches the one CoScaleItmes gives, so only this widget's pulse is stopped.
        HOTween.Kill(obj.name + "_scale");
        obj.transform.localScale = Vector3.one;
    }

  public void ShowPackageTutorial(GameObject widget)
  {
        isMinifamTutorial = false;

        obj = widget;

        FadeCurtain( true );
    gotitBtn.SetActive(false);

        // Position and size are set before ShowMessage, which keeps this y and slides only along
        // x.
        messageBox.transform.localPosition = new Vector3(0, 3.77f, 0);
        messageBoxBg.dimensions = new Vector2(400, 90);        
        messageText.text = string.Format("You are doing well. Keep playing to harvest words!");      
        
        ShowMessage();

        Vector3 pos = obj.transform.position;
    pos.z -= 52; 
        obj.transform.position = pos;
    }

  public void ShowPackageMiniFarmTutorial(GameObject widget)
  {
        isMinifamTutorial = true;

        obj = widget;

        FadeCurtain( true );
    gotitBtn.SetActive(true);


    messageBox.transform.localPosition = new Vector3(0, -4.23f, 0);
    messageBoxBg.dimensions = new Vector2(400, 171);

        messageText.text = string.Format("Play minigames in the mini farm!\n\n");

        ShowMessage();

        Vector3 pos = obj.transform.position;
    pos.z -= 52; 
        obj.transform.position = pos;

    // The pulse starts 0.4 s after the curtain begins fading in.
    ScaleItems( 0.4f );

    }

    void FadeCurtain(bool isActive)
    {
        Material material = curtain.GetComponent<Renderer>().material;
        Color col = material.color;

        // Finishing a running fade first makes the start alpha set below the real starting point.
        HOTween.Complete( material );

        if (isActive)
        {
            col.a = 0;
            material.color = col;

            col.a = 0.7f;
            HOTween.To(material, 0.3f, new TweenParms().Prop("color", col));
        }
        else
        {
            col.a = 0.7f;
            material.color = col;

            col.a = 0;
            HOTween.To(material, 0.3f, new TweenParms().Prop("color", col).OnComplete(() =>
            {
                // The handler object deactivates only after the fade-out ends.
                gameObject.SetActive(false);

            }));
        }
    }

    void ShowMessage()
  {           

    HOTween.Complete( messageBox.transform );
        Vector3 pos = messageBox.transform.localPosition;
        pos.x = -20;
        messageBox.transform.localPosition = pos;

        pos.x = 0;
        // Over 0.5 s, the message box slides from x -20 to 0.
        HOTween.To(messageBox.transform, 0.5f, "localPosition", pos);
  }

    void OnClickGotit()
    {
        BMSoundHelper.Play("btn_click");
        DisableTutorial();
    gameObject.SetActive(false);
    }

    void OnClickAny()
    {
    // In the minifarm tutorial only the got-it button closes the overlay.
    if(isMinifamTutorial) return;

    BMSoundHelper.Play("btn_click");
        DisableTutorial();
    gameObject.SetActive(false);
  }



    public void ScaleItems(float wait)
    {
        StartCoroutine( CoScaleItmes(wait) );
    }

    IEnumerator CoScaleItmes(float wait)
    {
        yield return new WaitForSeconds(wait);

        Debug.Log("CoScaleItmes");
        

        HOTween.Kill(obj.name + "_scale");
        obj.transform.localScale = Vector3.one;
        // Loops forever between scale 1 and 1.2, 0.5 s each way, until it is killed by this id.
        HOTween.To( obj.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 1.2f).Loops(-1, LoopType.Yoyo).Id(obj.name + "_scale"));

        yield break;
    }



}
