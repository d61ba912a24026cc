// In play: hint, pick, drops, shuffle, the coin shop, challenge words, mole and butterfly levels, the video reward,
// share and the rate-us alerts; and the hint and special rules they rest on.
using System.Collections.Generic;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class ItemTests
{
	static int Coins => Wallet.GetItemCount("coin");
	static int[] Hints => CrossWordGameData.GetCurrentUsingHintIdx();
	static string Played => string.Join("|", CrossWordGameData.GetCurrentPlayedAnswerInfo());
	static int Special => CrossWordGameData.GetSpecialBoardIdx();
	static bool Open(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);

	// a player at (pack, level) with every level before it cleared; the first launch opens that level
	static Host At(int pack, int level, int coin, int hint = 0, bool start = true)
	{
		var host = Fresh.Host(false);
		for (int p = 0; p <= pack; ++p)
			for (int l = 0; l < (p < pack ? CrossWordData.GetPacks()[p].levels.Length : level); ++l)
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

	static void Run(Host host, params string[] lines) { foreach (string l in lines) host.Run(l); }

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

	// an unplayed answer entry that covers (or misses) the cell
	static string Entry(int cell, bool covers = true) => CrossWordGameData.GetCrossBoardInfo()
		.First(e => !Played.Contains(e) && Cells(e).Contains(cell) == covers);
	static string Word(int cell, bool covers = true) => Entry(cell, covers).Split(',')[3];

	[Fact]
	public void HintUsesItemsThenCoinsThenOpensTheShop()
	{
		var host = At(1, 0, coin: 100, hint: 4);
		var items = host.Find("PlayPopup").GetComponent<PlayPopupHandler>().items;
		Assert.Equal(new[] { true, false, false }, items.Select(i => i.activeSelf));	// pick and drops once packs 3 and 5 are cleared
		Run(host, "send PlayPopup OnClickHint", "send PlayPopup OnClickHint", "send PlayPopup OnClickHint", "send PlayPopup OnClickHint", "wait 2");
		Assert.Equal(new[] { 0, 1, 2, 3 }, Hints);
		Assert.Contains("0,0,H,STOP", Played);	// the fourth hint completed STOP
		Assert.Equal(100, Coins);
		host.Run("send PlayPopup OnClickHint");
		Assert.Equal((10, 5), (Coins, Hints.Length));

		host.Run("send PlayPopup OnClickHint");
		Assert.True(Open("ShopPopup"));
		Assert.Equal((10, 5), (Coins, Hints.Length));
		host.Run("send ShopPopup OnClickProduct1");	// the billing answers unpaid
		Wallet.Gain("coin", 500, "SHOP");	// coins got while the shop is open
		Run(host, "send ShopPopup OnClickClose", "wait 1");
		Assert.False(Open("ShopPopup"));
		var mycoin = host.Find("PlayPopup").GetComponentsInChildren<MyCoin>()[0];
		Assert.Equal("510", mycoin.coinText.text);

		int closed = 0;
		mycoin.ShowStore(() => ++closed);
		Run(host, "send ShopPopup OnClickClose", "wait 1", "send #" + mycoin.gameObject.GetInstanceID() + " OnClickStore", "send ShopPopup OnClickClose", "wait 1");
		Assert.Equal(1, closed);	// a store opened without a callback does not run the last one
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void PickRevealsTheCellTappedAndDropsFiveCells()
	{
		var host = At(6, 1, coin: 400);
		Assert.All(host.Find("PlayPopup").GetComponent<PlayPopupHandler>().items, i => Assert.True(i.activeSelf));
		var cell = host.Find("PlayPopup").GetComponentsInChildren<CrossBoardWidget>().OrderBy(c => c.Index).Last();
		Run(host, "send PlayPopup OnClickPick", "tap #" + cell.gameObject.GetInstanceID(), "send hintHandler OnClickConfirm", "wait 2");
		Assert.Equal(new[] { cell.Index }, Hints);
		Assert.True(cell.letterText.gameObject.activeSelf);
		Assert.Equal(265, Coins);
		Run(host, "send PlayPopup OnClickRandom", "wait 2");
		Assert.Equal((6, 85), (Hints.Distinct().Count(), Coins));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ShuffleMovesTilesAndKeepsLetters()
	{
		var host = At(1, 0, coin: 0);
		var tiles = host.Find("PlayPopup").GetComponentsInChildren<LetterWidget>();
		var before = tiles.Select(t => (t.Letter, t.transform.position)).ToArray();
		Run(host, "send PlayPopup OnClickShuffle", "wait 1");
		var after = tiles.Select(t => (t.Letter, t.transform.position)).ToArray();
		Assert.Equal(before.Select(b => b.Letter), after.Select(a => a.Letter));
		Assert.NotEqual(before, after);
		Assert.Equal(before.Select(b => b.position.ToString()).OrderBy(s => s), after.Select(a => a.position.ToString()).OrderBy(s => s));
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
		int mole = Special;
		Play(host, Word(mole, covers: false));
		Assert.NotEqual(mole, Special);
		Assert.Empty(CrossWordGameData.GetSpecialCoinBoardIdx());

		Play(host, Word(Special));	// caught: coins fly to free cells
		int[] coins = CrossWordGameData.GetSpecialCoinBoardIdx();
		Assert.NotEmpty(coins);
		string next = Entry(coins[0]);
		Play(host, next.Split(',')[3]);
		Assert.Equal(Cells(next).Count(coins.Contains), Coins);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ButterflyLevelGivesALetterAndPaysOnCatch()
	{
		var host = At(1, 3, coin: 0);
		int butterfly = Special;
		Assert.NotEqual(butterfly, Assert.Single(Hints));
		Play(host, Word(butterfly));
		Assert.Equal(1, Coins);
		Assert.NotEqual(butterfly, Special);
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
			Run(host, "send PlayPopup OnClickVideoAd", "send AlertPopup OnClickOk", "wait 3");	// the first video is explained first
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
		Run(host, sure ? "send AlertPopup OnClickOk" : "send AlertPopup OnClickNo", "wait 1");
		if (!sure) Run(host, "send AlertPopup OnClickOk", "wait 1");	// "Give us your feedback": Send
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
		List<int> next;
		while ((next = drops ? CrossWordGameData.GetShowRandomHintIdx() : new List<int> { CrossWordGameData.GetShowHintIdx() }.FindAll(i => i > -1)).Count > 0)
		{
			Assert.InRange(next.Count, 1, 5);
			Assert.All(next, i => Assert.True(seen.Add(i) && !CrossWordGameData.IsAnswerSpecialBoardIdx(i)));
			next.ForEach(CrossWordGameData.SaveHintIdx);
		}
		Assert.Equal(-1, CrossWordGameData.GetShowHintIdx());
		Assert.Equal(CrossWordGameData.GetCrossBoardInfo().Concat(CrossWordGameData.GetCrossSpeicalBoardInfo()).SelectMany(Cells).Distinct().Count(), seen.Count);
	}

	[Fact]
	public void MoleIsCaughtOnlyByAWordItsCoinsGoOnFreeCellsAndAllIsKeptOnResume()
	{
		At(2, 1, coin: 0, start: false);
		int mole = CrossWordGameData.GetSpecialFirstBoardInfo();
		CrossWordGameData.SaveHintIdx(mole);	// a hint there lets it run off
		Assert.False(CrossWordGameData.IsGetSpecialCoinBoardInfo(mole));
		CrossWordGameData.SavePlayedAnswer(Word(mole));
		Assert.True(CrossWordGameData.IsGetSpecialCoinBoardInfo(mole));

		var first = CrossWordGameData.GetSpecialCoinBoardInfo();
		var second = CrossWordGameData.GetSpecialCoinBoardInfo();
		Assert.NotEmpty(first);
		Assert.Empty(first.Intersect(second));
		Assert.DoesNotContain(first.Concat(second), CrossWordGameData.IsAnswerSpecialBoardIdx);
		string over = Word(first[0]);
		Assert.True(CrossWordGameData.CheckSpecialAnswer(over));
		CrossWordGameData.RemoveSpecialCoin(over);
		Assert.DoesNotContain(first[0], CrossWordGameData.GetSpecialCoinBoardIdx());

		CrossWordGameData.GetSpecialNextBoardInfo();
		string State() => string.Join(",", Hints) + "/" + string.Join(",", CrossWordGameData.GetSpecialCoinBoardIdx()) + "/" + Special;
		string kept = State();
		CrossWordGameData.StartGame();	// the level resumed
		Assert.Equal(kept, State());
	}

	[Fact]
	public void ButterflyFreeLetterIsNeverItsCellAndAHintCatchesIt()
	{
		At(1, 3, coin: 0, start: false);
		int butterfly = CrossWordGameData.GetSpecialFirstBoardInfo();
		Assert.Equal(butterfly, Special);
		for (int i = 0; i < 20; ++i)
		{
			int free = CrossWordGameData.GetSpecialInitLetterIndex();
			Assert.True(free != butterfly && !CrossWordGameData.IsAnswerSpecialBoardIdx(free));
		}
		CrossWordGameData.SaveHintIdx(butterfly);
		Assert.True(CrossWordGameData.IsGetSpecialCoinBoardInfo(butterfly));
		int next = CrossWordGameData.GetSpecialNextBoardInfo();
		Assert.True(next != butterfly && !CrossWordGameData.IsAnswerSpecialBoardIdx(next));
	}
}
