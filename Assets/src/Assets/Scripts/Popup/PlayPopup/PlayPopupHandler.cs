/*
 * Runs the crossword play screen around the CrossWordManager. On entry it starts the game, slides
 * in the bottom bar, refreshes the coin and item displays and sets up the rewarded-video button.
 * It also shows the rating prompt on set levels. Hint, drops and pick either spend an owned item
 * or buy it with coins, and the wallet is charged only after the manager reports that the action
 * worked. Leaving goes through CoLeavePlayPopup, which ends the stage event, blocks settings,
 * animates the board and buttons out and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;
using TMPro;

public class PlayPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	public Camera cam;
	public RenderTextureCamera renderTextureCamera;
	public CrossWordManager cwm;
	public MyCoin mycoin;

	public MoveBtns moveBtns;
	public FadeBtns fadeBtns;

	public GameObject videoBtn;
	public BoxCollider videoBtnCol;

	public GameObject coinIcon;

	public GameObject[] items;
	
	public GameObject bottomBg;
	public GameObject bottomBtn;

	public PlayVideo playvideo;

	private bool isShownAd = false;
	
	//--------------------------------
	// 2014-11.27
	private int pickCoin = 135;
	private int hintCoin = 90;
	private int dropsCoin = 180;

	//--------------------------------
	// 2015/08/20 - 내부 잠금 한번만 체크
	private bool isAvailableSetting = true;
	
	public void DoDataExchange()
	{
		
	}
	
	public void OnEnterPopup(object param)
	{
		isAvailableSetting = true;
        StartGame();
		
		ShowBottom();
		ShowMyCoin();
		ShowVideoBtn(false);
		ShowDisplayItem();
		ShowHavingFunPopup();
		
		fadeBtns.FadeBtn(true, false);
	}
	
	void StartGame()
	{
		cwm.StartGame();
	}
	
	public void OnLeavePopup()
	{
		
	}
	
	void OnEscape()
	{
		OnClickSetting();
	}

	void OnCloseStorePopup()
	{
		ShowMyCoin();
	}

	public void OnClickHint()
	{
		if (CrossWordGameData.IsClear)
			return;
		
		UseItem("hint", hintCoin);
	}

	/// <summary>
	/// Spends one owned item if the wallet holds any; otherwise it buys the action for itemPrice
	/// coins, or opens the store if coins are short. Nothing is charged when IsUsingItem returns
	/// false. Example: no hints and 100 coins gives 100 &gt;= 90; if ShowHint succeeds, 90 coins
	/// are used and 10 remain.
	/// </summary>
	void UseItem(string itemName, int itemPrice)
	{
		int itemCnt = PriveLio.Wallet.GetItemCount(itemName);
		if (itemCnt > 0)
		{
			bool isUsing = IsUsingItem(itemName);
			if (isUsing)
			{
				PriveLio.Wallet.Use(itemName, 1, "USE_HINT");
				PriveLio.Wallet.Save();

				ShowMyCoin();
			}
		}
		else
		{
			int myCoin = PriveLio.Wallet.GetItemCount("coin");
			if (myCoin >= itemPrice)
			{
				bool isUsing = IsUsingItem(itemName);
				if (isUsing)
				{
					PriveLio.Wallet.Use("coin", itemPrice, "USE_HINT");
					PriveLio.Wallet.Save();

					ShowMyCoin();
				}
			}
			else
			{	
				BMSoundHelper.Play("btn_click");
				mycoin.ShowStore(OnCloseStorePopup);
			}
		}
	}
	
	/// <summary>
	/// Only "hint" and "drops" map to manager actions; any other name returns false, so UseItem
	/// charges nothing for it.
	/// </summary>
	bool IsUsingItem(string itemName)
	{
		bool isResult = false;
		
		if (itemName == "hint")
		{
			isResult = cwm.ShowHint();
		}
		else if (itemName == "drops")
		{
			isResult = cwm.ShowRandom();
		}
		
		return isResult;
	}
	
	/// <summary>
	/// Only checks that the player can pay here; the charge happens in OnShowPick once the manager
	/// reports the result.
	/// </summary>
	public void OnClickPick()
	{
		BMSoundHelper.Play("btn_click");

		if (PriveLio.Wallet.GetItemCount("pick") > 0)
		{
			cwm.ShowPick(OnShowPick);
		}
		else
		{
			if(PriveLio.Wallet.GetItemCount("coin") >= pickCoin)
			{
				cwm.ShowPick(OnShowPick);
			}
			else
			{
				mycoin.ShowStore(OnCloseStorePopup);
			}
		}
    }

	//--------------------------------
	// 2014-11-27
	void OnShowPick(bool result)
	{
		if (result)
		{
			string item = "coin";
			int coin = pickCoin;
			// Owned pick items are used before coins. The count is read again at callback time, so
			// one pick is used if any exist, else pickCoin coins.
			if (PriveLio.Wallet.GetItemCount("pick") > 0)
			{
				item = "pick";
				coin = 1;
			}
			
			PriveLio.Wallet.Use(item, coin, "PICK_HINT");
			PriveLio.Wallet.Save();

			ShowMyCoin();
		}
	}
	

	// 2014-11-27
#region shuffle ( SHUFFLE 아이템에서 보너스 팝업으로 변경됨)
	public void OnClickShuffle()
	{
		if (CrossWordGameData.IsClear)
			return;
		
		// 퍼즐 섞기

		BMSoundHelper.Play("btnShuffle");
		
		cwm.Shuffle();
	}
#endregion
	
	public void OnClickBonusPopup()
	{
		if (CrossWordGameData.IsClear)
			return;
		
		BMSoundHelper.Play("btn_click");

		Scene.ShowPopup("BonusPopup", null, null);

		// Disables the board tutorial once the bonus popup is requested, so the tutorial does not
		// remain over the popup.
		cwm.DisableTutorial();	// 팝업 띄우기전에 튜토리얼 끈다
	}
	
	public void OnClickRandom()
	{
		if (CrossWordGameData.IsClear)
			return;
		
		UseItem("drops", dropsCoin);
	}
	
	public void OnClickSetting()
	{
		// --------------------------------
		// 2015/08/20 - 내부 잠금 한번만 체크
		if(isAvailableSetting == false) return;
		// --------------------------------
		
		if (CrossWordGameData.IsClear)
			return;
		
		BMSoundHelper.Play("btn_click");
		
		// The game stays paused until OnCloseSettingPopup resumes it; it resumes only when the
		// result is neither MAIN nor PACK, since those two leave the screen.
		cwm.SetPause(true);
		
		Scene.ShowPopup("SettingPopup", SETTING.PLAY, OnCloseSettingPopup);
	}
	
	void OnCloseSettingPopup(object result)
	{
		if ((SETTING_CLOSE)result == SETTING_CLOSE.MAIN)
		{
				LeavePlayPopup(true, PLAY_CLOSE.MAIN);
		}
		else if ((SETTING_CLOSE)result == SETTING_CLOSE.PACK)
		{
				LeavePlayPopup(true, PLAY_CLOSE.PACKAGE);
		}
		else
		{
			cwm.SetPause(false);
		}
	}

	// animation
	void ShowBtns()
	{
		moveBtns.ShowBtns(true);
	}
	
	void DisableBtns(bool isActive)
	{
		moveBtns.DisableBtns(isActive);
	}

	void OnClickShare()
	{
		if (CrossWordGameData.IsClear)
			return;
		
		BMSoundHelper.Play("btn_click");
		
		// The capture is 400 pixels high, with the width following the camera aspect; an aspect of
		// 0.5625 gives 225 pixels.
		renderTextureCamera.height = 400;
		renderTextureCamera.width = (int)(400 * cam.aspect);
		
		Texture2D screenShot = null;
		screenShot = renderTextureCamera.BuildTexture2D();
		if (screenShot == null)
			return;

		BMCommon.BMTool.ConvertToNonTransparent(screenShot);

		string subject = "Help me to solve this puzzle.";
		string msg = "Can anyone help me solve this puzzle? #wordfarmcross";
		ShowShareExt.ShowShare(subject, msg, screenShot, (result) => 
		{
			// The screenshot texture is destroyed only after the share callback returns.
			Destroy(screenShot);
		});
	}
	
	void OnClickVideoAd()
	{
		// The collider is disabled while a video is in progress, so repeated taps are ignored
		// until CoShowVideoBtn enables it again.
		if (!videoBtnCol.enabled) return;
		
		if (CrossWordGameData.IsClear)
			return;

		// Before the first video the alert is shown once, and the video plays after it closes
		// whatever the alert result.
		if (PlayerPrefs.GetInt("ALERT_VIDEO_AD", 0) == 0)
		{
			PlayerPrefs.SetInt("ALERT_VIDEO_AD", 1);
			Scene.ShowPopup("AlertPopup", ALERT.VIDEOAD, (object reslut)=>{
				ShowVideoAd();
			});
		}
		else
		{
			ShowVideoAd();
		}
	}

	void ShowVideoAd()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Scene.ShowPopup("AlertPopup", ALERT.NETWORK_FAIL);
		}
		else
		{
			videoBtnCol.enabled = false;
			
			PriveLio.Context.AdManager.ShowVideo("rvzone", (result)=>{
				DWATTHelper.logEvent("VideoAds","Impression","playScene");

				if(result)
				{
					// On success the 25 coins are saved, then animated from the coin icon toward a
					// point one unit left and one unit up. The button is refreshed after a 1.5
					// second wait.
					int gain = 25;
					PriveLio.Wallet.Gain("coin", gain, "PLAY_VIDEO_REWARD");
					PriveLio.Wallet.Save();
					
					Vector3 srcPos = coinIcon.transform.position;
					Vector3 dstPos = new Vector3(srcPos.x - 1f, srcPos.y + 1f, srcPos.z);
					
					mycoin.DisplayCoin(coinIcon, dstPos, gain, 0.7f);
					
					DWATTHelper.logEvent("VideoAds","Receive","playScene");

					playvideo.SetShowVideoCount();
					
					ShowVideoBtn(true);
				}
				else
				{
					// 끄고 재시도 한다.
					ShowVideoBtn(false);
					
					DWATTHelper.logEvent("VideoAds","Cancel","playScene");
				}
			});
		}
	}
	
	/// <summary>
	/// Hides the button and re-enables its collider, after 1.5 seconds when isWait is true. One
	/// frame later it starts polling for an ad only when online, past pack index 5 and when
	/// playvideo allows a reward.
	/// </summary>
	void ShowVideoBtn(bool isWait)
	{
		StartCoroutine(CoShowVideoBtn(isWait));
	}
	
	IEnumerator CoShowVideoBtn(bool isWait)
	{
		if (isWait)
		{
			yield return new WaitForSeconds(1.5f);
			
			videoBtn.SetActive(false);
			
			videoBtnCol.enabled = true;
		}
		else
		{		
			videoBtn.SetActive(false);
			
			videoBtnCol.enabled = true;
		}

		yield return null;
		
		// 인터넷 연결, 1-6로드 이후
		if (Application.internetReachability != NetworkReachability.NotReachable && CrossWordGameData.GetCurrentPackIdx() > 5 && playvideo.IsAvailableReward())
		{
			StartCoroutine(CoShowVideoAdBtn(isWait));
		}
	}
	
	/// <summary>
	/// Checks once per second and shows the button the first time a video can be shown; until then
	/// the coroutine keeps polling.
	/// </summary>
	IEnumerator CoShowVideoAdBtn(bool isWait)
	{
		bool isChecking = true;
		while(isChecking)
		{
			if (PriveLio.Context.AdManager.IsPossibleToShowVideo())
			{
				DWATTHelper.logEvent("VideoAds","Show","playScene");
				videoBtn.SetActive(true);

				isChecking = false;
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Each item GameObject's name is also its wallet key. Pick shows only after pack 3 is cleared
	/// and drops only after pack 5; other items keep their current active state. The children
	/// "coin", "item", "item/text" and "icon" must exist for the Find calls.
	/// </summary>
	void ShowDisplayItem()
	{
		for (int i=0; i<items.Length; i++)
		{
			string iName = items[i].name;
			int count = PriveLio.Wallet.GetItemCount(iName);
			
			GameObject item = items[i];
			if (item.name == "pick")
			{
				if (CrossWordData.IsPackClear(3))
				{
					item.gameObject.SetActive(true);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name == "drops")
			{
				if (CrossWordData.IsPackClear(5))
				{
					item.gameObject.SetActive(true);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
				
			// With items owned, the count label replaces the coin price view.
			if (count > 0)
			{
				item.transform.Find("coin").gameObject.SetActive(false);
				item.transform.Find("item").gameObject.SetActive(true);

				item.transform.Find("item/text").GetComponent<TextMeshPro>().text = string.Format("{0}", count);
			}
			else
			{
				item.transform.Find("coin").gameObject.SetActive(true);
				item.transform.Find("item").gameObject.SetActive(false);
			}

			SetItemPos(items[i].name, count, item.transform.Find("icon").gameObject);
		}
	}
	
	/// <summary>
	/// Moves each icon lower when a count label is shown and higher when the coin price is shown;
	/// for example hint uses y 0.15 with a count and 0.327 without.
	/// </summary>
	void SetItemPos(string name, int cnt, GameObject icon)
	{
		if (name == "hint")
		{
			if (cnt > 0)
			{
				icon.transform.localPosition = new Vector3(0f, 0.15f, -0.1f);
			}
			else
			{
				icon.transform.localPosition = new Vector3(0f, 0.327f, -0.1f);
			}
		}
		else if (name == "drops")
		{
			if (cnt > 0)
			{
				icon.transform.localPosition = new Vector3(0f, 0.08f, -0.1f);
			}
			else
			{
				icon.transform.localPosition = new Vector3(0f, 0.22f, -0.1f);
			}
		}
		else if (name == "pick")
		{
			if (cnt > 0)
			{
				icon.transform.localPosition = new Vector3(0f, 0.13f, -0.1f);
			}
			else
			{
				icon.transform.localPosition = new Vector3(0f, 0.27f, -0.1f);
			}
		}
	}
	
	/// <summary>
	/// Also refreshes the item panel, so every wallet change above updates both coins and item
	/// counts.
	/// </summary>
	private void ShowMyCoin()
	{
		mycoin.DisplayCoin();
		ShowDisplayItem();
	}
	
	void LeavePlayPopupNotAnimation(object result)
	{	
		StartCoroutine(CoLeavePlayPopup(false, result));
	}
	
	void LeavePlayPopup(object result)
	{	
		StartCoroutine(CoLeavePlayPopup(true, result));
	}

	void LeavePlayPopup(bool isAni, object result)
	{	
		StartCoroutine(CoLeavePlayPopup(isAni, result));
	}

	/// <summary>
	/// With animation the board closes and the buttons fade over 0.3 seconds, then the bottom bar
	/// slides out over 0.5 seconds. This gives 0.8 seconds before the close, or 0.5 seconds without
	/// animation.
	/// </summary>
	IEnumerator CoLeavePlayPopup(bool isAni, object result)
	{
		// 2016/08/10- 마지막 스테이지 클리어 이벤트 처리
		CrossWordGameData.EndStageEvent(); 

		//--------------------------------
		// 2015/08/20 - 내부 잠금 한번만 체크
		isAvailableSetting = false;
		//--------------------------------
		
		if (isAni)
		{
			cwm.CloseBoard();
			
			DisableBtns(true);
			fadeBtns.FadeBtn(false, false);
			
			yield return new WaitForSeconds(0.3f);
		}
		
		DisableBottom();

		yield return new WaitForSeconds(0.5f);
		
		Scene.ClosePopup("PlayPopup", result);
	}

	void ShowBottom()
	{
		// Any running tween is completed first, so the reset position and the new slide do not
		// fight an earlier tween on the same transform.
		Holoville.HOTween.HOTween.Complete(bottomBg.transform);
		
		bottomBg.transform.localPosition = new Vector3(0f, -6.48f, 1f);
		HOTween.To(bottomBg.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack));
	}

	void DisableBottom()
	{
		HOTween.Complete(bottomBg.transform);
		
		bottomBg.transform.localPosition = new Vector3(0f, 0f, 1f);
		HOTween.To(bottomBg.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, -6.48f, 1f)).Ease(Holoville.HOTween.EaseType.EaseInBack));
	}
	
	//------------------------------
	// 2014-11-27 - 별점 알림 팝업
	public void ShowHavingFunPopup()
	{
		if (PlayerPrefs.GetInt("HAVING_FUN", 0) == 1)
			return;

		// Shown only at pack 5 level 3 or pack 6 level 2, and never again once HAVING_FUN is 1.
		if ((CrossWordGameData.GetCurrentPackIdx() == 5 && CrossWordGameData.GetCurrentLevelIdx() == 3) ||
		    (CrossWordGameData.GetCurrentPackIdx() == 6 && CrossWordGameData.GetCurrentLevelIdx() == 2))
		    
        {
			Scene.ShowPopup("AlertPopup", ALERT.HAVING_FUN, new System.Action<object>(this.OnCloseHavingFun));
		}
	}
	
	void OnCloseHavingFun(object result)
	{
		if ((bool)result == true)
		{
			PlayerPrefs.SetInt("HAVING_FUN", 1);
            
            // 새로운 스토어로 이동

			PriveLio.Store.UncleBill.OpenStore(null, true);
		}
		else
		{
			// Declining the first prompt leads to the rate-us alert instead of ending the prompts.
			Scene.ShowPopup("AlertPopup", ALERT.RATE_US, new System.Action<object>(this.OnCloseRateUs));
		}
	}
	
	void OnCloseRateUs(object result)
	{
		if ((bool)result == true)
		{
			BMCommon.Share.SendFeedback();
			PlayerPrefs.SetInt("HAVING_FUN", 1);
		}
		
		// RATE_US is already 1 on a second refusal, so declining twice (for example at pack 5
		// level 3 and then pack 6 level 2) sets HAVING_FUN and stops further prompts.
		if (PlayerPrefs.GetInt("RATE_US", 0) == 1)
		{
			PlayerPrefs.SetInt("HAVING_FUN", 1);	
		}
		
		PlayerPrefs.SetInt("RATE_US", 1);
	}
}
