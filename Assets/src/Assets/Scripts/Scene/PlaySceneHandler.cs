/*
 * Runs the puzzle screen around CrossWordManager. On entry it starts the game, slides the bottom
 * panel up, and refreshes the coin and item counters, the video button and the fade buttons; it
 * may also show the having-fun prompt. Item buttons charge the Wallet either one owned item or a
 * coin price, and only after CrossWordManager reports the item was used. ShowMyCoin refreshes both
 * the coin display and the item badges after each such change. Settings pause the board and can
 * leave for MainScene or PackageScene through CoLeavePlayScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Context;
using PriveLio.Common;
using BMCommon;
using Holoville.HOTween;
using UnityEngine;
using PriveLio.Store;


public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	public Camera cam;
	public RenderTextureCamera renderTextureCamera;
	// attriubutes of main variable.
	public CrossWordManager cwm;
	public tk2dSprite bg;
	public MyCoin mycoin;

	public MoveBtns moveBtns;
	public FadeBtns fadeBtns;

	public GameObject videoBtn;

	public GameObject coinIcon;

	public GameObject[] items;

	public GameObject bottomBg;
	public GameObject bottomBtn;

	#region Monobehaviour functions, you can write your code here.
	#endregion

	#region Abstract functions, these functions are called by cross engine automatically.
	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
        StartGame ();
		ShowBottom ();
		ShowMyCoin ();
		ShowVideoBtn ();
		ShowDisplayItem ();
		fadeBtns.FadeBtn (true, false);
        ShowHavingFunPopup();
	}

	void StartGame() {
		cwm.StartGame ();	
	}

	public void OnLeaveScene()
	{
	}

	void OnEscape() {
		OnClickSetting ();
	}

	void OnCloseStorePopup(){
		ShowMyCoin ();
	}

	public void OnClickHint(){
		BMSoundHelper.Play ("btn_click");

		int price = 100;
		UseItem ("hint", price);
	}

	/// <summary>
	/// An owned item is spent first, one unit. Without one, itemPrice coins are spent, and with
	/// neither the store opens. In both paying branches nothing is charged when IsUsingItem returns
	/// false.
	/// </summary>
	void UseItem(string itemName, int itemPrice) {
		int ownItem = Wallet.GetItemCount (itemName);

		if (ownItem > 0) {			
			bool isSuccess = IsUsingItem(itemName);
			if (isSuccess) {
				Wallet.Use (itemName, 1, "USE_HINT");
				Wallet.Save ();
				ShowMyCoin ();
			}
		} else {
			Wallet.GetItemCount ("coin");
			if (Wallet.GetItemCount ("coin") >= itemPrice) {
				bool isSuccess = IsUsingItem(itemName);
				if (isSuccess) {
					Wallet.Use ("coin", itemPrice, "USE_HINT");
					Wallet.Save ();
					ShowMyCoin ();
				}
			} else {
				mycoin.ShowStore (OnCloseStorePopup);
			}
		}
	}

	/// <summary>
	/// Maps the item name to its board action. Any other name returns false, so UseItem charges
	/// nothing.
	/// </summary>
	bool IsUsingItem(string itemName){
		bool isSuccess = false;
		if (itemName == "hint") {		
			isSuccess = cwm.ShowHint ();
		}
		else if (itemName == "drops") {
			isSuccess = cwm.ShowRandom ();
		}

		return isSuccess;
	}

	public void OnClickPick(){
		BMSoundHelper.Play ("btn_click");

		// Affordability is checked before the board shows the pick choice, but payment happens in
		// OnShowPick and only when it reports true.
		int price = 150;
		if (Wallet.GetItemCount ("pick") > 0) {			
			cwm.ShowPick(OnShowPick);
		} else if (Wallet.GetItemCount ("coin") >= price) {
			cwm.ShowPick(OnShowPick);
		} else {
			mycoin.ShowStore (OnCloseStorePopup);
		}
	}

	void OnShowPick(bool result){
		if (result) {
			string itemName = "coin";
			int price = 150;
			// The wallet is read again at payment time: an owned pick costs 1 pick, otherwise 150
			// coins.
			if (Wallet.GetItemCount ("pick") > 0) {			
				itemName = "pick";
				price = 1;
			}
			Wallet.Use (itemName, price, "PICK_HINT");
			Wallet.Save ();

			ShowMyCoin ();
		}
	}

	public void OnClickShuffle(){
		BMSoundHelper.Play ("btn_click");
		cwm.Shuffle ();
	}

	public void OnClickBonusPopup(){
		BMSoundHelper.Play ("btn_click");
		Scene.ShowPopup ("BonusPopup");
	}

	public void OnClickRandom(){
		BMSoundHelper.Play ("btn_click");

		int price = 200;
		UseItem ("drops", price);
	}

	public void OnClickSetting(){
		BMSoundHelper.Play ("btn_click");

		cwm.SetPause(true);
		Scene.ShowPopup ("SettingPopup", SETTING.PLAY, OnCloseSettingPopup);
	}

	void OnCloseSettingPopup(object result){
		Debug.Log ("OnCloseSettingPopup");
		// MAIN and PACK leave while the board is still paused; any other result resumes it.
		if ((SETTING_CLOSE)result == SETTING_CLOSE.MAIN) {
			StartCoroutine (CoLeavePlayScene ("MainScene"));
		}
		else if ((SETTING_CLOSE)result == SETTING_CLOSE.PACK) {
			StartCoroutine (CoLeavePlayScene ("PackageScene"));
		}else {			
			cwm.SetPause(false);
		}
	}

    void ShowBtns()
    {
        Debug.Log("ShowBtns");
        moveBtns.ShowBtns(true);
    }

    void DisableBtns(bool isActive)
    {
        Debug.Log("DisableBtns");
        moveBtns.DisableBtns(isActive);
    }

    void OnClickShare(){
		BMSoundHelper.Play ("btn_click");

		// Renders the view into a texture 400 high at the camera's aspect; aspect 0.5625 gives 225
		// wide. The texture is made opaque and handed to the share sheet, and the share callback
		// destroys it whatever the result.
		renderTextureCamera.height = 400;
		renderTextureCamera.width = (int)(renderTextureCamera.height * cam.aspect);

		Texture2D texture=null;

		texture = renderTextureCamera.BuildTexture2D ();		

		if (texture == null) {
			return;
		}

        BMTool.ConvertToNonTransparent(texture);

		string subject = "Help me to solve this puzzle.";
		string body = "Can anyone help me solve this puzzle? #wordfarmcross";

		ShowShareExt.ShowShare(subject, body, texture, (result)=> {
			Destroy (texture);
		});
	}

	void OnClickVideoAd(){
		// The first press shows an explanatory alert and plays the video from its close handler;
		// later presses play it at once.
		if (PlayerPrefs.GetInt ("ALERT_VIDEO_AD", 0) == 0) {
			PlayerPrefs.SetInt ("ALERT_VIDEO_AD", 1);

            Scene.ShowPopup("AlertPopup", ALERT.VIDEOAD, (object reslut) => {
                ShowVideoAd();
            });
		} else {
			ShowVideoAd ();
		}
	}

	void ShowVideoAd(){
		if (Application.internetReachability == NetworkReachability.NotReachable) {

			Scene.ShowPopup ("AlertPopup", ALERT.NETWORK_FAIL, null);

		} else {
			// The button is hidden while the ad runs. A successful view grants 25 coins, animated
			// from the coin icon. A failed one shows the button again only if another video is
			// available.
			videoBtn.SetActive (false);

			AdManager.ShowVideo ("rvzone", (result) => {
				if (result) {
					int reward = 25;
					Wallet.Gain ("coin", reward, "PLAY_VIDEO_REWARD");
					Wallet.Save ();					

					Vector3 cPos = coinIcon.transform.position;
					Vector3 target = new Vector3(cPos.x-1.0f, cPos.y+1.0f, cPos.z);
					mycoin.DisplayCoin(coinIcon, target, reward, 1.0f);		
				} else {
					ShowVideoBtn ();
				}
			}, 0);
		}
	}

	void ShowVideoBtn(){
		if (AdManager.IsPossibleToShowVideo ()) {
			videoBtn.SetActive (true);
		} else {
			videoBtn.SetActive (false);
		}
	}
		
	/// <summary>
	/// Each entry's GameObject name is used as its Wallet item name. pick appears only after pack 3
	/// is cleared and drops only after pack 5; other items keep their current active state. With a
	/// count, the coin price child is hidden and the count is shown under item/text.
	/// </summary>
	void ShowDisplayItem(){
		for (int idx = 0; idx < items.Length; idx++) {
			string itemName = items [idx].name;
			int cnt = Wallet.GetItemCount (itemName);

			GameObject item = items [idx];
			if (item.name == "pick") {
				if (CrossWordData.IsPackClear (3)) {
					item.gameObject.SetActive (true);
				} else {
					item.gameObject.SetActive (false);
				}
			} else if(item.name == "drops") {
				if (CrossWordData.IsPackClear (5)) {
					item.gameObject.SetActive (true);
				} else {
					item.gameObject.SetActive (false);
				}
			}

			if (cnt > 0) {
				item.transform.Find ("coin").gameObject.SetActive (false);
				item.transform.Find ("item").gameObject.SetActive (true);
				item.transform.Find ("item/text").GetComponent<TMPro.TextMeshPro>().text = string.Format ("{0}", cnt);
			} else {
				item.transform.Find ("coin").gameObject.SetActive (true);
				item.transform.Find ("item").gameObject.SetActive (false);
			}

			SetItemPos (item.name, cnt, item.transform.Find ("icon").gameObject);
		}
	}

	/// <summary>
	/// The icon sits higher when a count badge is shown; unknown names keep their position.
	/// </summary>
	void SetItemPos(string name, int cnt, GameObject icon){
		if (name == "hint") {
			if (cnt > 0) {			
				icon.transform.localPosition = new Vector3 (0, 0.327f, -0.1f);
			}
			else {
				icon.transform.localPosition = new Vector3 (0, 0.15f, -0.1f);
			}
		}
		else if (name == "drops") {
			if (cnt > 0) {
				icon.transform.localPosition = new Vector3 (0, 0.22f, -0.1f);
			}
			else {
				icon.transform.localPosition = new Vector3 (0, 0.08f, -0.1f);
			}
		}
		else if (name == "pick") {
			if (cnt > 0) {
				icon.transform.localPosition = new Vector3 (0, 0.27f, -0.1f);
			}
			else {
				icon.transform.localPosition = new Vector3 (0, 0.13f, -0.1f);
			}
		}

	}

	void ShowMyCoin(){
		mycoin.DisplayCoin ();
		ShowDisplayItem ();
	}

	/// <summary>
	/// Closes the board and hides the buttons, waits 0.3 s, slides the bottom panel down, then
	/// waits 0.5 s for it before changing scene.
	/// </summary>
	IEnumerator CoLeavePlayScene(string sceneName, object result = null){
		cwm.CloseBoard ();
		DisableBtns (false);
		fadeBtns.FadeBtn (false, false);

		yield return new WaitForSeconds (0.3f);
		DisableBottom ();
		yield return new WaitForSeconds(0.5f);
		Scene.ChangeTo (sceneName, result);
	}

	void ShowBottom(){
		HOTween.Complete (bottomBg.transform);
		bottomBg.transform.localPosition = new Vector3 (0, -6.48f, 1);
		HOTween.To (bottomBg.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0,0,1)).Ease(EaseType.EaseOutBack));
	}

	void DisableBottom(){
		HOTween.Complete (bottomBg.transform);
		bottomBg.transform.localPosition = new Vector3 (0, 0, 1);
		HOTween.To (bottomBg.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0,-6.48f,1)).Ease(EaseType.EaseInBack));
	}

    static Action<bool> aih;

    /// <summary>
    /// Skipped once HAVING_FUN is 1. Otherwise the prompt appears at pack 5 level 3 and at pack 6
    /// level 2.
    /// </summary>
    public void ShowHavingFunPopup() {
        if (PlayerPrefs.GetInt("HAVING_FUN", 0) == 1)
        {
            return;
        }

        if (CrossWordGameData.GetCurrentPackIdx() == 5 && CrossWordGameData.GetCurrentLevelIdx() == 3)
        {
            Scene.ShowPopup("AlertPopup", ALERT.HAVING_FUN, OnCloseHavingFun);
        }
        if (CrossWordGameData.GetCurrentPackIdx() == 6 && CrossWordGameData.GetCurrentLevelIdx() == 2)
        {
            Scene.ShowPopup("AlertPopup", ALERT.HAVING_FUN, OnCloseHavingFun);
        }

    }

    /// <summary>
    /// A true answer stores HAVING_FUN and opens the store; false leads to the rate-us alert.
    /// </summary>
    void OnCloseHavingFun(object result) {
        if ((bool)result)
        {
            PlayerPrefs.SetInt("HAVING_FUN", 1);
            PriveLio.Store.UncleBill.OpenStore(null, true);
        }
        else {
            // rate us
            Scene.ShowPopup("AlertPopup", ALERT.RATE_US, OnCloseRateUs);
        }
    }

    /// <summary>
    /// A true answer sends feedback. HAVING_FUN is set only when RATE_US was already 1, so the
    /// having-fun prompt keeps appearing until the rate-us alert has been closed twice.
    /// </summary>
    void OnCloseRateUs(object result) {
        if ((bool)result) {
            Share.SendFeedback();
        }

        if (PlayerPrefs.GetInt("RATE_US", 0)==1) {
            PlayerPrefs.SetInt("HAVING_FUN", 1);
        }
        PlayerPrefs.SetInt("RATE_US", 1);
    }
    #endregion
}
