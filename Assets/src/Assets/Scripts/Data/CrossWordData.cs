using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Packs, themes and levels of the data, and the progress saved in PlayerPrefs.
public static class CrossWordData {

	static Data.Root Root { get { return DataContainer<Data.Root>.Data; } }

	public static Data.Pack[] GetPacks() {
		return Root.packs;
	}
	public static Data.Pack GetPack(int p) {
		Data.Pack pack = Root.packs[p];
		for(int i = 0; i < pack.levels.Length; ++i) {
			if(pack.levels[i].record == null) {
				pack.levels[i].record = new Data.Record();
			}
			pack.levels[i].record.point = GetLevelPoint(p, i);
		}
		return pack;
	}
	public static string GetPackName(int p) {
		return Root.packs[p].name;
	}
	public static Data.Theme[] GetThemes() {
		return Root.themes;
	}
	public static string GetThemeName(int t) {
		return Root.themes[t].name;
	}

	// 클리어 기록 (point > 0 = cleared)
	internal static int GetLevelPoint(int p, int l) {
		return PlayerPrefs.GetInt(string.Format("LV_{0}_{1}_point", p, l), 0);
	}
	internal static void SaveLevelPoint(int p, int l, int point) {
		PlayerPrefs.SetInt(string.Format("LV_{0}_{1}_point", p, l), point);
		PlayerPrefs.Save();
	}
	public static int GetAllMyPoint() {
		int all = 0;
		for(int p = 0; p < Root.packs.Length; ++p) {
			for(int l = 0; l < Root.packs[p].levels.Length; ++l) {
				all += GetLevelPoint(p, l);
			}
		}
		return all;
	}

	public static bool IsLevelClear(int p, int l) {
		return GetLevelPoint(p, l) > 0;
	}
	public static bool IsLevelLock(int p, int l) {
		if(IsPackLock(p)) {
			return true;
		}
		return l > 0 && !IsLevelClear(p, l - 1);
	}
	public static bool IsPackClear(int p) {
		if(p < 0 || p >= Root.packs.Length) {
			return false;
		}
		for(int l = 0; l < Root.packs[p].levels.Length; ++l) {
			if(!IsLevelClear(p, l)) {
				return false;
			}
		}
		return true;
	}
	public static bool IsPackLock(int p) {
		return p > 0 && !IsPackClear(p - 1);
	}
	public static bool IsThemeClear(int t) {
		string name = Root.themes[t].name;
		bool isExist = false;
		for(int p = 0; p < Root.packs.Length; ++p) {
			if(Root.packs[p].theme == name) {
				isExist = true;
				if(!IsPackClear(p)) {
					return false;
				}
			}
		}
		return isExist;
	}

	public static int GetTotalLevel(int p, int l) {
		int total = 0;
		for(int i = 0; i < p && i < Root.packs.Length; ++i) {
			total += Root.packs[i].levels.Length;
		}
		return total + l + 1;
	}
	// 첫번째 미해결 레벨 (모두 해결 = 0)
	public static int GetNotSolvedFirstPackIdx(int p) {
		for(int l = 0; l < Root.packs[p].levels.Length; ++l) {
			if(!IsLevelClear(p, l)) {
				return l;
			}
		}
		return 0;
	}
	// false while the pack was never played into (its first level not cleared): level 0 then starts directly
	public static bool IsFirstEnterByPack(int p) {
		return IsLevelClear(p, 0);
	}

	public static string[] GetLetterBoard(int p, int l) {
		return SplitLetters(Root.packs[p].levels[l].board);
	}
	internal static string[] SplitLetters(string board) {
		if(board == null) {
			return new string[0];
		}
		string[] letters = new string[board.Length];
		for(int i = 0; i < board.Length; ++i) {
			letters[i] = board[i].ToString().ToUpper();
		}
		return letters;
	}
	public static int GetAnswerCount(int p, int l) {
		string[] answers = Root.packs[p].levels[l].answers;
		return answers == null ? 0 : answers.Length;
	}
	public static string GetAnswerByMaxLength(int p, int l) {
		string max = string.Empty;
		string[] answers = Root.packs[p].levels[l].answers;
		for(int i = 0; answers != null && i < answers.Length; ++i) {
			string[] info = answers[i].Split(',');
			if(info.Length == 4 && info[3].Length > max.Length) {
				max = info[3].ToUpper();
			}
		}
		return max;
	}

	// 클리어 연출은 한번만
	public static int GetThemeClearIndex() {
		return FirstClearNotShown("CW_THEME_CLEAR_SHOWN_", Root.themes.Length, IsThemeClear);
	}
	public static void SaveThemeClearShown(int t) {
		SaveShown("CW_THEME_CLEAR_SHOWN_", t);
	}
	public static int GetPackClearIndex() {
		return FirstClearNotShown("CW_PACK_CLEAR_SHOWN_", Root.packs.Length, IsPackClear);
	}
	public static void SavePackClearShown(int p) {
		SaveShown("CW_PACK_CLEAR_SHOWN_", p);
	}
	static int FirstClearNotShown(string key, int count, System.Func<int, bool> isClear) {
		for(int i = 0; i < count; ++i) {
			if(isClear(i) && PlayerPrefs.GetInt(key + i, 0) == 0) {
				return i;
			}
		}
		return -1;
	}
	static void SaveShown(string key, int i) {
		PlayerPrefs.SetInt(key + i, 1);
		PlayerPrefs.Save();
	}

	// "none", "mole", "egg", "harvest"
	public static void SaveMiniFarmStat(string stat) {
		PlayerPrefs.SetString("CW_MINI_FARM", stat);
		PlayerPrefs.Save();
	}
	public static MINI_FARM GetMiniFarmStat() {
		MINI_FARM stat;
		if(System.Enum.TryParse<MINI_FARM>(PlayerPrefs.GetString("CW_MINI_FARM", "none"), true, out stat)) {
			return stat;
		}
		return MINI_FARM.NONE;
	}
}
