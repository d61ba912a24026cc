using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

using TMPro;

public class ThemeWidget : BMRecycler
{
	public TextMeshPro themeName;
	public tk2dSprite badge;
	public GameObject packagelist;

	private List<PackageWidget> pwList = new List<PackageWidget>();
	private float packageGap = 2.7f;

	void Awake()
	{
		themeName.transform.localPosition = new Vector3(0f, 1.3f, -0.1f);
		badge.SetSprite("img_badge");
		badge.transform.localPosition = new Vector3(4.2f, 1.3f, -0.2f);
		packagelist.transform.localPosition = new Vector3(0f, -0.6f, 0f);
	}

	// one row: the theme's name, its badge and the packs of this theme
	public void Init(int themeIdx, Data.Theme theme, int packClearIdx)
	{
		pwList.Clear();
		transform.localScale = Vector3.one;
		themeName.text = theme.name;

		Data.Pack[] packs = CrossWordData.GetPacks();
		List<int> packIdxs = new List<int>();
		for(int i = 0; i < packs.Length; ++i)
		{
			if(packs[i].theme == theme.name)
			{
				packIdxs.Add(i);
			}
		}

		// a theme is locked until its first pack opens
		bool isThemeLock = packIdxs.Count > 0 && CrossWordData.IsPackLock(packIdxs[0]);
		if(PriveLio.Profile.IsEnableCheat)
			isThemeLock = false;

		float startX = -(packIdxs.Count - 1) * packageGap / 2f;
		for(int i = 0; i < packIdxs.Count; ++i)
		{
			PackageWidget pw = BMPool.GetItem<PackageWidget>("package", packagelist.transform);
			pw.Init(packIdxs[i], packs[packIdxs[i]], isThemeLock, packClearIdx);
			pw.transform.localPosition = new Vector3(startX + i * packageGap, 0f, -0.1f);
			pwList.Add(pw);
		}

		// a theme cleared just now gets its badge after the theme clear show (ActiveBadge)
		HOTween.Complete(badge.transform);
		badge.transform.localScale = Vector3.one;
		badge.gameObject.SetActive(CrossWordData.IsThemeClear(themeIdx) && CrossWordData.GetThemeClearIndex() != themeIdx);
	}

	public PackageWidget GetClearWidget()
	{
		for(int i = 0; i < pwList.Count; ++i)
		{
			if(pwList[i].IsClearAni)
				return pwList[i];
		}
		return null;
	}

	public PackageWidget GetOpenWidget()
	{
		for(int i = 0; i < pwList.Count; ++i)
		{
			if(pwList[i].IsOpenAni)
				return pwList[i];
		}
		return null;
	}

	public Vector3 GetSmallBadgePosition()
	{
		return badge.transform.position;
	}

	public void ActiveBadge()
	{
		badge.gameObject.SetActive(true);
		badge.color = Color.white;
		HOTween.Complete(badge.transform);
		badge.transform.localScale = Vector3.one * 1.3f;
		HOTween.To(badge.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
	}

	public void FadeIn()
	{
		Fade(0f, 1f);
		for(int i = 0; i < pwList.Count; ++i)
		{
			pwList[i].FadeIn();
		}
	}

	public void FadeOut()
	{
		Fade(1f, 0f);
		for(int i = 0; i < pwList.Count; ++i)
		{
			pwList[i].FadeOut();
		}
	}

	void Fade(float from, float to)
	{
		Color clr = themeName.color;
		clr.a = from;
		themeName.color = clr;
		clr.a = to;
		HOTween.Complete(themeName);
		HOTween.To(themeName, 0.5f, new TweenParms().Prop("color", clr));

		Color clr2 = badge.color;
		clr2.a = from;
		badge.color = clr2;
		clr2.a = to;
		HOTween.Complete(badge);
		HOTween.To(badge, 0.5f, new TweenParms().Prop("color", clr2));
	}
}
