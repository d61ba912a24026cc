// The lessons: the first level's swipe lessons with the finger, the bonus, item, special, pick, drops and mini-farm lessons,
// each once (a restart shows none again), and the rules IsTutorial applies.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static LetterWidget Tile(char letter) => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<LetterWidget>())
		.First(t => t != null && t.Letter == letter.ToString());

	static string Path(string word) => string.Join(" ", word.Select(ch => "#" + Tile(ch).gameObject.GetInstanceID()));

	static Transform Finger() => Engine.Objects.First(g => g.GetComponent<FingerAnimation>() != null).transform;

	// the finger passes over the word's tiles in order
	static void AssertFingerFollows(Host host, string word)
	{
		int next = 0;
		for (int f = 0; f < 150 && next < word.Length; ++f)
		{
			host.Step(Host.Frame);
			Vector3 d = Finger().position - Tile(word[next]).transform.position;
			if (Mathf.Abs(d.x) < 0.05f && Mathf.Abs(d.y) < 0.05f) next++;
		}
		Assert.Equal(word.Length, next);
	}

	// a second launch on the same folder, back into the level
	static Host Restart(Host host)
	{
		host.Quit();
		var again = new Host(Application.persistentDataPath);
		again.Start();
		again.Run("send MainScene OnClickPlay");
		again.Run("wait 2");
		return again;
	}

	[Fact]
	public void FirstLevelTeachesLowThenOwl()
	{
		var host = Fresh.Host();
		Assert.Contains("Swipe the word LOW", host.Run("dump"));
		AssertFingerFollows(host, "LOW");

		Input.SetMouse(host.ScreenPoint(Tile('L').gameObject), true);	// the finger stops while the player drags
		host.Step(2 * Host.Frame);
		Assert.False(Finger().gameObject.activeInHierarchy);
		Input.SetMouse(host.ScreenPoint(Tile('L').gameObject), false);	// a wrong word brings it back
		host.Step(2 * Host.Frame);
		Assert.True(Finger().gameObject.activeInHierarchy);

		host.Run("drag " + Path("LOW"));
		host.Run("wait 3");
		string dump = host.Run("dump");
		Assert.DoesNotContain("Swipe the word", dump);
		Assert.Contains("Connect the word OWL", dump);
		AssertFingerFollows(host, "OWL");

		host.Run("drag " + Path("OWL"));
		host.Run("wait 3");
		Assert.DoesNotContain("the word", host.Run("dump"));
		Assert.Contains("ClearPopup", Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.name));

		PlayerPrefs.SetInt("CW_LEVEL", 0);	// replay the first level after a restart
		host = Restart(host);
		Assert.Contains("\"Sprout\\nlevel-01\"", host.Run("dump"));
		Assert.DoesNotContain("the word", host.Run("dump"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void FirstBonusWordIsTaughtOnce()
	{
		var host = Fresh.Host(false);
		PlayerPrefs.SetInt("CW_LEVEL", 1);
		host.Start();
		host.Run("drag " + Path("ATE"));
		host.Run("wait 1");
		Assert.Contains("found a bonus word", host.Run("dump"));
		host.Run("send tutorial OnClickGotit");
		host.Run("drag " + Path("ETA"));
		host.Run("wait 1");
		Assert.DoesNotContain("found a bonus word", host.Run("dump"));
		Assert.Empty(Fresh.Errors());
	}

	[Theory]
	[InlineData(0, 2, "tap the shuffle or hint button")]
	[InlineData(1, 1, "coins from a challenge word")]
	[InlineData(2, 1, "Moles are ruining your garden")]
	[InlineData(1, 3, "Catch the butterfly")]
	[InlineData(4, 0, "Pick the letter")]
	[InlineData(6, 0, "Drops shows 5 letters")]
	[InlineData(2, 3, "Find the eggs")]
	[InlineData(4, 11, "Hit the moles")]
	public void LevelLessonShowsOnceAtItsLevel(int pack, int level, string text)
	{
		var host = Fresh.Host(false);
		PlayerPrefs.SetInt("CW_PACK", pack);
		PlayerPrefs.SetInt("CW_LEVEL", level);
		host.Start();
		Assert.Contains(text, host.Run("dump"));
		host = Restart(host);
		Assert.DoesNotContain(text, host.Run("dump"));
		Assert.Empty(Fresh.Errors());
	}

	[Fact]
	public void AnswerDuringMoleLessonKeepsBoardInPlace()
	{
		var host = Fresh.Host(false);
		PlayerPrefs.SetInt("CW_PACK", 2);
		PlayerPrefs.SetInt("CW_LEVEL", 1);
		host.Start();
		host.Run("drag " + Path("MET"));	// the mole moves while its lesson is up
		host.Run("wait 2");
		var cells = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<CrossBoardWidget>()).Where(c => c != null);
		Assert.All(cells, c => Assert.InRange(c.transform.position.z, -1f, 0f));	// neither raised nor sunk by 52
		Assert.Empty(Fresh.Errors());
	}

	// the level (pack, level) with these words played, its special cell placed as the level start does
	static void At(int pack, int level, string played = "", bool cleared = false)
	{
		PlayerPrefs.SetString(string.Format("LV_{0}_{1}_played", pack, level), played);
		PlayerPrefs.SetInt(string.Format("LV_{0}_{1}_point", pack, level), cleared ? 60 : 0);
		CrossWordGameData.SetCurrentPackIdx(pack);
		CrossWordGameData.SetCurrentLevelIdx(level);
		CrossWordGameData.StartGame();
		if (CrossWordGameData.IsSpecialLevel()) CrossWordGameData.GetSpecialFirstBoardInfo();
	}

	[Theory]
	[InlineData("Tutorial_1", 0, 0, 0, 0, "", true)]
	[InlineData("Tutorial_1", 0, 0, 0, 0, "0,0,H,LOW", false)]
	[InlineData("Tutorial_2", 0, 0, 0, 0, "0,0,H,LOW", true)]
	[InlineData("Tutorial_2", 0, 0, 0, 0, "0,1,V,OWL", false)]
	[InlineData("Tutorial_Item_1", 0, 1, 0, 2, "", false)]
	[InlineData("Tutorial_Item_1", 1, 2, 0, 2, "", false)]
	[InlineData("Tutorial_bonus", 5, 3, -1, -1, "", true)]
	[InlineData("Tutorial_SpecialBoard", 1, 1, -1, -1, "0,2,V,EAT", true)]
	[InlineData("Tutorial_SpecialBoard", 1, 1, -1, -1, "0,2,H,EAST", false)]
	[InlineData("Tutorial_SpecialBoard", 1, 0, -1, -1, "", false)]
	[InlineData("Tutorial_Mole", 2, 1, -1, -1, "", true)]
	[InlineData("Tutorial_Mole", 1, 3, -1, -1, "", false)]
	[InlineData("Tutorial_Butterfly", 1, 3, -1, -1, "", true)]
	[InlineData("Tutorial_Butterfly", 2, 1, -1, -1, "", false)]
	public void IsTutorialRules(string key, int pack, int level, int wantPack, int wantLevel, string played, bool shown)
	{
		Fresh.Host(false);
		DataContainer<Data.Root>.SetPostfix("A");
		At(pack, level, played);
		Assert.Equal(shown, CrossWordGameData.IsTutorial(key, wantPack, wantLevel));
		Assert.False(CrossWordGameData.IsTutorial(key, wantPack, wantLevel));	// once
	}

	[Fact]
	public void LessonNotShownStaysForLater()
	{
		Fresh.Host(false);
		DataContainer<Data.Root>.SetPostfix("A");
		At(1, 1, "", true);	// a replay has no challenge-word lesson
		Assert.False(CrossWordGameData.IsTutorial("Tutorial_SpecialBoard", -1, -1));
		At(0, 1);
		Assert.False(CrossWordGameData.IsTutorial("Tutorial_Item_1", 0, 2));
		At(0, 2);
		Assert.True(CrossWordGameData.IsTutorial("Tutorial_Item_1", 0, 2));
		At(1, 1);
		Assert.True(CrossWordGameData.IsTutorial("Tutorial_SpecialBoard", -1, -1));
	}
}
