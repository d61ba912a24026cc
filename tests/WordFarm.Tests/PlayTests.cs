// Playing a level: words dragged on the wheel, the five answer results, resume, clear and rewards, and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class PlayTests
{
	// a fresh game whose first launch opens this level
	static Host At(int pack, int level)
	{
		var host = Fresh.Host(false);
		CrossWordGameData.SetCurrentPackIdx(pack);
		CrossWordGameData.SetCurrentLevelIdx(level);
		host.Start();
		return host;
	}

	// drags across the wheel's tiles spelling the word; returns the clip the game played for it
	static string Play(Host host, string word)
	{
		var tiles = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<LetterWidget>()).Where(w => w != null).ToList();
		var path = new List<GameObject>();
		foreach (char c in word)
		{
			var tile = tiles.First(t => t.Letter == c.ToString() && !path.Contains(t.gameObject));
			path.Add(tile.gameObject);
		}
		BMSoundHelper.Played.Clear();
		host.Drag(path.ToArray());
		host.Step(1.5f);
		return BMSoundHelper.Played.FirstOrDefault(s => s.StartsWith("word"));
	}

	static string Text(Host host, string name) => host.Find(name).GetComponent<TextMeshPro>().text;

	// letters shown: the wheel's tiles and the board's filled cells
	static int Letters(Host host) => host.Run("dump").Split('\n').Count(l => l.Contains(" letterText "));

	static bool Active(string name) => Engine.Objects.Any(g => g.activeInHierarchy && g.name == name);

	[Fact]
	public void AnswerFillsItsCellsAndIsSaved()
	{
		var host = Fresh.Host();
		Assert.Equal(3, Letters(host));

		Assert.Equal("wordCorrect", Play(host, "LOW"));
		Assert.Equal(6, Letters(host));
		Assert.Equal("0,0,H,LOW", PlayerPrefs.GetString("LV_0_0_played"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void AClearedCellLetsGoOfItsCoinOnce()
	{
		Fresh.Host();
		var cell = BMPool.GetItem<CrossBoardWidget>("crossboard", null);
		cell.Init(0, "A", 0, 0);
		cell.SetSpecialCoin(BMPool.GetItem<MoveCoin>("movecoin", cell.transform), false);
		cell.ShowClearCrossBoard();
		var coin = BMPool.GetItem<MoveCoin>("movecoin", null);	// the pool hands the same coin on
		cell.Init(1, "B", 0, 0);	// the next level
		Assert.True(coin.gameObject.activeSelf);
	}

	[Fact]
	public void OtherResultsChangeOnlyWhatTheyShould()
	{
		var host = At(0, 1);	// TEA: EAT, TEA; the dictionary also has ATE, ETA
		Play(host, "EAT");
		string saved = host.Run("prefs");

		Assert.Equal("wordAlready", Play(host, "EAT"));	// multiple
		Assert.Equal("wordFail", Play(host, "TE"));
		Assert.Equal(saved, host.Run("prefs"));

		Assert.Equal("wordBonus", Play(host, "ATE"));
		Assert.Equal("ATE", PlayerPrefs.GetString("LV_0_1_bonus"));
		Assert.Equal("1", Text(host, "bonusCount"));
		Assert.Equal("wordAlready", Play(host, "ATE"));	// bonusAlready
		Assert.Equal("1", Text(host, "bonusCount"));

		host.Run("send PlayPopup OnClickBonusPopup");
		host.Run("wait 1");
		Assert.Equal("ATE", Text(host, "bonuswordlist"));
		Assert.Empty(Fresh.Errors());
	}

	[Theory]
	[InlineData("send SettingPopup OnClickMain", "MainScene")]
	[InlineData("send SettingPopup OnClickPack", "PackagePopup")]
	public void LeavingAndComingBackResumes(string leave, string left)
	{
		var host = At(0, 1);
		Play(host, "EAT");
		host.Run("send PlayPopup OnClickSetting");
		host.Run("wait 1");
		host.Run(leave);
		host.Run("wait 2");
		Assert.False(Active("PlayPopup"));
		Assert.True(Active(left));
		if (left == "PackagePopup") host.Run("send PackagePopup OnClickBack");
		host.Run("send MainScene OnClickPlay");
		host.Run("wait 2");

		Assert.Equal("Sprout\nlevel-02", Text(host, "levelinfo"));
		Assert.Equal(6, Letters(host));
		Assert.Equal("wordAlready", Play(host, "EAT"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ClearingShowsPointsThenPaysBonusWordsAndGoesOn()
	{
		var host = At(0, 1);
		Play(host, "ATE");
		Play(host, "EAT");
		Play(host, "TEA");
		host.Run("wait 6");
		Assert.True(Active("ClearPopup"));
		Assert.Equal("Level 2 complete", Text(host, "levelcomplete"));
		Assert.Equal("60", Text(host, "point"));
		Assert.Equal("Sprout 1/4", Text(host, "progressText"));

		host.Run("send ClearPopup OnClickNext");
		host.Run("wait 2");
		Assert.Equal(201, PriveLio.Wallet.GetItemCount("coin"));
		Assert.Equal(60, PlayerPrefs.GetInt("LV_0_1_point"));
		Assert.Equal(2, CrossWordGameData.GetCurrentLevelIdx());
		Assert.Equal("Sprout\nlevel-03", Text(host, "levelinfo"));
		Assert.False(Active("bonusCount"));	// no bonus word in this level yet
		Assert.Equal("wordCorrect", Play(host, "ART"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void PacksLastLevelPaysItsRewardOnceAndLeavesToPackList()
	{
		var host = Fresh.Host(false);
		for (int l = 0; l < 3; ++l) PlayerPrefs.SetInt(string.Format("LV_0_{0}_point", l), 60);
		CrossWordGameData.SetCurrentLevelIdx(3);
		host.Start();
		for (int i = 0; i < 2; ++i)
		{
			Play(host, "CAT");
			Play(host, "ACT");
			host.Run("wait 8");
			host.Run("send ClearPopup OnClickNext");
			host.Run("wait 3");
			Assert.Equal(225, PriveLio.Wallet.GetItemCount("coin"));
			if (i == 1) break;

			Assert.True(Active("PackagePopup"));
			Assert.Equal(1, CrossWordGameData.GetCurrentPackIdx());
			host.Run("send PackagePopup OnClickBack");
			CrossWordGameData.SetCurrentPackIdx(0);	// the level list's pick of a cleared level
			CrossWordGameData.SetCurrentLevelIdx(3);
			host.Run("send MainScene OnClickPlay");
			host.Run("wait 2");
		}
		Assert.Equal("Seed\nlevel-05", Text(host, "levelinfo"));	// a replay goes on to the next level
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void PlaySceneByNamePlaysTheSameLevel()
	{
		var host = Fresh.Host(scene: "PlayScene");
		Assert.Equal("wordCorrect", Play(host, "LOW"));
		host.Run("wait 1");	// the second lesson holds the wheel for 2 s
		Assert.Equal("wordCorrect", Play(host, "OWL"));
		Assert.Equal("0,0,H,LOW|0,1,V,OWL", PlayerPrefs.GetString("LV_0_0_played"));
		host.Run("wait 6");
		host.Run("send ClearPopup OnClickNext");
		host.Run("wait 2");
		Assert.Equal("Sprout\nlevel-02", Text(host, "levelinfo"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void PlaySceneShowsItsItemsAndItsHintButtonUsesAHint()
	{
		Fresh.Host();	// the start grants three hints
		var host = new Host(Application.persistentDataPath);
		host.Start("PlayScene");
		var items = host.Find("PlayScene").GetComponent<PlaySceneHandler>().items;
		Assert.Equal(new[] { true, false, false }, items.Select(i => i.activeSelf));	// pick and drops wait for packs 3 and 5
		Assert.Equal("3", items[0].transform.Find("item/text").GetComponent<TextMeshPro>().text);
		host.Run("tap hint");
		Assert.Equal(2, PriveLio.Wallet.GetItemCount("hint"));
		Assert.Empty(Fresh.Errors());
	}

	// level (1,1): wheel EAST, answers EAST, SEA, EAT, special SAT
	[Theory]
	[InlineData("", null, "wrong")]
	[InlineData("E", null, "wrong")]	// under the dictionary's two-letter files
	[InlineData("ET", null, "wrong")]
	[InlineData("SAT", null, "answer")]	// a special is a board word
	[InlineData("SAT", "SAT", "multiple")]
	[InlineData("TEAS", null, "bonus")]
	[InlineData("EAR", null, "wrong")]	// in the dictionary, but no R on the wheel
	[InlineData("SEAS", null, "wrong")]	// one S only
	public void CheckAnswerRules(string word, string played, string result)
	{
		At(1, 1);
		if (played != null) CrossWordGameData.SavePlayedAnswer(played);
		int before = CrossWordGameData.GetCurrentPlayedAnswerInfo().Length;
		Assert.Equal(result, CrossWordGameData.CheckAnswer(word));
		Assert.Equal(before, CrossWordGameData.GetCurrentPlayedAnswerInfo().Length);
	}

	// anagrams of the wheel filtered by the dictionary files the level loads
	[Theory]
	[InlineData(1, 1, "ate east eat eats eta sat sate sea seat set tea teas")]
	[InlineData(4, 0, "ale ape app apple lap lea leap pal pale pap pea peal pep plea")]
	public void AnagramsOfTheWheelInTheDictionary(int pack, int level, string words)
	{
		At(pack, level);
		var dic = new Dictionary<string, int>();
		foreach (var v in SingletonMonoBehaviour<Vocabulary>.Instance.vocabularys)
			foreach (var w in v) dic[w.Key] = w.Value;
		var found = Combination.GetAnagram(dic, CrossWordData.GetPacks()[pack].levels[level].board, CrossWordGameData.GetLetterBoard());
		Assert.Equal(words.Split(' '), found.OrderBy(w => w, System.StringComparer.Ordinal));
	}
}
