// In play: hint, pick, drops and shuffle, the coin shop, challenge words, mole and butterfly levels, the video reward,
// share and the rate-us alerts; and the hint and special rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class ItemTests
{
	static int Coins => Wallet.GetItemCount("coin");
	static int[] Hints => CrossWordGameData.GetCurrentUsingHintIdx();
	static string Played => PlayerPrefs.GetString(string.Format("LV_{0}_{1}_played", CrossWordGameData.GetCurrentPackIdx(), CrossWordGameData.GetCurrentLevelIdx()));
	static bool Open(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);

	// a player at (pack, level) with every level before it cleared; the first launch opens that level
	static Host At(int pack, int level, int coin, int hint = 0, bool start = true)
	{
		var host = Fresh.Host(false);
		var packs = CrossWordData.GetPacks();
		for (int p = 0; p <= pack; ++p)
			for (int l = 0; l < (p < pack ? packs[p].levels.Length : level); ++l)
				PlayerPrefs.SetInt(string.Format("LV_{0}_{1}_point", p, l), 100);
		CrossWordGameData.SetCurrentPackIdx(pack);
		CrossWordGameData.SetCurrentLevelIdx(level);
		PlayerPrefs.SetInt("INIT_COIN", 1);
		PlayerPrefs.SetInt("WALLET_coin", coin);
		PlayerPrefs.SetInt("WALLET_hint", hint);
		if (start) { host.Start(); host.Step(2f); }
		else CrossWordGameData.StartGame();
		return host;
	}

	static void Play(Host host, string word)
	{
		var tiles = host.Find("PlayPopup").GetComponentsInChildren<LetterWidget>().ToList();
		host.Run("drag " + string.Join(" ", word.Select(ch => {
			var t = tiles.First(x => x.Letter == ch.ToString());
			tiles.Remove(t);
			return "#" + t.gameObject.GetInstanceID();
		})));
		host.Run("wait 4");
	}

	static int[] Cells(string entry)
	{
		string[] e = entry.Split(',');
		int w = CrossWordGameData.GetBoardWidth(), at = int.Parse(e[0]) * w + int.Parse(e[1]);
		return Enumerable.Range(0, e[3].Length).Select(i => at + i * (e[2] == "H" ? 1 : w)).ToArray();
	}

	// an unplayed answer that covers (or avoids) the cell
	static string Word(int cell, bool covers = true) => CrossWordGameData.GetCrossBoardInfo()
		.First(e => !Played.Contains(e) && Cells(e).Contains(cell) == covers).Split(',')[3];

	[Fact]
	public void HintUsesItemsThenCoinsThenOpensTheShop()
	{
		var host = At(1, 0, coin: 100, hint: 4);
		for (int i = 0; i < 4; ++i) host.Run("send PlayPopup OnClickHint");
		host.Run("wait 2");
		Assert.Equal(new[] { 0, 1, 2, 3 }, Hints);
		Assert.Contains("0,0,H,STOP", Played);	// the fourth hint completed STOP
		Assert.Equal(100, Coins);
		host.Run("send PlayPopup OnClickHint");
		Assert.Equal(10, Coins);
		Assert.Equal(5, Hints.Length);

		host.Run("send PlayPopup OnClickHint");
		Assert.True(Open("ShopPopup"));
		Assert.Equal(10, Coins);
		Assert.Equal(5, Hints.Length);
		host.Run("send ShopPopup OnClickProduct1");	// the billing answers unpaid
		Wallet.Gain("coin", 500, "SHOP");	// coins got while the shop is open
		host.Run("send ShopPopup OnClickClose");
		host.Run("wait 1");
		Assert.False(Open("ShopPopup"));
		Assert.Equal("510", host.Find("PlayPopup").GetComponentInChildren<MyCoin>().coinText.text);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void PickRevealsTheCellTapped()
	{
		var host = At(4, 1, coin: 200);
		var popup = host.Find("PlayPopup").transform;
		Assert.True(popup.Find("pick").gameObject.activeSelf);	// pack 3 cleared
		Assert.False(popup.Find("drops").gameObject.activeSelf);
		var cell = popup.GetComponentsInChildren<CrossBoardWidget>().OrderBy(c => c.Index).Last();
		host.Run("send PlayPopup OnClickPick");
		host.Run("tap #" + cell.gameObject.GetInstanceID());
		host.Run("send hintHandler OnClickConfirm");
		host.Run("wait 2");
		Assert.Equal(new[] { cell.Index }, Hints);
		Assert.True(cell.IsUsingHint && cell.letterText.gameObject.activeSelf);
		Assert.Equal(65, Coins);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void DropsRevealFiveCellsAfterPackFive()
	{
		var host = At(6, 1, coin: 200);
		Assert.True(host.Find("PlayPopup").transform.Find("drops").gameObject.activeSelf);
		host.Run("send PlayPopup OnClickRandom");
		host.Run("wait 2");
		Assert.Equal(5, Hints.Distinct().Count());
		Assert.Equal(20, Coins);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ShuffleMovesTilesAndKeepsLetters()
	{
		var host = At(1, 0, coin: 0);
		var tiles = host.Find("PlayPopup").GetComponentsInChildren<LetterWidget>();
		var before = tiles.Select(t => (t.Letter, t.transform.position)).ToArray();
		host.Run("send PlayPopup OnClickShuffle");
		host.Run("wait 1");
		Assert.Equal(before.Select(b => b.Letter), tiles.Select(t => t.Letter));
		Assert.Contains(tiles, t => t.transform.position != before[Array.IndexOf(tiles, t)].position);
		Assert.Equal(before.Select(b => b.position.ToString()).OrderBy(s => s), tiles.Select(t => t.transform.position.ToString()).OrderBy(s => s));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ChallengeWordPaysItsCoins()
	{
		var host = At(1, 1, coin: 0);
		Play(host, "SAT");
		Assert.Contains("0,4,V,SAT", Played);
		Assert.Equal(3, Coins);	// one on each of its cells
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void MoleMovesAfterEveryAnswerAndItsCoinsPay()
	{
		var host = At(2, 1, coin: 0);
		int mole = CrossWordGameData.GetSpecialBoardIdx();
		Play(host, Word(mole, covers: false));
		Assert.NotEqual(mole, CrossWordGameData.GetSpecialBoardIdx());
		Assert.Empty(CrossWordGameData.GetSpecialCoinBoardIdx());

		Play(host, Word(CrossWordGameData.GetSpecialBoardIdx()));	// caught: coins fly to free cells
		int[] coins = CrossWordGameData.GetSpecialCoinBoardIdx();
		Assert.NotEmpty(coins);
		string next = Word(coins[0]);
		int paid = Cells(CrossWordGameData.GetCrossBoardInfo().First(e => e.EndsWith("," + next))).Count(coins.Contains);
		Play(host, next);
		Assert.Equal(paid, Coins);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ButterflyLevelGivesALetterAndPaysOnCatch()
	{
		var host = At(1, 3, coin: 0);
		int butterfly = CrossWordGameData.GetSpecialBoardIdx();
		Assert.Single(Hints);
		Assert.NotEqual(butterfly, Hints[0]);
		Play(host, Word(butterfly));
		Assert.Equal(1, Coins);
		Assert.NotEqual(butterfly, CrossWordGameData.GetSpecialBoardIdx());
		Assert.Empty(Fresh.Errors());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void VideoPaysOrShowsTheNetworkAlert(bool network)
	{
		Application.internetReachability = network ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		try
		{
			var host = At(6, 1, coin: 0);
			host.Run("send PlayPopup OnClickVideoAd");
			host.Run("send AlertPopup OnClickOk");	// the first video is explained first
			host.Run("wait 3");
			Assert.Equal(network ? 25 : 0, Coins);
			Assert.Equal(!network, Open("AlertPopup") && host.Run("dump").Contains("check your internet"));
			Assert.Empty(Fresh.Errors());
		}
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ShareAndHavingFunCallTheirServices(bool sure)
	{
		var host = At(5, 3, coin: 0);	// asks "having fun?" here
		int opened = PriveLio.Store.UncleBill.StoreOpened;
		host.Run("send PlayPopup OnClickShare");
		Assert.Contains(Debug.History, l => l.StartsWith("ShowShare") && l.EndsWith("image 225x400"));
		host.Run(sure ? "send AlertPopup OnClickOk" : "send AlertPopup OnClickNo");
		host.Run("wait 1");
		if (!sure) { host.Run("send AlertPopup OnClickOk"); host.Run("wait 1"); }	// "Give us your feedback": Send
		Assert.Equal(sure ? 1 : 0, PriveLio.Store.UncleBill.StoreOpened - opened);
		Assert.Equal(!sure, Debug.History.Contains("Share.SendFeedback"));
		Assert.Equal(1, PlayerPrefs.GetInt("HAVING_FUN"));
		Assert.Empty(Fresh.Errors());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HintsNeverRevealACellTwiceAndEndAtMinusOne(bool drops)
	{
		At(3, 2, coin: 0, start: false);	// a level with a challenge word
		var seen = new HashSet<int>();
		for (List<int> next; (next = drops ? CrossWordGameData.GetShowRandomHintIdx() : new List<int> { CrossWordGameData.GetShowHintIdx() }.FindAll(i => i > -1)).Count > 0;)
		{
			Assert.InRange(next.Count, 1, 5);
			foreach (int i in next)
			{
				Assert.True(seen.Add(i));
				Assert.False(CrossWordGameData.IsAnswerSpecialBoardIdx(i));
				CrossWordGameData.SaveHintIdx(i);
			}
		}
		Assert.Equal(-1, CrossWordGameData.GetShowHintIdx());
		Assert.Equal(CrossWordGameData.GetCrossBoardInfo().Concat(CrossWordGameData.GetCrossSpeicalBoardInfo()).SelectMany(Cells).Distinct().Count(), seen.Count);
	}

	[Fact]
	public void ResumedLevelKeepsItsHintsAndSpecialState()
	{
		At(2, 1, coin: 0, start: false);
		int mole = CrossWordGameData.GetSpecialFirstBoardInfo();
		CrossWordGameData.SaveHintIdx(CrossWordGameData.GetShowHintIdx());
		CrossWordGameData.GetSpecialCoinBoardInfo();
		var hints = Hints;
		var coins = CrossWordGameData.GetSpecialCoinBoardIdx();
		CrossWordGameData.StartGame();
		Assert.Equal(hints, Hints);
		Assert.Equal(coins, CrossWordGameData.GetSpecialCoinBoardIdx());
		Assert.Equal(mole, CrossWordGameData.GetSpecialFirstBoardInfo());
	}

	[Fact]
	public void MoleIsCaughtOnlyByAWordAndItsCoinsGoOnFreeCells()
	{
		At(2, 1, coin: 0, start: false);
		int mole = CrossWordGameData.GetSpecialFirstBoardInfo();
		CrossWordGameData.SaveHintIdx(mole);	// a hint there lets it run off
		Assert.False(CrossWordGameData.IsGetSpecialCoinBoardInfo(mole));
		string word = Word(mole);
		CrossWordGameData.SavePlayedAnswer(word);
		Assert.True(CrossWordGameData.IsGetSpecialCoinBoardInfo(mole));

		var first = CrossWordGameData.GetSpecialCoinBoardInfo();
		var second = CrossWordGameData.GetSpecialCoinBoardInfo();
		Assert.NotEmpty(first);
		Assert.Empty(first.Intersect(second));
		Assert.DoesNotContain(first.Concat(second), CrossWordGameData.IsAnswerSpecialBoardIdx);
		string over = Word(first[0]);
		Assert.True(CrossWordGameData.CheckSpecialAnswer(over));
		CrossWordGameData.RemoveSpecialCoin(over);
		Assert.False(CrossWordGameData.CheckSpecialAnswer(over));
		Assert.DoesNotContain(first[0], CrossWordGameData.GetSpecialCoinBoardIdx());
	}

	[Fact]
	public void ButterflyFreeLetterIsNeverItsCellAndAHintCatchesIt()
	{
		At(1, 3, coin: 0, start: false);
		int butterfly = CrossWordGameData.GetSpecialFirstBoardInfo();
		Assert.Equal(butterfly, CrossWordGameData.GetSpecialBoardIdx());
		for (int i = 0; i < 20; ++i)
		{
			int free = CrossWordGameData.GetSpecialInitLetterIndex();
			Assert.NotEqual(butterfly, free);
			Assert.False(CrossWordGameData.IsAnswerSpecialBoardIdx(free));
		}
		CrossWordGameData.SaveHintIdx(butterfly);
		Assert.True(CrossWordGameData.IsGetSpecialCoinBoardInfo(butterfly));
		int next = CrossWordGameData.GetSpecialNextBoardInfo();
		Assert.NotEqual(butterfly, next);
		Assert.False(CrossWordGameData.IsAnswerSpecialBoardIdx(next));
	}
}
