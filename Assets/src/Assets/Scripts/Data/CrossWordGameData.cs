using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The level being played: its words, the answers found, hints, bonus words and the mole/butterfly state,
// saved per level in PlayerPrefs ("LV_{pack}_{level}_{name}", lists joined by '|').
public static class CrossWordGameData {

	static int playPack = 0;
	static int playLevel = 0;
	static int rewardPack = 0;
	static string mode = string.Empty;
	static string[] letters = new string[0];
	static string[] answers = new string[0];
	static string[] specials = new string[0];
	static int boardWidth = 0;
	static int boardHeight = 0;
	static List<string> played = new List<string>();
	static List<int> hints = new List<int>();
	static List<string> bonus = new List<string>();
	static List<int> coins = new List<int>();
	static string special = string.Empty;
	static bool isClear = false;
	static bool isShownClear = false;
	static bool isStageStarted = false;

	public static bool IsClear { get { return isClear; } }

	#region Position
	public static int GetCurrentPackIdx() {
		return PlayerPrefs.GetInt("CW_PACK", 0);
	}
	public static void SetCurrentPackIdx(int p) {
		PlayerPrefs.SetInt("CW_PACK", p);
		PlayerPrefs.Save();
	}
	public static int GetCurrentLevelIdx() {
		return PlayerPrefs.GetInt("CW_LEVEL", 0);
	}
	public static void SetCurrentLevelIdx(int l) {
		PlayerPrefs.SetInt("CW_LEVEL", l);
		PlayerPrefs.Save();
	}
	public static int GetCurrentTotalLevel() {
		return CrossWordData.GetTotalLevel(GetCurrentPackIdx(), GetCurrentLevelIdx());
	}
	public static string GetCurrentPackName() {
		return CrossWordData.GetPackName(GetCurrentPackIdx());
	}
	#endregion

	#region Play
	public static void StartGame() {
		Data.Pack[] packs = CrossWordData.GetPacks();
		int p = GetCurrentPackIdx();
		if(p < 0 || p >= packs.Length) {
			p = 0;
		}
		int l = GetCurrentLevelIdx();
		if(l < 0 || l >= packs[p].levels.Length) {
			l = 0;
		}
		SetCurrentPackIdx(p);
		SetCurrentLevelIdx(l);
		playPack = p;
		playLevel = l;
		rewardPack = p;

		Data.Level level = packs[p].levels[l];
		mode = level.mode == null ? string.Empty : level.mode.ToLower();
		letters = CrossWordData.SplitLetters(level.board);
		answers = ReadEntries(level.answers);
		specials = ReadEntries(level.specials);
		boardWidth = 0;
		boardHeight = 0;
		foreach(string entry in GetBoardEntries()) {
			string[] info = entry.Split(',');
			int row = int.Parse(info[0]);
			int col = int.Parse(info[1]);
			bool isH = info[2] == "H";
			boardWidth = Mathf.Max(boardWidth, isH ? col + info[3].Length : col + 1);
			boardHeight = Mathf.Max(boardHeight, isH ? row + 1 : row + info[3].Length);
		}

		isClear = false;
		isShownClear = IsLevelClear();
		played.Clear();
		hints.Clear();
		bonus.Clear();
		coins.Clear();
		special = string.Empty;
		// 클리어한 레벨을 다시 하면 빈 보드로 시작
		if(!isShownClear) {
			played.AddRange(LoadList("played"));
			bonus.AddRange(LoadList("bonus"));
			foreach(string s in LoadList("hint")) {
				hints.Add(int.Parse(s));
			}
			foreach(string s in LoadList("coin")) {
				coins.Add(int.Parse(s));
			}
			special = PlayerPrefs.GetString(Key("special"), string.Empty);
		}

		// 보너스 단어 사전: 휠 글자로 시작할 수 있는 두 글자마다
		Vocabulary vocabulary = SingletonMonoBehaviour<Vocabulary>.Instance;
		HashSet<string> prefixes = new HashSet<string>();
		for(int i = 0; i < letters.Length; ++i) {
			for(int j = 0; j < letters.Length; ++j) {
				string prefix = (letters[i] + letters[j]).ToLower();
				if(i != j && prefixes.Add(prefix)) {
					vocabulary.LoadVocabulary(prefix);
				}
			}
		}
	}
	public static void StartStageEvent() {
		isStageStarted = true;
		DWATTHelper.logEvent("Stage", "Start", CrossWordData.GetTotalLevel(playPack, playLevel).ToString());
	}
	public static void EndStageEvent() {
		if(!isStageStarted) {
			return;
		}
		isStageStarted = false;
		DWATTHelper.logEvent("Stage", isClear ? "Clear" : "Leave", CrossWordData.GetTotalLevel(playPack, playLevel).ToString());
	}
	#endregion

	#region Level
	public static string[] GetLetterBoard() {
		return (string[])letters.Clone();
	}
	public static string[] GetCrossBoardInfo() {
		return (string[])answers.Clone();
	}
	public static string[] GetCrossSpeicalBoardInfo() {
		return (string[])specials.Clone();
	}
	public static int GetBoardWidth() {
		return boardWidth;
	}
	public static int GetBoardHeight() {
		return boardHeight;
	}
	public static int GetMaxAnswerLength() {
		int max = 0;
		for(int i = 0; i < answers.Length; ++i) {
			max = Mathf.Max(max, Word(answers[i]).Length);
		}
		return max;
	}
	public static bool IsSpecialKeyword(string word) {
		return FindEntry(specials, word) != null;
	}
	public static bool IsLevelClear() {
		return CrossWordData.IsLevelClear(playPack, playLevel);
	}
	public static bool IsSpecialLevel() {
		return mode == "mole" || mode == "butterfly";
	}
	public static string GetSpeicalMode() {
		return mode;
	}
	#endregion

	#region Answer
	public static string CheckAnswer(string keyword) {
		if(string.IsNullOrEmpty(keyword)) {
			return "wrong";
		}
		if(GetEntry(keyword) != null) {
			return IsPlayed(keyword) ? "multiple" : "answer";
		}
		// 사전은 두 글자 미만을 찾지 못한다
		if(keyword.Length < 3 || !IsWheelWord(keyword)) {
			return "wrong";
		}
		if(IsBonusWord(keyword)) {
			return "bonusAlready";
		}
		if(SingletonMonoBehaviour<Vocabulary>.Instance.IsExtraWord(keyword)) {
			return "bonus";
		}
		return "wrong";
	}
	// the word's entry, then every other unplayed word its letters complete
	public static List<string[]> GetAnswerCrossInfoList(string keyword) {
		List<string[]> list = new List<string[]>();
		string entry = GetEntry(keyword);
		if(entry == null) {
			return list;
		}
		list.Add(entry.Split(','));
		HashSet<int> revealed = GetRevealedCells();
		revealed.UnionWith(GetCells(entry));
		AddCompleteWords(list, revealed);
		return list;
	}
	public static string[] GetAnswerCrossInfo(string keyword) {
		string entry = GetEntry(keyword);
		return entry == null ? null : entry.Split(',');
	}
	public static void SavePlayedAnswer(string word) {
		string entry = GetEntry(word);
		if(entry != null && !IsPlayed(word)) {
			played.Add(entry);
			SaveList("played", played);
		}
	}
	public static string[] GetCurrentPlayedAnswerInfo() {
		return played.ToArray();
	}
	public static bool CheckLevelClear() {
		for(int i = 0; i < answers.Length; ++i) {
			if(!IsPlayed(Word(answers[i]))) {
				return false;
			}
		}
		isClear = true;
		return true;
	}
	public static void SaveLevelClear() {
		CrossWordData.SaveLevelPoint(playPack, playLevel, GetCurrentPoint());
	}
	#endregion

	#region Clear
	// 10 points per letter of the answers
	public static int GetCurrentPoint() {
		int point = 0;
		for(int i = 0; i < answers.Length; ++i) {
			point += Word(answers[i]).Length * 10;
		}
		return Mathf.Max(point, 10);
	}
	public static bool IsShownClearPopup() {
		return isShownClear;
	}
	public static void SaveNextLevel() {
		Data.Pack[] packs = CrossWordData.GetPacks();
		rewardPack = playPack;
		if(playLevel + 1 < packs[playPack].levels.Length) {
			SetCurrentPackIdx(playPack);
			SetCurrentLevelIdx(playLevel + 1);
		} else if(playPack + 1 < packs.Length) {
			SetCurrentPackIdx(playPack + 1);
			SetCurrentLevelIdx(0);
		}
	}
	// the pack just completed (read after SaveNextLevel)
	public static string GetCurrentReward() {
		string reward = CrossWordData.GetPacks()[rewardPack].reward;
		return string.IsNullOrEmpty(reward) ? "coin" : reward;
	}
	public static int GetCurrentRewardCount() {
		return CrossWordData.GetPacks()[rewardPack].rewardCount;
	}
	#endregion

	#region Bonus
	public static string[] GetBonusWord() {
		return bonus.ToArray();
	}
	public static void SaveBonusWord(string word) {
		if(!IsBonusWord(word)) {
			bonus.Add(word);
			SaveList("bonus", bonus);
		}
	}
	#endregion

	#region Hint
	public static int GetShowHintIdx() {
		HashSet<int> revealed = GetRevealedCells();
		foreach(int cell in GetAllCells()) {
			if(!revealed.Contains(cell)) {
				return cell;
			}
		}
		return -1;
	}
	public static List<int> GetShowRandomHintIdx() {
		return PickCells(GetHiddenCells(), 5);
	}
	public static void SaveHintIdx(int idx) {
		if(idx > -1 && !hints.Contains(idx)) {
			hints.Add(idx);
			SaveList("hint", hints);
		}
	}
	public static int[] GetCurrentUsingHintIdx() {
		return hints.ToArray();
	}
	// unplayed words whose cells are all revealed now
	public static List<string[]> GetAnswerByHintIdx(int idx) {
		List<string[]> list = new List<string[]>();
		AddCompleteWords(list, GetRevealedCells());
		return list;
	}
	public static bool IsAnswerSpecialBoardIdx(int idx) {
		return GetRevealedCells().Contains(idx);
	}
	#endregion

	#region Special (mole, butterfly)
	public static string GetSpecialBoardInfo() {
		return special;
	}
	public static int GetSpecialFirstBoardInfo() {
		if(special == string.Empty) {
			SaveSpecial(PickCell(GetHiddenCells(), -1));
		}
		return GetSpecialBoardIdx();
	}
	public static int GetSpecialBoardIdx() {
		return special == string.Empty ? -1 : int.Parse(special);
	}
	// the mole moves after every turn (stays when no other cell is left); the butterfly once caught
	public static int GetSpecialNextBoardInfo() {
		int current = GetSpecialBoardIdx();
		List<int> hidden = GetHiddenCells();
		int next = PickCell(hidden, current);
		if(next == -1 && hidden.Contains(current)) {
			next = current;
		}
		SaveSpecial(next);
		return next;
	}
	// caught: the butterfly once its cell is revealed; the mole only by a word over it (a hint there lets it run off)
	public static bool IsGetSpecialCoinBoardInfo(int idx) {
		if(mode == "mole") {
			return played.Exists(entry => GetCells(entry).Contains(idx));
		}
		return idx > -1 && GetRevealedCells().Contains(idx);
	}
	// up to 2 new coin cells, off the challenge words' cells
	public static List<int> GetSpecialCoinBoardInfo() {
		List<int> cells = GetHiddenCells();
		foreach(string entry in specials) {
			foreach(int cell in GetCells(entry)) {
				cells.Remove(cell);
			}
		}
		cells.RemoveAll(coins.Contains);
		List<int> news = PickCells(cells, 2);
		coins.AddRange(news);
		SaveList("coin", coins);
		return news;
	}
	public static int[] GetSpecialCoinBoardIdx() {
		return coins.ToArray();
	}
	public static bool CheckSpecialAnswer(string word) {
		string entry = GetEntry(word);
		return entry != null && GetCells(entry).Exists(coins.Contains);
	}
	public static void RemoveSpecialCoin(string word) {
		string entry = GetEntry(word);
		if(entry != null) {
			coins.RemoveAll(GetCells(entry).Contains);
			SaveList("coin", coins);
		}
	}
	public static int GetSpecialInitLetterIndex() {
		return PickCell(GetHiddenCells(), GetSpecialBoardIdx());
	}
	#endregion

	#region Tutorial
	// once per key, at (pack, level) (-1 = any), where the lesson applies
	public static bool IsTutorial(string key, int pack, int level) {
		string prefKey = "CW_TUTORIAL_" + key;
		if(PlayerPrefs.GetInt(prefKey, 0) == 1) {
			return false;
		}
		if((pack > -1 && pack != playPack) || (level > -1 && level != playLevel)) {
			return false;
		}
		if(key == "Tutorial_1" && !IsUnplayedAnswer("LOW")) {
			return false;
		}
		if(key == "Tutorial_2" && !IsUnplayedAnswer("OWL")) {
			return false;
		}
		if(key == "Tutorial_SpecialBoard") {
			if(specials.Length == 0 || IsLevelClear()) {
				return false;
			}
			HashSet<int> revealed = GetRevealedCells();
			foreach(string entry in specials) {
				if(GetCells(entry).Exists(revealed.Contains)) {
					return false;
				}
			}
		}
		if(key == "Tutorial_Butterfly" || key == "Tutorial_Mole") {
			string lessonMode = key == "Tutorial_Mole" ? "mole" : "butterfly";
			if(mode != lessonMode || GetSpecialBoardIdx() < 0) {
				return false;
			}
		}
		PlayerPrefs.SetInt(prefKey, 1);
		PlayerPrefs.Save();
		return true;
	}
	#endregion

	#region Helper
	static string Key(string name) {
		return string.Format("LV_{0}_{1}_{2}", playPack, playLevel, name);
	}
	static string[] LoadList(string name) {
		return PlayerPrefs.GetString(Key(name), string.Empty).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
	}
	static void SaveList<T>(string name, List<T> list) {
		PlayerPrefs.SetString(Key(name), string.Join("|", list));
		PlayerPrefs.Save();
	}
	static void SaveSpecial(int idx) {
		special = idx.ToString();
		PlayerPrefs.SetString(Key("special"), special);
		PlayerPrefs.Save();
	}
	// upper-case "ROW,COL,DIR,WORD" entries
	static string[] ReadEntries(string[] entries) {
		List<string> list = new List<string>();
		for(int i = 0; entries != null && i < entries.Length; ++i) {
			if(entries[i] != null && entries[i].Split(',').Length == 4) {
				list.Add(entries[i].Trim().ToUpper());
			}
		}
		return list.ToArray();
	}
	static List<string> GetBoardEntries() {
		List<string> list = new List<string>(answers);
		list.AddRange(specials);
		return list;
	}
	static string Word(string entry) {
		return entry.Split(',')[3];
	}
	static string FindEntry(string[] entries, string word) {
		if(string.IsNullOrEmpty(word)) {
			return null;
		}
		for(int i = 0; i < entries.Length; ++i) {
			if(Word(entries[i]) == word.ToUpper()) {
				return entries[i];
			}
		}
		return null;
	}
	// answers first, then specials
	static string GetEntry(string word) {
		string entry = FindEntry(answers, word);
		return entry != null ? entry : FindEntry(specials, word);
	}
	static bool IsPlayed(string word) {
		return FindEntry(played.ToArray(), word) != null;
	}
	static bool IsUnplayedAnswer(string word) {
		return FindEntry(answers, word) != null && !IsPlayed(word);
	}
	static bool IsBonusWord(string word) {
		return bonus.Exists(w => w.ToUpper() == word.ToUpper());
	}
	// the word uses only the wheel's letters, each once
	static bool IsWheelWord(string word) {
		List<string> rest = new List<string>(letters);
		foreach(char c in word.ToUpper()) {
			if(!rest.Remove(c.ToString())) {
				return false;
			}
		}
		return true;
	}
	// cell index = row * width + col; H adds 1, V adds width
	static List<int> GetCells(string entry) {
		string[] info = entry.Split(',');
		int idx = int.Parse(info[0]) * boardWidth + int.Parse(info[1]);
		List<int> cells = new List<int>();
		for(int i = 0; i < info[3].Length; ++i) {
			cells.Add(idx);
			idx += info[2] == "H" ? 1 : boardWidth;
		}
		return cells;
	}
	static List<int> GetAllCells() {
		List<int> cells = new List<int>();
		foreach(string entry in GetBoardEntries()) {
			foreach(int cell in GetCells(entry)) {
				if(!cells.Contains(cell)) {
					cells.Add(cell);
				}
			}
		}
		return cells;
	}
	// cells of the played words and the hints
	static HashSet<int> GetRevealedCells() {
		HashSet<int> cells = new HashSet<int>(hints);
		foreach(string entry in played) {
			cells.UnionWith(GetCells(entry));
		}
		return cells;
	}
	static List<int> GetHiddenCells() {
		HashSet<int> revealed = GetRevealedCells();
		List<int> cells = GetAllCells();
		cells.RemoveAll(revealed.Contains);
		return cells;
	}
	static void AddCompleteWords(List<string[]> list, HashSet<int> revealed) {
		foreach(string entry in GetBoardEntries()) {
			string word = Word(entry);
			if(!IsPlayed(word) && !list.Exists(info => info[3] == word) && revealed.IsSupersetOf(GetCells(entry))) {
				list.Add(entry.Split(','));
			}
		}
	}
	static int PickCell(List<int> cells, int except) {
		List<int> rest = new List<int>(cells);
		rest.Remove(except);
		return rest.Count == 0 ? -1 : rest[Random.Range(0, rest.Count)];
	}
	static List<int> PickCells(List<int> cells, int count) {
		List<int> rest = new List<int>(cells);
		List<int> picks = new List<int>();
		while(picks.Count < count && rest.Count > 0) {
			int i = Random.Range(0, rest.Count);
			picks.Add(rest[i]);
			rest.RemoveAt(i);
		}
		return picks;
	}
	#endregion
}
