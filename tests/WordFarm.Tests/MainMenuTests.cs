// The main menu: launches, the daily wheel, the Halloween event, the quit alert, its buttons and the alarms.
using System;
using System.Globalization;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static bool Open(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);

	static string Day(int daysAgo) => DateTime.Now.AddDays(-daysAgo).ToString("yyyy/MM/dd 00:00:00");

	static Host Relaunch()
	{
		var host = new Host(Application.persistentDataPath);
		host.Start();
		return host;
	}

	// A player past the first launch: the wheel was last spun on lastSpin (null: never), the event was shown.
	static Host Returning(string lastSpin)
	{
		var host = Fresh.Host(start: false);
		PlayerPrefs.SetInt("INIT_PLAY", 1);
		PlayerPrefs.SetInt("HALLOWEEN_EVENT", 1);
		if (lastSpin != null) PlayerPrefs.SetString("DAILY_BONUS_TIME", lastSpin);
		host.Start();
		return host;
	}

	static void Clear(int p, int l)
	{
		CrossWordGameData.SetCurrentPackIdx(p);
		CrossWordGameData.SetCurrentLevelIdx(l);
		CrossWordGameData.StartGame();
		CrossWordGameData.SaveLevelClear();
	}

	// The slot the wheel stopped on: the one turned to the top.
	static string Landed()
	{
		var wheel = Engine.Objects.First(g => g.name == "DailyWheelPopup");
		float z = wheel.transform.Find("wheel").eulerAngles.z;
		return wheel.GetComponent<DailyWheelPopupHandleer>().items
			.OrderBy(i => Mathf.Abs(Mathf.DeltaAngle(0f, z + i.transform.localEulerAngles.z))).First().name;
	}

	// Spins and checks that the slot the wheel stops on is what is paid.
	static void SpinIsPaid(Host host, string command)
	{
		int coin = Wallet.GetItemCount("coin"), hint = Wallet.GetItemCount("hint");
		host.Run(command);
		host.Step(9f);
		string won = Landed();
		if (won.StartsWith("coin")) Assert.Equal(coin + int.Parse(won.Substring(4)), Wallet.GetItemCount("coin"));
		else Assert.Equal((won == "hint" ? hint : 0) + 1, Wallet.GetItemCount(won));
	}

	[Fact]
	public void FirstLaunchPlaysAndRegistersTheAlarms()
	{
		var host = Fresh.Host();
		Assert.True(Open("MainScene") && Open("PlayPopup"));
		host.Quit();
		Assert.Equal("1 14 2 21 28 3 5 7", string.Join(" ", Alarm.Registered.Keys).Replace("daily_reward", ""));
		Assert.StartsWith("Did you know 2 words can be made from LOW?", Alarm.Registered["daily_reward2"].message);
		Assert.StartsWith("Word of the day: LOW.", Alarm.Registered["daily_reward14"].message);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void SecondLaunchSpinsTheWheelOnceADayAndAgainAfterAVideo()
	{
		Fresh.Host().Quit();
		var host = Relaunch();
		Assert.True(Open("MainScene") && Open("DailyWheelPopup"));
		Assert.Contains("\"200\"", host.Dump());
		Assert.Equal(Day(0), PlayerPrefs.GetString("DAILY_BONUS_TIME"));
		Assert.Contains("spin", Alarm.Registered.Keys);
		SpinIsPaid(host, "send DailyWheelPopup OnClickStop");

		Application.internetReachability = NetworkReachability.NotReachable;
		try { host.Run("send DailyWheelPopup OnClickVideo"); }
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		Assert.Contains("\"Fail\"", host.Dump());
		host.Run("send AlertPopup OnClickOk");
		host.Step(1f);
		SpinIsPaid(host, "send DailyWheelPopup OnClickVideo");
		Assert.False(Open("DailyWheelPopup"));
		Assert.True(Open("HalloweenEventPopup"));
		host.Quit();

		Relaunch();
		Assert.False(Open("DailyWheelPopup") || Open("HalloweenEventPopup"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void EscapeAsksAndYesQuits()
	{
		var host = Returning(Day(0));
		host.Run("key escape");
		Assert.Contains("\"Quit Game?\"", host.Dump());
		host.Run("send AlertPopup OnClickOk");	// "No"
		host.Step(1f);
		Assert.False(Open("AlertPopup") || host.HasQuit);
		host.Run("key escape");
		host.Run("send AlertPopup OnClickNo");	// "Yes"
		host.Step(1f);
		Assert.True(host.HasQuit);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void SettingsOpensAndCloses()
	{
		var host = Returning(Day(0));
		host.Run("send MainScene OnClickSetting");
		Assert.True(Open("SettingPopup"));
		host.Run("send SettingPopup OnClickResume");
		host.Step(1f);
		Assert.False(Open("SettingPopup"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ButtonsOpenPlayPacksAndMiniFarm()
	{
		var host = Returning(Day(0));
		host.Run("send MainScene OnClickPlay");
		host.Step(1f);
		Assert.True(Open("PlayPopup"));
		host.Run("send PlayPopup OnClickSetting");
		host.Run("send SettingPopup OnClickPack");
		host.Step(2f);
		Assert.True(Open("PackagePopup"));
		host.Run("send PackagePopup OnClickBack");
		host.Step(2f);
		Assert.False(Open("PackagePopup"));
		host.Run("send MainScene OnClickMiniFarm");
		host.Run("send MiniFarmPopup OnClickHarvest");
		host.Step(2f);
		Assert.True(Open("MiniFarmScene"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ABTestSwitchesTheDataSet()
	{
		var host = Returning(Day(0));
		host.Run("send MainScene OnClickABTest");
		Assert.Equal("NEST", DataContainer<Data.Root>.Data.packs[1].levels[0].board);
		host.Run("send MainScene OnClickABTest");
		Assert.Equal("STOP", DataContainer<Data.Root>.Data.packs[1].levels[0].board);
		Assert.Empty(Fresh.Errors());
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(-1, false)]	// the clock went back
	public void TheWheelOpensOnANewDay(int daysAgo, bool opens)
	{
		Returning(Day(daysAgo));
		Assert.Equal(opens, Open("DailyWheelPopup"));
	}

	// rate = the wheel's roll 0..99; the rank comes from the coins, and is fixed until pack 6 is cleared
	[Theory]
	[InlineData(99, true, 10, "coin30")]
	[InlineData(100, true, 10, "coin20")]
	[InlineData(399, true, 25, "coin30")]
	[InlineData(400, true, 25, "coin20")]
	[InlineData(1099, true, 5, "coin20")]
	[InlineData(1100, true, 5, "coin10")]
	[InlineData(1999, true, 5, "coin10")]
	[InlineData(2000, true, 5, "coin20")]
	[InlineData(50, false, 10, "coin20")]
	[InlineData(5000, false, 97, "hint")]
	public void TheWheelRanksByCoinsAndPacks(int coins, bool pack6Clear, int rate, string slot)
	{
		var host = Returning(null);
		Wallet.Use("coin", Wallet.GetItemCount("coin") - coins, "");
		for (int l = 0; pack6Clear && l < CrossWordData.GetPacks()[6].levels.Length; l++) Clear(6, l);
		for (int seed = 0; ; seed++)
		{
			UnityEngine.Random.InitState(seed);
			if (UnityEngine.Random.Range(0, 100) != rate) continue;
			UnityEngine.Random.InitState(seed);
			break;
		}
		host.Run("send DailyWheelPopup OnClickStop");
		host.Step(5f);
		Assert.Equal(slot, Landed());
	}

	[Theory]
	[InlineData(0, 0, true, "EAT")]
	[InlineData(0, 2, true, "CAT")]	// the pack's last level is not skipped
	[InlineData(0, 3, true, "STOP")]	// after a pack's last level, the next pack
	[InlineData(6, 3, true, "WINTER")]	// the last level of all stays
	[InlineData(0, 1, false, "LOW")]	// not cleared: the first level
	public void TheWordAlarmNamesTheLevelAfterTheCurrent(int p, int l, bool cleared, string word)
	{
		Fresh.Host();
		if (cleared) Clear(p, l);
		CrossWordGameData.SetCurrentPackIdx(p);
		CrossWordGameData.SetCurrentLevelIdx(l);
		PushAlarm.RegisterCustomDailyAlarm();
		Assert.StartsWith("Word of the day: " + word + ".", Alarm.Registered["daily_reward14"].message);
	}

	[Theory]
	[InlineData(1, "14 2")]
	[InlineData(2, "14")]
	[InlineData(13, "14")]
	[InlineData(14, "")]
	public void TheWordAlarmsStopAfterTheirDay(int installedDaysAgo, string ids)
	{
		Fresh.Host(start: false);
		PlayerPrefs.SetString("PROFILE_INSTALL_TIME", DateTime.Now.AddDays(-installedDaysAgo).ToString("o"));
		PushAlarm.RegisterCustomDailyAlarm();
		Assert.Equal(ids, string.Join(" ", Alarm.Registered.Keys).Replace("daily_reward", ""));
	}

	[Theory]
	[InlineData("FIRST", "2024-06-01 15:30", "2024-06-03 15:30")]
	[InlineData("WEEKEND", "2024-06-01 15:30", "2024-06-03 00:00")]	// Saturday
	[InlineData("WEEKEND", "2024-06-02 15:30", "2024-06-03 00:00")]	// Sunday
	[InlineData("WEEKEND", "2024-06-03 15:30", null)]	// a weekday
	public void TheSaleClosesAfterItsDays(string key, string open, string close)
	{
		Fresh.Host(start: false);
		Func<string, string> at = s => DateTime.ParseExact(s, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture).ToString("yyyy/MM/dd HH:mm:ss");
		PlayerPrefs.SetString(key + "_SALE_OPEN", at(open));
		Assert.Equal(close == null ? "" : at(close), Sale.GetCloseSaleTime(key));
	}
}
