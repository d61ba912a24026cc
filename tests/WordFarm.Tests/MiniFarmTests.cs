// The mini farm: choosing a game, its rounds, hearts, the over popup, the harvest review, the locks, and MiniFarmData's rules.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniFarmTests
{
	static T Find<T>() where T : Component => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).First(c => c != null);

	static bool Active(string name) => Engine.Objects.Any(g => g.activeInHierarchy && g.name == name);

	// a returning player (levels cleared when open) on the main menu with the mini farm popup shown
	static Host Popup(bool open)
	{
		var host = Fresh.Host(false);
		PlayerPrefs.SetInt("INIT_PLAY", 1);
		PlayerPrefs.SetInt("HALLOWEEN_EVENT", 1);
		PlayerPrefs.SetString("DAILY_BONUS_TIME", DateTime.Now.ToString("yyyy/MM/dd 00:00:00"));
		if (open)
		{
			PlayerPrefs.SetInt("LV_2_2_point", 1);
			PlayerPrefs.SetInt("LV_4_10_point", 1);
		}
		host.Start();
		host.Run("send MainScene OnClickMiniFarm");
		host.Step(1f);
		return host;
	}

	static Host Play(string mode)
	{
		var host = Popup(true);
		host.Run("send MiniFarmPopup OnClick" + mode);
		host.Step(3f);
		Assert.True(Active("MiniFarmScene"));
		return host;
	}

	// taps the mole (or chicken) board's target word, or another
	static void Tap(Host host, bool target, float wait)
	{
		var mf = Find<MiniFarm>();
		int idx = target ? MiniFarmData.AnswerIdx : (MiniFarmData.AnswerIdx + 1) % 4;
		host.Drag(MiniFarmData.Status == MINI_FARM.MOLE ? mf.minifarmboard.GetAnswerObject(idx) : mf.chickenmove.GetAnswerObject(idx));
		host.Step(wait);
	}

	static void Judge(Host host, bool right)
	{
		bool misspelt = MiniFarmData.HarvestExample.Last().Value;
		host.Run("send mfm " + (misspelt != right ? "OnClickHarvestCorrect" : "OnClickHarvestWrong"));
		host.Step(3f);
	}

	static MiniFarmOverPopupHandler Over() => Find<MiniFarmOverPopupHandler>();

	[Fact]
	public void MoleScoresHeartsContinueAndPaysTwoCoinsAPick()
	{
		var host = Play("Mole");
		Tap(host, true, 2.5f);
		Assert.Equal("10/100", Find<MiniFarm>().score.text);
		Tap(host, false, 2.5f);
		Assert.Equal(2, MiniFarmData.Life);
		host.Step(22f);	// the round's timer runs out
		Assert.Equal(1, MiniFarmData.Life);
		Tap(host, false, 2f);
		Assert.Equal("+3", Over().iconText.text);
		Assert.Equal("Continue", Over().rewardText.text);

		host.Run("send MiniFarmOverPopup OnClickVideoAd");
		host.Step(3f);
		Assert.Equal(3, MiniFarmData.Life);
		for (int i = 0; i < 9; ++i) Tap(host, true, 2.5f);
		Assert.Equal("Complete!", Over().title.text);
		host.Run("send MiniFarmOverPopup OnClickClaim");
		host.Step(3f);
		Assert.True(Active("MainScene"));
		Assert.Contains("WALLET_coin=220", host.Run("prefs"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void PauseWhileAnAnswerIsJudgedKeepsOneTimer()
	{
		var host = Play("Mole");
		Tap(host, true, 0.2f);
		host.Run("send MiniFarmScene OnClickSetting");
		host.Run("send SettingPopup OnClickResume");
		host.Step(14f);	// the next board's 20 s timer has not run out
		Assert.Equal(3, MiniFarmData.Life);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void EggBoardIsOneEggsWordsAndScoresTheRightOne()
	{
		var host = Play("Egg");
		var mf = Find<MiniFarm>();
		var words = Enumerable.Range(0, 4).Select(i => mf.chickenmove.GetAnswerObject(i).GetComponent<ChickenWidget>().Word).ToArray();
		var egg = DataContainer<Data.Root>.Data.eggs.Single(e => words.Contains(e.answer));
		Assert.Equal(egg.wrong.Append(egg.answer).OrderBy(w => w), words.OrderBy(w => w));
		Tap(host, true, 3.5f);
		Tap(host, false, 3.5f);
		Assert.Equal(1, MiniFarmData.AnswerCount);
		Assert.Equal(2, MiniFarmData.Life);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void HarvestReviewListsTheMissedWordsWithThePicks()
	{
		var host = Play("Harvest");
		host.Run("send MiniFarmHowtoPopup OnClickClose");
		host.Step(1f);
		Judge(host, true);
		Judge(host, false);
		host.Step(21f);
		Judge(host, false);
		host.Run("send MiniFarmOverPopup OnClickCheckAnswer");
		host.Step(1f);

		var harvest = DataContainer<Data.Root>.Data.harvest;
		var asked = MiniFarmData.HarvestExample.ToArray();
		string Pick(int i) => i == 2 ? "-" : asked[i].Value ? "CORRECT" : "WRONG";
		string Shown(int i) => asked[i].Value ? harvest[asked[i].Key].wrong : harvest[asked[i].Key].answer;
		var review = Find<MiniFarmReviewPopupHandler>();
		Assert.Equal(new[] { 1, 2, 3 }.Select(Pick), review.yourPickText.text.Split('\n').Skip(1));
		Assert.Equal(new[] { 1, 2, 3 }.Select(Shown), review.questionText.text.Split('\n').Skip(1).Select(l => l.Split('>')[1].Split('<')[0]));
		Assert.Empty(Fresh.Errors());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ModesOpenAfterTheirLevels(bool cleared)
	{
		var host = Popup(cleared);
		var popup = Find<MiniFarmPopupHandler>();
		Assert.Equal(cleared, popup.moleunlock.boxcol.enabled);
		Assert.Equal(cleared, popup.eggunlock.boxcol.enabled);
		Assert.True(popup.harvestlock.boxcol.enabled);
		Assert.Equal(!cleared, popup.moleunlock.unlock.activeSelf);
		host.Run("tap #" + popup.moleunlock.boxcol.gameObject.GetInstanceID());
		host.Step(3f);
		Assert.Equal(cleared, Active("MiniFarmScene"));
		if (cleared) Assert.Equal(MINI_FARM.MOLE, MiniFarmData.Status);
	}

	[Theory]
	[InlineData(MINI_FARM.MOLE)]
	[InlineData(MINI_FARM.EGG)]
	public void BoardTargetScoresOthersCostAHeart(MINI_FARM mode)
	{
		Fresh.Host(false);
		MiniFarmData.StartGame(mode);
		var board = mode == MINI_FARM.MOLE ? MiniFarmData.GetMoleBoard() : MiniFarmData.GetEggBoard();
		Assert.Equal(4, board.Distinct().Count());
		Assert.False(MiniFarmData.CheckAnswer(board[(MiniFarmData.AnswerIdx + 1) % 4]));
		Assert.True(MiniFarmData.CheckAnswer(board[MiniFarmData.AnswerIdx]));
		Assert.Equal((1, 2, 1), (MiniFarmData.AnswerCount, MiniFarmData.Life, MiniFarmData.UseLife));
	}

	[Fact]
	public void GameOverContinueKeepsScoreAndRestartClearsIt()
	{
		Fresh.Host(false);
		MiniFarmData.StartGame(MINI_FARM.HARVEST);
		MiniFarmData.GetHarvestBoard();
		MiniFarmData.CheckAnswer(MiniFarmData.HarvestExample.Last().Value ? "false" : "true");
		for (int i = 0; i < 2; ++i) MiniFarmData.OverLife();
		Assert.False(MiniFarmData.IsGameOver());
		MiniFarmData.OverLife();
		Assert.True(MiniFarmData.IsGameOver());

		MiniFarmData.ResetLife();
		Assert.False(MiniFarmData.IsGameOver());
		Assert.Equal((1, 3, 1), (MiniFarmData.AnswerCount, MiniFarmData.Life, MiniFarmData.HarvestCheck.Count));
		for (int i = 1; i < MiniFarmData.Goal; ++i)
		{
			MiniFarmData.GetHarvestBoard();
			MiniFarmData.CheckAnswer(MiniFarmData.HarvestExample.Last().Value ? "false" : "true");
		}
		Assert.True(MiniFarmData.IsGameOver());

		MiniFarmData.ReStart();
		Assert.Equal((MINI_FARM.HARVEST, 0, 3, 0, 0), (MiniFarmData.Status, MiniFarmData.AnswerCount, MiniFarmData.Life, MiniFarmData.UseLife, MiniFarmData.HarvestExample.Count));
	}

	// each question once, in the order asked, with the pick (or "over") beside it; all asked, the log starts over
	[Fact]
	public void HarvestLogKeepsTheOrderAsked()
	{
		Fresh.Host(false);
		var harvest = DataContainer<Data.Root>.Data.harvest;
		MiniFarmData.StartGame(MINI_FARM.HARVEST);
		var picks = new[] { "true", "false", "over" };
		for (int i = 0; i < harvest.Length; ++i)
		{
			string word = MiniFarmData.GetHarvestBoard();
			var (key, misspelt) = MiniFarmData.HarvestExample.Last();
			Assert.Equal(misspelt ? harvest[key].wrong : harvest[key].answer, word);
			if (picks[i % 3] == "over") MiniFarmData.HarvestCheckTimeOver();
			else Assert.Equal(picks[i % 3] == "true" != misspelt, MiniFarmData.CheckAnswer(picks[i % 3]));
		}
		Assert.Equal(harvest.Length, MiniFarmData.HarvestExample.Keys.Distinct().Count());
		Assert.Equal(Enumerable.Range(0, harvest.Length).Select(i => picks[i % 3]), MiniFarmData.HarvestCheck);

		MiniFarmData.GetHarvestBoard();
		Assert.Equal((1, 0), (MiniFarmData.HarvestExample.Count, MiniFarmData.HarvestCheck.Count));
	}
}
