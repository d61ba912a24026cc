/*
 * Builds and animates the theme/package list screen. OnEnterPopup reloads the themes, rebuilds one
 * pooled ThemeWidget per theme through CreatePackage and scrolls the list. It then starts
 * CoShowPackageAni, which plays in order the package-clear effect, the theme-clear effect with its
 * badge, the scroll to the next theme, the unlock effect and the one-time tutorials. CreatePackage
 * fills twList, clearCount and the clear/open widgets that the coroutine and SetThemeListPosition
 * read afterwards, so it must run first. Leaving goes through CoLeavePackagePopup, which locks the
 * scene, fades out and closes the popup after 0.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class PackagePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	public Camera cam;
	public GameObject themelist;
	public tk2dUIScrollableArea scroll;
	public ThemeClearHandler themeclearhandler;
	public FadeBtns fadebtn;
	public MoveBtns movebtn;
	public MyCoin mycoin;

	public PackageTutorialHandler packageTutorial;

	/// <summary>
	/// Filled by CreatePackage in theme order, so twList[i] is the widget for themes[i];
	/// CoShowPackageAni indexes it with the cleared theme index.
	/// </summary>
	private List<ThemeWidget> twList = new List<ThemeWidget>();
	
	/// <summary>
	/// Vertical spacing between theme rows; widget i sits at y = -(i * themeGap), and the scroll
	/// content length is themesCount * themeGap.
	/// </summary>
	private float themeGap = 4.2505107f;
	
	/// <summary>
	/// First clear and open widgets found across all themes; both are reset before each rebuild so
	/// that stale widgets from an earlier visit are not animated.
	/// </summary>
	private PackageWidget clearPackageWidget = null;
	private PackageWidget openPackageWidget = null;

	private Data.Theme[] themes;
	private Vector3 myPos = Vector3.zero;
	
	private int clearCount = 0;


	public GameObject minifarm;
	
	//--------------------------------
	// 2015/08/20 - 내부 잠금 한번만 체크
	private bool isAvailableSetting = true;
	
	public void DoDataExchange()
	{
		
	}
	
	public void OnEnterPopup(object param)
	{
		// A non-string param gives null from the as-cast, so only the exact string "minifarm"
		// opens the mini farm popup.
		string jump = "main";
		if (param != null)
		{
			jump = param as string;
		}

		isAvailableSetting = true;
		
		packageTutorial.gameObject.SetActive(false);	// 매번 튜토리얼을 끈다.
		fadebtn.FadeBtn(true, false);
		movebtn.ShowBtns(true);
		ShowMyCoin();
		
		themes = CrossWordData.GetThemes();
		
		openPackageWidget = null;
		clearPackageWidget = null;

		// -1 means no theme clear waits to be shown; otherwise it is the index of the cleared
		// theme, used both for twList and for the clear effect.
		int clearThemeIdx = CrossWordData.GetThemeClearIndex();
		CreatePackage(clearThemeIdx);
		FadeInPackage();

		if (clearThemeIdx > -1)
		{
			// The clear is recorded as shown before the animation runs, so it is not replayed on
			// the next entry even if the popup is left early.
			CrossWordData.SaveThemeClearShown(clearThemeIdx);
			StartCoroutine(CoShowPackageAni(clearThemeIdx));
		}
		else
		{
			themeclearhandler.gameObject.SetActive(false);		// 패키지 클리어 연출 끈다
			StartCoroutine(CoShowPackageAni(clearThemeIdx));
		}

		if(jump == "minifarm")
		{
			if(packageTutorial.gameObject.activeSelf)
			{
				packageTutorial.DisableTutorial();
			}

			Scene.ShowPopup("MiniFarmPopup", null, OnCloseMiniFarm);
		}
	}
	
	IEnumerator CoShowPackageAni(int clearThemeIdx)
	{
		// 완료 팩키지 연출
		yield return new WaitForSeconds(0.5f);

		if (clearPackageWidget != null)
		{
			BMSoundHelper.Play("packageClear");
			yield return StartCoroutine(clearPackageWidget.ShowClearAni());
		}
		
		// 테마 클리어 연출
		yield return new WaitForSeconds(0.5f);
		
		if (clearThemeIdx > -1)
		{
			themeclearhandler.gameObject.SetActive(true);
			// The effect starts at the cleared theme's small badge, and the badge itself is
			// activated only after the 3.2 second effect ends.
			themeclearhandler.ShowThemeClear(clearThemeIdx, twList[clearThemeIdx].GetSmallBadgePosition());

			yield return new WaitForSeconds(3.2f);
			
			themeclearhandler.gameObject.SetActive(false);
			
			twList[clearThemeIdx].ActiveBadge();
			
			yield return new WaitForSeconds(0.2f);
		}
		
		// 새로 개방된 테마의 위치로 스크롤
		if (clearThemeIdx > -1)
		{
			// The list was first placed at clearCount-1, so this animated move to clearCount
			// scrolls the view down by one theme after the clear effect.
			SetThemeListPosition(clearCount, true);
			yield return new WaitForSeconds(0.5f);
		}
		
		// 새로 개방된 테마의 연출
		if (openPackageWidget != null)
		{
			BMSoundHelper.Play("packageUnlock");
			StartCoroutine(openPackageWidget.ShowOpenAni());
			
			// The flag is written before the tutorial shows, so the package tutorial appears at
			// most once per install of the preference.
			if(PlayerPrefs.GetInt("Tutorial_Package", 0) == 0)
			{
				PlayerPrefs.SetInt("Tutorial_Package", 1);

				yield return new WaitForSeconds(0.2f);

				packageTutorial.gameObject.SetActive(true);
				packageTutorial.ShowPackageTutorial(openPackageWidget.gameObject);
			}
		}

		// The mini farm tutorial is skipped while the package tutorial is showing, so the two
		// never overlap on the same entry.
		if(packageTutorial.gameObject.activeSelf == false)
		{
			if(CrossWordData.IsLevelClear(2, 2) && PlayerPrefs.GetInt("Tutorial_Package_Minifarm", 0) == 0)
			{
				PlayerPrefs.SetInt("Tutorial_Package_Minifarm", 1);

				packageTutorial.gameObject.SetActive(true);
				packageTutorial.ShowPackageMiniFarmTutorial(minifarm);
			}
		}
	}
	public void OnLeavePopup()
	{
		
	}
	
	/// <summary>
	/// Rebuilds the list from the pooled "theme" and "package" widgets, counts cleared themes and
	/// sets the first scroll position. With clearThemeIdx = 2 and three cleared themes, the list
	/// starts at clearCount-1 = 2, and CoShowPackageAni later scrolls it to 3.
	/// </summary>
	private void CreatePackage(int clearThemeIdx)
	{
		clearCount = 0;
		twList.Clear();
		
		CommonFun.ClearRecycleWidget("theme");
		CommonFun.ClearRecycleWidget("package");
		int packClearIdx = CrossWordData.GetPackClearIndex();
		if(packClearIdx > -1) 
		{
			CrossWordData.SavePackClearShown(packClearIdx);
		}
		
		Debug.Log("CreatePackage : " + packClearIdx);
		
		for (int i=0; i<themes.Length; i++)
		{
			ThemeWidget tw = BMPool.GetItem<ThemeWidget>("theme", themelist.transform);
			tw.Init(i, themes[i], packClearIdx);
			tw.transform.localPosition = new Vector3(0, -(i * themeGap), -0.1f);

			// Only the first theme that returns a clear or open widget is kept, so at most one
			// package of each kind is animated.
			if (clearPackageWidget == null)
			{
				clearPackageWidget = tw.GetClearWidget();
				
			}

			if (openPackageWidget == null)
			{
				openPackageWidget = tw.GetOpenWidget();
				
			}
			
			// 테마 클리어 체크
			if (CrossWordData.IsThemeClear(i))
			{
				clearCount++;
				
			}
			
			twList.Add(tw);
		}
		
		
		if (clearThemeIdx > -1)
		{
			SetThemeListPosition(clearCount-1, false);			
		}
		else
		{
			SetThemeListPosition(clearCount, false);
		}
	}

	public void OnClickSetting()
	{
		//--------------------------------
		// 2015/08/20 - 내부 잠금 한번만 체크
		if(isAvailableSetting == false) return;
		//--------------------------------

		BMSoundHelper.Play("btn_click");
		
		Scene.ShowPopup("SettingPopup", SETTING.MAIN);
	}

	public void OnClickBack()
	{
		BMSoundHelper.Play("btn_click");

		StartCoroutine(CoLeavePackagePopup(PACKAGE_CLOSE.MAIN));
	}
	
	void LeavePackagePopup(object result)
	{	
		StartCoroutine(CoLeavePackagePopup(result));
	}
	
	/// <summary>
	/// Clearing isAvailableSetting and calling Scene.Lock first blocks the settings button and
	/// other input during the 0.5 second fade before the popup closes.
	/// </summary>
	IEnumerator CoLeavePackagePopup(object result = null)
	{
		//--------------------------------
		// 2015/08/20 - 내부 잠금 한번만 체크
		isAvailableSetting = false;
		//--------------------------------
		
		Scene.Lock();

		DisablePackageTutorial();

		FadeOutPackage();
		fadebtn.FadeBtn(false, false);
		if ((PACKAGE_CLOSE)result != PACKAGE_CLOSE.MAIN)		// MAIN으로 가면 그대로 뜬다.
		{
			movebtn.DisableBtns(false);
		}

        yield return new WaitForSeconds(0.5f);

        Scene.ClosePopup("PackagePopup", result);
	}

	void DisablePackageTutorial ()
	{
		if(packageTutorial.gameObject.activeSelf)
		{
			packageTutorial.DisableTutorial();
		}
	}
	
	public void OnEscape()
	{
		OnClickBack();
	}
	
	void FadeInPackage()
	{
		for (int i=0; i<twList.Count; i++)
		{
			twList[i].FadeIn();
		}
	}
	
	void FadeOutPackage()
	{
		for (int i=0; i<twList.Count; i++)
		{
			twList[i].FadeOut();
		}
	}
	

	/// <summary>
	/// Sets the scroll content and visible lengths and moves the list so that the row at index
	/// clearCount is near view. With 10 themes, themeGap about 4.25 and a camera height of 16:
	/// content = 42.5 and visible = 16-2-2.5-2 = 9.5. All cleared gives 42.5-9.5 = 33. clearCount 3
	/// gives 12.75+4.25-(21.25-2.5) = -1.75, which is clamped to 0.
	/// </summary>
	void SetThemeListPosition(int clearCount, bool isAni)
	{
		Bounds bd = Scene.GetBound(themelist.gameObject);
		int themesCount = CrossWordData.GetThemes().Length;
		
		float tlScrollContentLength = themesCount * themeGap;

		scroll.ContentLength = tlScrollContentLength;
		
		// ScollArea Length쟤기
		Vector2 size = Scene.GetCameraSizeInWorldSpace(cam);
		float topPadding = 2f;
		float scoreBar = 2.5f;
		float bottomPadding = 2f;
		float limitLength = size.y - topPadding  - scoreBar - bottomPadding;
		
		scroll.VisibleAreaLength = limitLength;

		
		float initPosY = 0f;
		if (themes.Length == clearCount)				// 클리어 갯수가 동일하면 맨밑으로 내린다.
		{
			initPosY = tlScrollContentLength - limitLength;
		}
		else 
		{
			float pos = clearCount * themeGap;
			
			float addPos = themeGap;
			float downForTheme = tlScrollContentLength / 2 - scoreBar;
			initPosY = pos + addPos - downForTheme;
		}
		
		if (initPosY < 0)
		{
			initPosY = 0;
		}
		
		Vector3 toMove = new Vector3(0f, initPosY, 0f);
		if (isAni)
		{
			HOTween.To(themelist.transform, 0.5f, "localPosition", toMove);
		}
		else
		{
			themelist.transform.localPosition = toMove;
		}
		
		// Records the list position after the jump or at the start of the tween.
		myPos = themelist.transform.localPosition;
	}

	public void OnClickMiniFarm()
	{
		Debug.Log("OnClickMiniFarm");

		if(packageTutorial.gameObject.activeSelf)
		{
			packageTutorial.DisableTutorial();
		}

		BMSoundHelper.Play("btn_click");

		Scene.ShowPopup("MiniFarmPopup", null, OnCloseMiniFarm);
	}

	void OnCloseMiniFarm(object result)
	{
		Debug.Log("OnCloseMiniFarm " + CrossWordData.GetMiniFarmStat());

		// The package popup closes only when the mini farm reports a gift state other than NONE;
		// otherwise the player stays on this screen.
		if(CrossWordData.GetMiniFarmStat() != MINI_FARM.NONE)	// 미니팜 선물을 획득한 경우 
		{
			StartCoroutine(CoLeavePackagePopup(PACKAGE_CLOSE.MINIFARM));
		}
	}

	private void ShowMyCoin()
	{
		mycoin.DisplayCoin();
	}
}
