// The pack list by theme, its locks and clear shows, the level grid, and the rules they rest on.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PackTests
{
	// progress as play saves it: every level of these packs cleared
	static void Clear(params int[] packs)
	{
		foreach (int p in packs)
			for (int l = 0; l < CrossWordData.GetPacks()[p].levels.Length; ++l)
				PlayerPrefs.SetInt(string.Format("LV_{0}_{1}_point", p, l), 1);
	}

	static bool Active(string name) => Engine.Objects.Any(g => g.activeInHierarchy && g.name == name);

	static void Until(Host host, Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); ++i) host.Step(Host.Frame);
		Assert.True(done());
	}

	// shown widgets in reading order (themes down, packs and levels across)
	static T[] Shown<T>() where T : Component => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>())
		.Where(c => c != null).OrderBy(c => -Math.Round(c.transform.position.y, 2)).ThenBy(c => c.transform.position.x).ToArray();

	static void Tap(Host host, Component c) => host.Run("tap #" + c.gameObject.GetInstanceID());

	// the settings popup's pack choice in a level
	static void OpenList(Host host)
	{
		host.Run("send PlayPopup OnClickSetting");
		host.Run("wait 1");
		host.Run("send SettingPopup OnClickPack");
		Until(host, () => Active("PackagePopup") && Shown<PackageWidget>().Length == 7);
	}

	[Fact]
	public void ListFromPlayOpensFirstPackOnly()
	{
		var host = Fresh.Host();
		OpenList(host);
		string dump = host.Run("dump");
		foreach (string theme in new[] { "Spring", "Summer", "Autumn", "Winter" }) Assert.Contains("\"" + theme + "\"", dump);
		var packs = Shown<PackageWidget>();
		Assert.Equal(new[] { "btn_pack_unlock" }.Concat(Enumerable.Repeat("btn_pack_lock", 6)), packs.Select(p => p.bg.spriteName));

		Tap(host, packs[1]);
		host.Run("wait 1");
		Assert.True(Active("PackagePopup"));
		Assert.False(Active("LevelPopup"));

		Tap(host, packs[0]);	// a pack never played starts its first level
		Until(host, () => Active("PlayPopup"));
		Assert.Contains("\"Sprout\\nlevel-01\"", host.Run("dump"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ClearedPackOpensNextOnce()
	{
		var host = Fresh.Host(false);
		Clear(0);
		PlayerPrefs.DeleteKey("LV_0_3_point");
		PlayerPrefs.SetInt("CW_LEVEL", 3);
		host.Start();
		var tiles = host.Find("PlayPopup").GetComponentsInChildren<LetterWidget>();
		string Path(string word) => string.Join(" ", word.Select(ch => "#" + tiles.First(t => t.Letter == ch.ToString()).gameObject.GetInstanceID()));
		host.Run("drag " + Path("CAT"));
		host.Run("drag " + Path("ACT"));
		host.Run("wait 12");
		host.Run("send ClearPopup OnClickNext");	// COLLECT leads to the pack list
		Until(host, () => Active("PackagePopup") && Shown<PackageWidget>().Length == 7);
		Assert.Equal("btn_pack_lock", Shown<PackageWidget>()[1].bg.spriteName);
		host.Run("wait 4");
		Assert.Equal("btn_pack_unlock", Shown<PackageWidget>()[1].bg.spriteName);
		Assert.Contains("Keep playing", host.Run("dump"));	// the package tutorial

		Tap(host, Shown<PackageWidget>()[1]);
		Until(host, () => Active("PlayPopup"));
		OpenList(host);
		Assert.Equal("btn_pack_unlock", Shown<PackageWidget>()[1].bg.spriteName);
		host.Run("wait 4");
		Assert.DoesNotContain("Keep playing", host.Run("dump"));
		Assert.Equal(1, PlayerPrefs.GetInt("CW_PACK_CLEAR_SHOWN_0"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ClearedThemeShowsBadgeOnce()
	{
		var host = Fresh.Host(false);
		Clear(0, 1);
		PlayerPrefs.SetInt("CW_PACK_CLEAR_SHOWN_0", 1);
		host.Start();
		OpenList(host);
		Assert.False(Active("badge"));
		host.Run("wait 3");
		Assert.True(Active("themeclearhandler"));
		host.Run("wait 5");
		Assert.False(Active("themeclearhandler"));
		Assert.Equal(new[] { "Spring" }, Shown<ThemeWidget>().Where(t => t.badge.gameObject.activeInHierarchy).Select(t => t.themeName.text));
		Assert.Equal("btn_pack_unlock", Shown<PackageWidget>()[2].bg.spriteName);

		Tap(host, Shown<PackageWidget>()[2]);
		Until(host, () => Active("PlayPopup"));
		OpenList(host);
		Assert.True(Active("badge"));
		host.Run("wait 3");
		Assert.False(Active("themeclearhandler"));
		Assert.Empty(Fresh.Errors());
	}

	// the level grid of a pack whose first level is cleared, every pack before it cleared
	static Host OpenGrid(int pack)
	{
		var host = Fresh.Host(false);
		for (int p = 0; p < pack; ++p)
		{
			Clear(p);
			PlayerPrefs.SetInt("CW_PACK_CLEAR_SHOWN_" + p, 1);
		}
		PlayerPrefs.SetInt(string.Format("LV_{0}_0_point", pack), 1);
		host.Start();
		OpenList(host);
		Tap(host, Shown<PackageWidget>()[pack]);
		Until(host, () => Active("LevelPopup"));
		return host;
	}

	[Fact]
	public void LevelGridPlaysOpenLevels()
	{
		var host = OpenGrid(1);
		var levels = Shown<LevelWidget>();
		Assert.Equal(new[] { "btn_pack_solved", "btn_pack_unlock", "btn_pack_lock", "btn_pack_lock" }, levels.Select(l => l.bg.spriteName));
		Assert.Equal(new[] { 4, 4, 0, 0 }, levels.Select(l => l.GetComponentsInChildren<LetterWidget>().Length));

		Tap(host, levels[2]);
		host.Run("wait 1");
		Assert.True(Active("LevelPopup"));

		Tap(host, levels[1]);
		Until(host, () => Active("PlayPopup"));
		Assert.Contains("\"Seed\\nlevel-06\"", host.Run("dump"));
		Assert.Equal(1, CrossWordGameData.GetCurrentLevelIdx());
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void LevelNumbersKeepTheirSizeTagUnderAnyCulture()
	{
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");	// a comma for the decimal point
		try
		{
			OpenGrid(2);
			Assert.Equal(new[] { "<size=6>9</size>", "<size=5.5>10</size>" }, Shown<LevelWidget>().Take(2).Select(l => l.levelText.text));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void PackageSceneShowsList()
	{
		var host = Fresh.Host(scene: "PackageScene");
		Assert.Equal(new[] { "Spring", "Summer", "Autumn", "Winter" }, Shown<ThemeWidget>().Select(t => t.themeName.text));
		Assert.Equal(1, Shown<PackageWidget>().Count(p => p.bg.spriteName == "btn_pack_unlock"));
		Assert.Empty(Fresh.Errors());
	}

	// cleared packs ("" none) → locks of (pack, level)
	[Theory]
	[InlineData("", 0, 0, false, false)]
	[InlineData("", 0, 1, false, true)]
	[InlineData("", 1, 0, true, true)]
	[InlineData("0", 1, 0, false, false)]
	[InlineData("0", 1, 1, false, true)]
	[InlineData("0", 2, 0, true, true)]
	public void LocksOpenOneAfterAnother(string cleared, int pack, int level, bool packLock, bool levelLock)
	{
		Fresh.Host(false);
		Clear(cleared.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray());
		Assert.Equal(packLock, CrossWordData.IsPackLock(pack));
		Assert.Equal(levelLock, CrossWordData.IsLevelLock(pack, level));
	}

	[Fact]
	public void LastLevelClearsPackAndLastPackTheme()
	{
		Fresh.Host(false);
		Clear(0);
		PlayerPrefs.DeleteKey("LV_0_3_point");
		Assert.False(CrossWordData.IsPackClear(0));
		Assert.True(CrossWordData.IsPackLock(1));
		PlayerPrefs.SetInt("LV_0_3_point", 1);
		Assert.True(CrossWordData.IsPackClear(0));
		Assert.False(CrossWordData.IsThemeClear(0));
		Clear(1);
		Assert.True(CrossWordData.IsThemeClear(0));
		Assert.False(CrossWordData.IsThemeClear(1));
	}

	[Fact]
	public void EachClearShowsOnce()
	{
		Fresh.Host(false);
		Assert.Equal(-1, CrossWordData.GetPackClearIndex());
		Clear(0, 1);
		Assert.Equal(0, CrossWordData.GetPackClearIndex());
		CrossWordData.SavePackClearShown(0);
		Assert.Equal(1, CrossWordData.GetPackClearIndex());
		CrossWordData.SavePackClearShown(1);
		Assert.Equal(-1, CrossWordData.GetPackClearIndex());
		Assert.Equal(0, CrossWordData.GetThemeClearIndex());
		CrossWordData.SaveThemeClearShown(0);
		Assert.Equal(-1, CrossWordData.GetThemeClearIndex());
	}
}
