/*
 * Shows a modal alert whose title, body text, background size and button set are chosen by the
 * ALERT value passed on entry. Button and escape presses are turned into a boolean result that is
 * handed back when the popup closes. OnEnterPopup stores that value in stat, and the click
 * handlers read it later. For QUITGAME the meaning of OK and No is swapped, because its OK button
 * reads "No" and its No button reads "Yes". Every close path goes through ClosePopup under the
 * "AlertPopup" name.
 */
using UnityEngine;
using TMPro;

public enum ALERT
{
	QUITGAME,
	RESTORE,
	VIDEOAD,
	NETWORK_FAIL,
	HAVING_FUN,
	RATE_US
}

public class AlertPopupHandler : MonoBehaviour, IPopupWnd
{
	public CustomPopupAnimation	customPopup;
		
	public TextMeshPro 	title;
	public TextMeshPro 	content;
	public GameObject	okBtn;
	public TextMeshPro	okBtnText;
	public GameObject	noBtn;
	public TextMeshPro	noBtnText;
	public GameObject	closeBtn;
	public GameObject	confirmBtn;
	public TextMeshPro	confirmBtnText;
	public tk2dSprite	image;
	public tk2dSlicedSprite innerbg;


	
	/// <summary>
	/// Kept between showings: a null param reuses the previous value, or QUITGAME (the first enum
	/// member) if none was ever set.
	/// </summary>
	private ALERT	stat;
	
	//===============================================================
	#region IPopupWnd member method
	
	public void DoDataExchange()
	{ 
	}
	
	public void OnEnterPopup(System.Object param)
	{
		// A non-null param must be a boxed ALERT; any other type makes the unboxing cast throw
		// InvalidCastException.
		if( param != null )
		{
			stat 	= (ALERT)param; 	
		}
		
		// Hidden up front so that only the VIDEOAD case turns the image back on.
		image.gameObject.SetActive(false);
		
		switch( stat )
		{
		case ALERT.RESTORE:
			innerbg.dimensions = new Vector3(480, 300);
			title.text = "Restore";
			content.text = "You may restore \nthe <color=#3bad0a>No-Ads</color> feature you have previously purchased.\nPlease tap OK to restore.";
			closeBtn.SetActive(false);
			confirmBtn.SetActive(false);
			okBtn.SetActive(true);
			okBtnText.text = "OK";
			noBtn.SetActive(true);
			noBtnText.text = "Cancel";
			break;
		case ALERT.QUITGAME:
			innerbg.dimensions = new Vector3(480, 300);
			title.text = "Quit Game?";
			content.text = "Are you sure you want to quit?";
			closeBtn.SetActive(true);
			confirmBtn.SetActive(false);
			okBtn.SetActive(true);
			okBtnText.text = "No";
			noBtn.SetActive(true);
			noBtnText.text = "Yes";
			break;
		case ALERT.VIDEOAD :
			innerbg.dimensions = new Vector3(480, 300);
			image.gameObject.SetActive(true);
			image.transform.localScale = Vector3.one * 0.8f;
			title.text = "Earn free coins";
			// The leading line breaks push the sentence below the image that this case shows.
			content.text = "\n\n\n\n\nWatch a video to earn free coins.";
			closeBtn.SetActive(false);
			confirmBtn.SetActive(true);
			confirmBtnText.text = "Watch";
			okBtn.SetActive(false);
			noBtn.SetActive(false);
			break;
		case ALERT.NETWORK_FAIL :
			innerbg.dimensions = new Vector3(480, 300);
			title.text = "Fail";
			content.text = "Please check your internet\nconnection and try again.";
			closeBtn.SetActive(false);
			confirmBtn.SetActive(true);
			confirmBtnText.text = "OK";
			okBtn.SetActive(false);
			noBtn.SetActive(false);
			break;
		// This case and RATE_US do not set innerbg.dimensions, so the background keeps whatever
		// size the previous showing left.
		case ALERT.HAVING_FUN :
			title.text = "Having fun?";
			content.text = "<size=5>If you enjoy Word Farm Cross,\nplease take a moment to rate it!</size>";
			closeBtn.SetActive(false);
			confirmBtn.SetActive(false);
			okBtn.SetActive(true);
			okBtnText.text = "Sure";
			noBtn.SetActive(true);
			noBtnText.text = "No thanks";
			break;
		case ALERT.RATE_US :
			title.text = "<size=6>Give Us Your Feedback</size>";
			content.text = "If you have any troubles or\nsuggestions, please let us know.";
			closeBtn.SetActive(false);
			confirmBtn.SetActive(false);
			okBtn.SetActive(true);
			okBtnText.text = "Send";
			noBtn.SetActive(true);
			noBtnText.text = "Later";
			break;
		}

		customPopup.ShowPopup();
	}
	
	public void OnLeavePopup()
	{
	}

	//---------------------------------------------------------------
	#endregion IPopupWnd member method
	
	//===============================================================
	#region
	private void OnClickNo()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		// On QUITGAME this button is labelled "Yes", so it reports true; for every other alert it
		// reports false.
		if( stat == ALERT.QUITGAME )
		{
			ClosePopup(true);
		}
		else
		{
			ClosePopup(false);
		}
	}
	
	private void OnClickClose()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		ClosePopup(false);
	}
	
	void OnEscape ()
	{
		Debug.Log ("OnEscape");
		// Escape reports false in every case: QUITGAME goes through OnClickOk and the others
		// through OnClickNo, and both return false for those alerts.
		if( stat == ALERT.QUITGAME )
		{
			OnClickOk();
		}
		else
		{
			OnClickNo();
		}
	}
	
	private void OnClickOk()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		if( stat == ALERT.QUITGAME )
		{
			ClosePopup(false);
		}
		else
		{
			ClosePopup(true);
		}
	}
	
	void ClosePopup( bool result )
	{
		customPopup.ClosePopup("AlertPopup", result);
	}
	#endregion
}
