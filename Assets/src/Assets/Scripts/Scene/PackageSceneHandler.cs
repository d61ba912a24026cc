/*
 * Shows the themes as pooled widgets stacked downward, scrolls the list to the player's progress
 * and plays the clear and open animations. On entry it reads the just-cleared theme index (-1 when
 * none) and marks it, and any just-cleared pack, as shown. It then builds the list one row short
 * of progress, so CoShowPackageAni can scroll forward after the badge animation. Leaving fades the
 * widgets and buttons out for 0.5 s before the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Common;
using Data;
using Holoville.HOTween;
using UnityEngine;


public class PackageSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	// attriubutes of main variable.
    public Camera cam;
	public GameObject themelist;
	public tk2dUIScrollableArea scroll;
	public ThemeClearHandler themeclearhandler;

	public FadeBtns fadebtn;
	public MoveBtns movebtn;

    public MyCoin mycoin;

	// attriubutes of sub variable.

	float themeGap = 4.2505107f;

	List<ThemeWidget> twList = new List<ThemeWidget>();

	Vector3 myPos = Vector3.zero;

	PackageWidget clearPackageWidget;
	PackageWidget openPackageWidget;

	Theme[] themes;

	int clearCount = 0;
	#region Monobehaviour functions, you can write your code here.
	#endregion

	#region Abstract functions, these functions are called by cross engine automatically.
	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
		fadebtn.FadeBtn (true, false);
		movebtn.ShowBtns (true);
		ShowMyCoin ();

		themes = CrossWordData.GetThemes ();
		openPackageWidget = null;
		clearPackageWidget = null;

		// 다른테마가 클리어 됐을때.
		int clearThemeIdx = CrossWordData.GetThemeClearIndex();		

		CreatePackage (clearThemeIdx);

		FadeInPackage ();

		if (clearThemeIdx > -1) {			
			CrossWordData.SaveThemeClearShown (clearThemeIdx);

			StartCoroutine(CoShowPackageAni(clearThemeIdx));
		} else {
			// With no cleared theme the badge overlay is hidden at once, and the coroutine only
			// waits and plays the open animation.
			themeclearhandler.gameObject.SetActive (false);
			StartCoroutine(CoShowPackageAni(clearThemeIdx));
		}
	}

	/// <summary>
	/// Steps run in order: wait 0.5 s, play the clear animation and wait for it, then wait 0.5 s.
	/// For a cleared theme it then shows the badge overlay for 3.2 s at the theme's small badge
	/// position, activates the badge and scrolls to the new clear count. The open animation starts
	/// last and is not waited for.
	/// </summary>
	IEnumerator CoShowPackageAni(int clearThemeIdx){		
		yield return new WaitForSeconds (0.5f);

		if (clearPackageWidget != null) {
			yield return StartCoroutine (clearPackageWidget.ShowClearAni ());
		}

		yield return new WaitForSeconds (0.5f);

		if (clearThemeIdx > -1) {
			themeclearhandler.gameObject.SetActive (true);
			themeclearhandler.ShowThemeClear (clearThemeIdx, twList [clearThemeIdx].GetSmallBadgePosition());

			yield return new WaitForSeconds (3.2f);

			themeclearhandler.gameObject.SetActive (false);	

			twList [clearThemeIdx].ActiveBadge ();

			yield return new WaitForSeconds (0.2f);
		}

		if (clearThemeIdx > -1) {
			SetThemeListPosition (clearCount, true);

			yield return new WaitForSeconds (0.5f);
		}

		if (openPackageWidget != null) {
			StartCoroutine (openPackageWidget.ShowOpenAni ());	
		}
	}

	public void OnLeaveScene()
	{
	}

	/// <summary>
	/// Rebuilds the list from scratch: the pools are cleared, the counters reset, and theme idx is
	/// placed at y = -idx * themeGap. Only the first theme that returns a clear widget, and the
	/// first that returns an open widget, are kept.
	/// </summary>
	void CreatePackage(int clearThemeIdx){		
		clearCount = 0;
		twList.Clear();

		CommonFun.ClearRecycleWidget ("theme");
		CommonFun.ClearRecycleWidget ("package");

		int packIdx = CrossWordData.GetPackClearIndex ();
		if (packIdx > -1) {
			CrossWordData.SavePackClearShown (packIdx);
		}
		Debug.Log ("CreatePackage : " + packIdx);

		for(int idx=0; idx<themes.Length; idx++){
			// theme widget
			ThemeWidget tw = BMPool.GetItem<ThemeWidget> ("theme", themelist.transform);
			tw.Init(idx, themes[idx], packIdx);
			tw.transform.localPosition = new Vector3 (0, -(idx * themeGap), -0.1f);
			if(clearPackageWidget == null){
				clearPackageWidget = tw.GetClearWidget ();
			}

			if (openPackageWidget == null) {
				openPackageWidget = tw.GetOpenWidget ();
			}

			// clear count
			if(CrossWordData.IsThemeClear(idx)){
				clearCount++;
			}
			twList.Add (tw);
		}


		// A freshly cleared theme is already counted in clearCount, so the list starts at
		// clearCount - 1 and CoShowPackageAni later scrolls it to clearCount.
		if (clearThemeIdx > -1) {
			SetThemeListPosition (clearCount - 1, false);
		} else {
			SetThemeListPosition (clearCount, false);	
		}
	}

	/// <summary>
	/// The visible length is the screen height minus 6.5 units for title, gap and buttons; a height
	/// of 20 gives 13.5. With every theme cleared the list scrolls to its bottom. Otherwise y =
	/// (clearCount + 1) * themeGap - (half - 2.5); for clearCount 2 and half 10 that is about 12.75
	/// - 7.5 = 5.25. A negative y is clamped to 0.
	/// </summary>
	void SetThemeListPosition(int clearCount, bool isAni){
		Bounds bound = Scene.GetBound (themelist.gameObject);

		float contentHeight = bound.extents.y * 2;
		scroll.ContentLength = contentHeight;

		Vector2 screenSize = Scene.GetCameraSizeInWorldSpace(cam);
		float titleHeight = 2.0f;
		float titleGap = 2.5f;
		float buttonArea = 2.0f;

		float visibleAreaLength = screenSize.y - titleHeight - titleGap - buttonArea;
		scroll.VisibleAreaLength = visibleAreaLength;

		float y = 0;
		float half = contentHeight / 2.0f;
		if (themes.Length == clearCount) {
			y = contentHeight - visibleAreaLength;
		} else {
			y = (clearCount * themeGap) + (themeGap) - (half - titleGap);
		}

		Debug.Log (clearCount);
		Debug.Log ("CreatePackage : " + y + "   " + half);
		if (y < 0)
			y = 0;

		Vector3 target = new Vector3 (0, y, 0);
		if (isAni) {			
			Holoville.HOTween.HOTween.To(themelist.transform, 0.5f, "localPosition", target);
		} else {
			themelist.transform.localPosition = target;
		}

		myPos = themelist.transform.localPosition;
	}

	public void OnClickSetting(){
		BMSoundHelper.Play ("btn_click");
		Scene.ShowPopup ("SettingPopup", SETTING.MAIN);
	}

	public void OnClickBack(){
		BMSoundHelper.Play ("btn_click");
		StartCoroutine (CoLeavePackageScene ("MainScene", null));
	}

	IEnumerator CoLeavePackageScene(string sceneName, object result = null){
		FadeOutPackage ();
        fadebtn.FadeBtn(false, false);
		movebtn.DisableBtns (false);

		yield return new WaitForSeconds(0.5f);
		Scene.ChangeTo (sceneName, result);
	}

	public void OnEscape() {
		OnClickBack ();
	}

	void FadeInPackage(){
		for (int idx = 0; idx < twList.Count; idx++) {
			twList [idx].FadeIn ();
		}
	}

	void FadeOutPackage(){
		for(int idx=0; idx<twList.Count; idx++){
			twList[idx].FadeOut();
		}
	}

	public void OnClickMiniFarm(){
		BMSoundHelper.Play ("btn_click");
		Scene.ShowPopup ("MiniFarmPopup", null, OnCloseMiniFarm);
	}

	void OnCloseMiniFarm(object result){
		// Without a selected mini farm the popup just closes and the player stays here.
		if (CrossWordData.GetMiniFarmStat() != MINI_FARM.NONE) {
			StartCoroutine (CoLeavePackageScene ("MiniFarmScene", result));
		}
	}

	void ShowMyCoin(){
        mycoin.DisplayCoin();
    }
	#endregion
}
