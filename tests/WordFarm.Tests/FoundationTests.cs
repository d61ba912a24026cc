// The start (Director), the data layer, and the Scene rules the jobs rest on.
using System.IO;
using System.Linq;
using System.Text.Json;
using PriveLio;
using UnityEngine;
using Xunit;

public class FoundationTests
{
	static bool Open(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);

	static Data.Root Read(byte[] bytes) => (Data.Root)new DataBuilder().Deserialize(new MemoryStream(bytes), null, typeof(Data.Root));

	static byte[] Write(Data.Root root)
	{
		var ms = new MemoryStream();
		new DataBuilder().Serialize(ms, root);
		return ms.ToArray();
	}

	static string Json(Data.Root root) => JsonSerializer.Serialize(root, new JsonSerializerOptions { IncludeFields = true });

	[Fact]
	public void DirectorGrantsOnceAndLoadsTheDataSetItChose()
	{
		var host = Fresh.Host(start: false);
		PlayerPrefs.DeleteAll();	// a first launch: no data set chosen yet
		Random.InitState(5);	// a device that draws set B (the default when none is chosen is A)
		host.Start();
		string ds = PlayerPrefs.GetString("DataSet");
		Assert.Contains(ds, new[] { "A", "B" });
		Assert.Contains("DataSet=" + ds, host.Run("prefs"));
		var file = Read(((TextAsset)Resources.Load("Data/Root" + ds)).bytes);
		Assert.True(file.packs.Length >= 7);
		Assert.Equal(Json(file), Json(DataContainer<Data.Root>.Data));
		Assert.Equal(200, Wallet.GetItemCount("coin"));
		Assert.Equal(3, Wallet.GetItemCount("hint"));
		Assert.Equal(1, PlayerPrefs.GetInt("INIT_COIN"));
		Assert.True(Open("MainScene") && Open("PlayPopup"));	// a first launch goes straight to play
		Wallet.Use("coin", 50, "TEST");
		host.Quit();

		new Host(Application.persistentDataPath).Start();
		Assert.Equal(150, Wallet.GetItemCount("coin"));
		Assert.Equal(3, Wallet.GetItemCount("hint"));
		Assert.Equal(ds, DataContainer<Data.Root>.GetPostfix());
		Assert.True(Open("MainScene") && !Open("PlayPopup"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void DataBuilderWritesAndReadsARootBackUnchanged()
	{
		var root = new Data.Root
		{
			gameData = new Data.GameData { dataString = "s", dataInt = 7, key = "g" },
			packs = new[] { new Data.Pack { name = "Sprout", theme = "Spring", reward = "coin", rewardCount = 25, key = "0", levels = new[] {
				new Data.Level { mode = "mole", board = "LOW", answers = new[] { "0,0,H,LOW", "0,1,V,OWL" }, specials = new[] { "0,1,V,OWL" }, key = "0" },
				new Data.Level { board = "TAR", answers = new[] { "0,0,H,ART" }, key = "1" } } } },
			themes = new[] { new Data.Theme { name = "Spring", key = "0" } },
			moles = new[] { new Data.Mole { answer = new[] { "CAT", "DOG", "COW" }, wrong = "HROSE", key = "0" } },
			eggs = new[] { new Data.Egg { answer = "APPLE", wrong = new[] { "APLE", "APPEL" }, key = "0" } },
			harvest = new[] { new Data.Harvest { answer = "CORN", wrong = "CRON", key = "0" }, new Data.Harvest { answer = "BEAN", wrong = "BAEN" } },
		};
		var back = Read(Write(root));
		Assert.Equal(Json(root), Json(back));
		Assert.Equal("0,1,V,OWL", back.packs[0].levels[0].answers[1]);
		Assert.Equal(new[] { "APLE", "APPEL" }, back.eggs[0].wrong);

		// the shipped data sets hold nothing the schema drops
		foreach (var ds in new[] { "A", "B" })
		{
			var bytes = File.ReadAllBytes(Path.Combine(Resources.Root, "Data", "Root" + ds + ".bytes"));
			Assert.Equal(bytes, Write(Read(bytes)));
		}
	}

	[Fact]
	public void APopupsResultReachesItsCallbackAfterItClosed()
	{
		var host = Fresh.Host();
		object result = null;
		bool openInCallback = true;
		Scene.ShowPopup("AlertPopup", ALERT.HAVING_FUN, r =>
		{
			result = r;
			openInCallback = Open("AlertPopup");
			Scene.ShowPopup("AlertPopup", ALERT.RATE_US);	// reopened from its own callback, as PlayPopupHandler does
		});
		host.Step(1f);
		host.Run("send AlertPopup OnClickOk");
		host.Step(1f);
		Assert.Equal(true, result);
		Assert.False(openInCallback);
		Assert.True(Open("AlertPopup"));
		Assert.Contains("Give Us Your Feedback", host.Run("dump"));
		Assert.Empty(Fresh.Errors());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AQueuedPopupWaitsForTheOpenOne(bool changeScene)
	{
		var host = Fresh.Host(start: false);
		PlayerPrefs.SetInt("INIT_PLAY", 1);	// not the first launch: the main scene queues the wheel, then the event
		host.Start();
		Assert.True(Open("DailyWheelPopup"));
		Assert.False(Open("HalloweenEventPopup"));
		if (changeScene) Scene.ChangeTo("PackageScene");	// the scene's popups close with it
		else host.Run("send DailyWheelPopup OnClosePopup");
		host.Step(1f);
		Assert.False(Open("DailyWheelPopup"));
		Assert.True(Open("HalloweenEventPopup"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void EscapeGoesToTheTopPopupOnly()
	{
		var host = Fresh.Host();
		host.Run("key escape");	// the play popup's settings, not the main scene's quit alert
		host.Step(1f);
		Assert.True(Open("SettingPopup"));
		Assert.False(Open("AlertPopup"));
		host.Run("key escape");
		host.Step(1f);
		Assert.False(Open("SettingPopup"));
		Assert.True(Open("PlayPopup"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void SendMessageToAHandlerNotOpenDoesNothing()
	{
		var host = Fresh.Host();
		host.Run("send mycoin OnClickStore");	// also sends to the mini-farm scene, which is not open
		host.Step(1f);
		Assert.True(Open("ShopPopup"));
		host.Run("send ShopPopup OnClickClose");	// the shop's callback messages four handler types, two not open
		host.Step(1f);
		Assert.False(Open("ShopPopup"));
		Assert.False(Open("MiniFarmScene") || Open("PackagePopup"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void ClosingAPopupReleasesTheInputLock()
	{
		var host = Fresh.Host();
		host.Run("send PlayPopup LeavePlayPopup " + (int)PLAY_CLOSE.PACKAGE);
		host.Step(2f);
		Assert.True(Open("PackagePopup"));
		host.Run("send PackagePopup LeavePackagePopup " + (int)PACKAGE_CLOSE.PLAY);	// locks, never unlocks
		host.Step(2f);
		Assert.True(Open("PlayPopup"));
		Assert.True(tk2dUIManager.Instance.InputEnabled);
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void TheHintButtonHoldsItsIconBigUntilReleasedThenUsesAHint()
	{
		var host = Fresh.Host();
		var hint = host.Find("hint");
		var icon = hint.transform.Find("icon");
		Input.SetMouse(host.ScreenPoint(hint), true);
		host.Step(0.5f);
		Assert.Equal(1.2f, icon.localScale.x, 3);
		Assert.Equal(3, Wallet.GetItemCount("hint"));
		Input.SetMouse(host.ScreenPoint(hint), false);
		host.Step(0.5f);
		Assert.Equal(1f, icon.localScale.x, 3);
		Assert.Equal(2, Wallet.GetItemCount("hint"));
	}
}
