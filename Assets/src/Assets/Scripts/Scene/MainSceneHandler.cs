/*
 * Drives the title screen. On entry it chooses one of four paths from three flags. It either
 * tweens the main screen in or at once opens the Play or Package popup. The popup close callbacks
 * route between those popups, MiniFarmScene and the main screen. They also set the flags, so a
 * later OnEnterScene resumes where the player left; for example, PackagePopup reopens after a mini
 * farm trip started from it. ShowMainScene and DisableMainScene are a tween pair that move the
 * logo, play button and bottom panel in and out.
 */
using System;
using System.Collections;
using PriveLio;
using PriveLio.Common;
using PriveLio.Context;
using PriveLio.Store;
using Data;
using Holoville.HOTween;
using TMPro;
using UnityEngine;

public class MainSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	// attriubutes of main variable.

	// attriubutes of sub variable.
	public MyCoin mycoin;
	public GameObject logo;
	public GameObject playBtn;
	public MoveBtns movebtns;

	public GameObject bottomBg;

	public GameObject mainEff;

	public GameObject settingBtn;

    public TextMeshPro abtest;

	/// <summary>
	/// OnEnterScene reads these flags in priority order: play, then package, then mini farm. When
	/// several are true, only the first is acted on.
	/// </summary>
	private bool isPlaying = false;
	private bool isPackage = false;
	private bool isMinifarm = false;
	#region Monobehaviour functions, you can write your code here.
	void OnGUI()
	{
	}

	#endregion
	#region Abstract functions, these functions are called by cross engine automatically.
	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
        DisplayABtest();
        // INIT_PLAY is written and saved before anything else, so opening the Play popup straight
        // away on entry happens only while the stored marker is still 0.
        if (PlayerPrefs.GetInt("INIT_PLAY", 0) == 0)
        {
            PlayerPrefs.SetInt("INIT_PLAY", 1);
            PlayerPrefs.Save();
            isPlaying = true;
        }
        BMSoundHelper.PlayBGM("bgmMain", 0, true, true);

        if(isPlaying){
			StartCoroutine (CoLeaveMainSceneToPopup(0.0f, "PlayPopup", null, ClosePlayPopup));			
		}
		else if(isPackage){
			// Tells PackagePopup where it was opened from. After a mini farm trip that started
			// from the package popup, both flags are true and it reports minifarm.
			string from = "main";
			if(isMinifarm){
				from = "minifarm";
			}
				
			StartCoroutine (CoLeaveMainSceneToPopup(0.0f, "PackagePopup", from, ClosePackagePopup));
		}
		else if(isMinifarm){
			ShowMainScene (true);
			ShowMyCoin ();

			Scene.ShowPopup ("MiniFarmPopup", null, OnCloseMiniFarm);
		}
		else {
			ShowMainScene(true);
			ShowMyCoin ();
			ShowDailyBonusPopup ();
			ShowHalloweenEventPopup(); 
		}
	}

	public void OnLeaveScene()
	{
	}

	public void OnClickSetting(){
		if (isMinifarm)return;
		BMSoundHelper.Play ("btn_click");
		Scene.ShowPopup ("SettingPopup", SETTING.MAIN);
	}

	public void OnClickPlay()
	{
		BMSoundHelper.Play ("btn_click");
		isPlaying = true;
		StartCoroutine (CoLeaveMainSceneToPopup (0.5f, "PlayPopup", null, ClosePlayPopup));
	}

	void ClosePlayPopup(object result){
		// PACKAGE goes straight to PackagePopup, tagged play. MINIFARM leaves the scene only when
		// CrossWordData reports a mini farm other than NONE. Otherwise it restores the main screen
		// with the move buttons inactive, like a plain close.
		if ((PLAY_CLOSE)result == PLAY_CLOSE.PACKAGE) {
			isPlaying = false;
			isMinifarm = false;
			settingBtn.SetActive (false);
			BMSoundHelper.Play ("changeScene");
			Scene.ShowPopup ("PackagePopup", "play", ClosePackagePopup);
		} else if ((PLAY_CLOSE)result == PLAY_CLOSE.MINIFARM) {
			if (CrossWordData.GetMiniFarmStat () != MINI_FARM.NONE) {
				BMSoundHelper.Play ("changeScene");
				Scene.ChangeTo ("MiniFarmScene");
				isMinifarm = true;
			}
			else {
				isMinifarm = false;
				isPlaying = false;
				ShowMainScene (false,false);
				ShowMyCoin ();
				ShowDailyBonusPopup ();
				ShowHalloweenEventPopup ();
			}
		} else {
			isMinifarm = false;
			isPlaying = false;
			ShowMainScene(false);
			ShowMyCoin ();
			ShowDailyBonusPopup ();
			ShowHalloweenEventPopup (); 
		}
	}

	void ClosePackagePopup(object result){
		if ((PACKAGE_CLOSE)result == PACKAGE_CLOSE.PLAY) {
			isPlaying = true;
			isPackage = false;
			isMinifarm = false;
			settingBtn.SetActive (false);
			Scene.ShowPopup ("PlayPopup", null, ClosePlayPopup);
		}
		else if((PACKAGE_CLOSE)result == PACKAGE_CLOSE.MINIFARM){
			if (CrossWordData.GetMiniFarmStat () != MINI_FARM.NONE) {
				// isPackage stays true so that coming back from MiniFarmScene reopens
				// PackagePopup.
				isPackage = true;
				BMSoundHelper.Play ("changeScene");
				Scene.ChangeTo ("MiniFarmScene");
				isMinifarm = true;
			}
			else {
				isPackage = false;
				isMinifarm = false;
				ShowMainScene (false,false);
				ShowMyCoin ();
				ShowDailyBonusPopup ();
				ShowHalloweenEventPopup ();
			}
		}
		else{
			isMinifarm = false;
			isPackage = false;
			ShowMainScene(false,false);
			ShowMyCoin ();
			ShowDailyBonusPopup ();
			ShowHalloweenEventPopup ();
		}
	}

	#region SceneChange
	/// <summary>
	/// Hides the main screen and disables the move buttons, then waits wait seconds: 0 on entry,
	/// 0.5 on a click, matching the 0.5 s tweens. It then shows the popup with result as its
	/// parameter and callback as its close handler.
	/// </summary>
	IEnumerator CoLeaveMainSceneToPopup(float wait, string popupName, object result = null, Action<object> callback = null){
		Scene.Lock ();
		DisableMainScene ();
		movebtns.DisableBtns (false);
		yield return new WaitForSeconds(wait);
		Scene.Unlock ();
		settingBtn.SetActive (false);
		Scene.ShowPopup (popupName, result, callback);
		Scene.Unlock ();
	}

	IEnumerator CoLeaveMainScene(string sceneName, object result = null){
		Scene.Lock ();
		DisableMainScene ();
		movebtns.DisableBtns (false);
		yield return new WaitForSeconds(0.5f);
		Scene.Unlock ();
		if (sceneName == "MiniFarmScene") {
			BMSoundHelper.Play ("changeScene");
		}
		Scene.ChangeTo (sceneName, result);
		Scene.Unlock ();
	}
	#endregion

	public void OnClickMiniFarm(){
		BMSoundHelper.Play ("btn_click");
		Scene.ShowPopup ("MiniFarmPopup", null, OnCloseMiniFarm);
	}

	/// <summary>
	/// Leaves for MiniFarmScene only when a mini farm was chosen (stat not NONE). Otherwise it
	/// queues the daily wheel and event popups and stays.
	/// </summary>
	void OnCloseMiniFarm(object result){
		if (CrossWordData.GetMiniFarmStat () != MINI_FARM.NONE) {
			StartCoroutine (CoLeaveMainScene ("MiniFarmScene", result));
			isMinifarm = true;
		} else {
			isMinifarm = false;
			ShowDailyBonusPopup ();
			ShowHalloweenEventPopup ();
		}
	}

	void OnEscape() {
		// Back is ignored during the mini farm flow. Otherwise it asks to quit, and
		// OnCloseQuitePopup quits only on a true result.
		if (isMinifarm)return;
		BMSoundHelper.Play ("btn_click");
		Scene.ShowPopup ("AlertPopup", ALERT.QUITGAME, OnCloseQuitePopup);
	}

	void QuitApplication(){
		NativeInterface.ApplicationQuit();
	}

	void OnCloseQuitePopup(object result) {
		if ((bool)result) {
			QuitApplication ();
		}
	}

	void ShowDailyBonusPopup() {
		string before = PlayerPrefs.GetString ("DAILY_BONUS_TIME", "NONE");
		// The default NONE means no wheel time was stored yet, so the popup is queued without a
		// date check.
		if (before.Equals ("NONE")) {
			// first time
			Scene.QueuePopup ("DailyWheelPopup", null, OnCloseDailyWheelPopup);
		}
		else {
			// not today
			TimeSpan ts = DateTime.Parse(DateTime.Now.ToString ("yyyy/MM/dd 00:00:00")) - DateTime.Parse(before);
			// ts is today's midnight minus the stored time, so Days > 0 needs the stored time to
			// be a full day or more before today's midnight. A stored time from yesterday at 14:00
			// gives 10 hours, Days 0, and no wheel.
			if (ts.Days > 0) {
				Scene.QueuePopup ("DailyWheelPopup", null, OnCloseDailyWheelPopup);
			}
		}
	}

	void OnCloseDailyWheelPopup(object result){
		ShowMyCoin ();
	}

	void ShowMyCoin(){
		mycoin.DisplayCoin ();
	}

	/// <summary>
	/// isInit true skips the changeScene sound, and moveBtnActive is passed on to
	/// movebtns.ShowBtns. The play button's running tween is completed and its scale reset to zero
	/// before it pops back to one.
	/// </summary>
	void ShowMainScene(bool isInit, bool moveBtnActive = true){
		if (!isInit) {
			BMSoundHelper.Play ("changeScene");
		}
		settingBtn.SetActive (true);
		mainEff.SetActive (true);
		MoveBottomBg (true);
		movebtns.ShowBtns (moveBtnActive);

		logo.transform.localPosition = new Vector3 (0,5.32f,-1.0f);
		logo.SetActive (true);

		// playBtn
		HOTween.Complete (playBtn.transform);
		playBtn.transform.localScale = Vector3.zero;
		HOTween.To (playBtn.transform, 0.5f, new TweenParms ().Prop ("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
	}

	void DisableMainScene(){
		mainEff.SetActive (false);
		MoveBottomBg (false);
		// Completing any running tween first lets the logo start from its home position. It then
		// flies up to y 20 and is deactivated when the tween ends.
		HOTween.Complete (logo.transform);
		logo.transform.localPosition = new Vector3 (0,5.32f,-1.0f);
		HOTween.To (logo.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(0,20.0f,-1f)).Ease(EaseType.EaseInBack).OnComplete(delegate() {
			logo.SetActive(false);
		}));

		// playBtn
		HOTween.Complete (playBtn.transform);
		playBtn.transform.localScale = Vector3.one;
		HOTween.To(playBtn.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
	}

	/// <summary>
	/// isUp slides the panel from y -11 to -6.48 with an overshoot ease; false does the reverse.
	/// </summary>
	void MoveBottomBg(bool isUp){
		HOTween.Complete (bottomBg.transform);
		if (isUp) {
			bottomBg.transform.localPosition = new Vector3 (0, -11,2);
			HOTween.To (bottomBg.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0,-6.48f,2)).Ease(EaseType.EaseOutBack));
		} else {
			bottomBg.transform.localPosition = new Vector3 (0, -6.48f,2);
			HOTween.To (bottomBg.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0,-11,2)).Ease(EaseType.EaseInBack));
		}
	}

    void DisplayABtest() {
        abtest.gameObject.SetActive(false);
    }
    void OnClickABTest() {
        // Toggles the data postfix between A and B (anything other than A becomes A), then reloads
        // the data container.
        if (DataContainer<Root>.GetPostfix() == "A")
        {
            DataContainer<Root>.SetPostfix("B");
        }
        else
        {
            DataContainer<Root>.SetPostfix("A");
        }
        DataContainer<Root>.Reload();
        DisplayABtest();
    }
    #endregion

    void ShowHalloweenEventPopup(){
		// HALLOWEEN_EVENT is set and saved before the popup is queued, so the popup appears only
		// while the stored value is still 0.
		if(PlayerPrefs.GetInt("HALLOWEEN_EVENT", 0) == 0)
		{
			PlayerPrefs.SetInt("HALLOWEEN_EVENT", 1);
			PlayerPrefs.Save ();

			Scene.QueuePopup("HalloweenEventPopup");
		}
	}
}
