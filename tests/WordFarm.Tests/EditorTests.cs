// The level editor: loading, laying out, saving and adding packs in Pack.txt, and Generator's layout rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class EditorTests
{
	// The editor's text field at that Rect corner, as drawn in the last frame.
	static string Field(string key) => GUI.LastControls.First(c => c.key == key).value;

	[Fact]
	public void EditorLoadsLaysOutSavesAndAddsPacks()
	{
		var dir = Path.Combine(Path.GetTempPath(), "wordfarm-editor-" + Path.GetRandomFileName());
		string file = Path.Combine(dir, "Data", "text", "Pack.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "text", "Pack.txt"), file);
		string shipped = Application.dataPath;
		Application.dataPath = dir;
		try
		{
			var host = Fresh.Host(scene: "EditorScene");
			host.Run("gui PackLoad");
			Assert.Equal(("LOW", "0,0,H,LOW|0,1,V,OWL"), (Field("50,800"), Field("150,800")));
			host.Run("gui Next");
			Assert.Equal("0,0,H,EAT|0,2,V,TEA", Field("150,800"));
			host.Run("gui packMove");
			host.Run("gui Next");
			Assert.Equal("Seed", Field("50,870"));
			host.Run("gui Prev");
			host.Run("gui packMove");
			Assert.Equal(("Sprout", "EAT,TEA"), (Field("50,870"), Field("50,70")));

			host.Run("gui 50,110 4");
			host.Run("gui 110,110 4");
			host.Run("gui generator");
			string laid = Field("150,800");
			Assert.Empty(Faults(laid, new[] { "EAT", "TEA" }, 4, 4));
			host.Run("gui SaveLevel");
			host.Run("gui Prev");
			host.Run("gui PackLoad");
			host.Run("gui Next");
			Assert.Equal(laid, Field("150,800"));

			host.Run("gui AddPack");
			host.Run("gui SaveLevel");
			string text = File.ReadAllText(file);
			var packs = JsonSerializer.Deserialize<Data.Pack[]>(text, new JsonSerializerOptions { IncludeFields = true });
			Assert.Equal((8, 16, "pack7", 25), (packs.Length, packs[7].levels.Length, packs[7].name, packs[7].rewardCount));
			Assert.Equal(laid.Split('|'), packs[0].levels[1].answers);
			Assert.DoesNotContain("record", text);

			for (int i = 0; i < 5; ++i) host.Run("gui Next");
			host.Run("gui packMove");
			host.Run("gui Prev");	// from level 6 of 16 to a pack of 4 levels
			Assert.Equal(("Harvest", "3"), (Field("50,870"), Field("160,870")));
			Assert.Empty(Fresh.Errors());
		}
		finally
		{
			Application.dataPath = shipped;
			Directory.Delete(dir, true);
		}
	}

	// "generator" as the editor calls it: the words, the board's height and width; a layout or the alert.
	[Theory]
	[InlineData("LOW,OWL", 3, 3, true)]
	[InlineData("EAST,SEA,EAT", 6, 3, true)]
	[InlineData("STOP,SPOT,TOP,POT", 5, 5, true)]
	[InlineData("HEART,EARTH,HATE,HEAT,RATE", 7, 7, true)]
	[InlineData("LOW,OWL", 2, 2, false)]
	[InlineData("LOW,OWL", 3, 2, false)]
	[InlineData("CAT,DOG", 5, 5, false)]
	[InlineData("STOP,TOP", 4, 1, false)]
	public void GeneratorLaysOutEveryWordOrAlerts(string words, int width, int height, bool fits)
	{
		var host = Fresh.Host(scene: "EditorScene");
		Generator.CreateLevel(words.Split(','), height, width);
		host.Step(Host.Frame);
		string laid = Field("150,800");
		if (fits) Assert.Empty(Faults(laid, words.Split(','), width, height));
		else Assert.Equal("", laid);
		Assert.Equal(!fits, Debug.History.Any(l => l.StartsWith("Alert ")));
		Assert.Empty(Fresh.Errors());
	}

	// What the play rules need of "ROW,COL,H|V,WORD" entries: every word once, inside the board, each crossing another
	// on the same letter, and every run of two or more letters in a row or column one of the entries (none side by side).
	static List<string> Faults(string answers, string[] words, int width, int height)
	{
		var faults = new List<string>();
		var grid = new Dictionary<(int, int), char>();
		var cover = new Dictionary<(int, int), int>();
		var entries = answers.Split('|').Select(e => e.Split(',')).ToArray();
		if (!entries.Select(e => e[3]).OrderBy(w => w).SequenceEqual(words.OrderBy(w => w))) faults.Add("words " + answers);
		var cells = entries.Select(e => Enumerable.Range(0, e[3].Length)
			.Select(i => e[2] == "H" ? (int.Parse(e[0]), int.Parse(e[1]) + i) : (int.Parse(e[0]) + i, int.Parse(e[1]))).ToArray()).ToArray();
		for (int n = 0; n < entries.Length; n++)
			for (int i = 0; i < cells[n].Length; i++)
			{
				var (r, c) = cells[n][i];
				if (r < 0 || c < 0 || r >= height || c >= width) faults.Add("outside " + entries[n][3]);
				if (grid.TryGetValue((r, c), out char ch) && ch != entries[n][3][i]) faults.Add("clash " + entries[n][3]);
				grid[(r, c)] = entries[n][3][i];
				cover[(r, c)] = cover.GetValueOrDefault((r, c)) + 1;
			}
		for (int n = 0; n < entries.Length && entries.Length > 1; n++)
			if (!cells[n].Any(p => cover[p] > 1)) faults.Add("alone " + entries[n][3]);
		var runs = new HashSet<string>();
		foreach (var (r, c) in grid.Keys)
			foreach (var (dr, dc, d) in new[] { (0, 1, "H"), (1, 0, "V") })
			{
				if (grid.ContainsKey((r - dr, c - dc))) continue;
				string run = "";
				for (int i = 0; grid.TryGetValue((r + i * dr, c + i * dc), out char ch); i++) run += ch;
				if (run.Length > 1) runs.Add(r + "," + c + "," + d + "," + run);
			}
		if (!runs.SetEquals(answers.Split('|'))) faults.Add("runs " + string.Join("|", runs));
		return faults;
	}
}
