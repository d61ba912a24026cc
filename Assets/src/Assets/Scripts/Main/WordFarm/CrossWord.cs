/*
 * Runs one level of the crossword game. StartGame resets the per-level counters and has
 * CrossWordGameData load the level. It lays out both boards and, if the level isn't cleared,
 * restores the saved answers, hints and special-level state. CheckAnswer classifies a swiped word.
 * A match goes through CheckAnswerCrossBoard, which records it, updates special-mode state, tests
 * for a level clear and has the cross board reveal the word before calling back OnClear. Hints,
 * picks and random reveals reuse that same path with hint indexes. ShowTutorial re-decides which
 * tutorial, if any, to show after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class CrossWord : MonoBehaviour {

	public LetterBoard letterboard;
	public CrossBoard crossboard;
	public TextMeshPro levelinfo;
	public HintHandler hintHandler;
	public BonusWord bonusWord;
	public GameObject bottomBg;
	public MoveBtns moveBtns;
	public FadeBtns fadebtns;
	public TutorialHandler tutorial;
	public ParticleSystem drops;
	/// <summary>
	/// CrossWordManager ignores touch input while this is true; CoShowTutorial also sets it for 2
	/// seconds before Tutorial_2.
	/// </summary>
	bool isPause = false;
	public bool IsPause { get { return isPause; } set { isPause = value; } }
	/// <summary>
	/// Set by ShowCompliment and read in CoOnClear to decide whether to wait 1.8 seconds before the
	/// board clears; OnClear resets it for each word.
	/// </summary>
	bool isShowCompliment = false;
	/// <summary>
	/// Counts correct words since the last wrong word; reaching 3 triggers a compliment and resets
	/// it to 0.
	/// </summary>
	int complimentCount = 0;
	/// <summary>
	/// Counts wrong words; a bonus word or a compliment resets it, and 5 or more followed by one
	/// correct word triggers a compliment.
	/// </summary>
	int wrongCount = 0;
	/// <summary>
	/// True only while the latest answer was handled in mole mode; CoOnClear reads it to decide
	/// whether to advance the special board.
	/// </summary>
	bool isCatchMole = false;
	bool isFirstTutorial = false;
	public bool IsFirstTutorial { get { return isFirstTutorial; } }
	/// <summary>
	/// Guards against opening a second pick box before OnShowPick reports back.
	/// </summary>
	bool isShowPick = false;
	/// <summary>
	/// Lets the longest-word compliment fire only once per level.
	/// </summary>
	bool isMaxLenCompliment = false;
	bool isTutorial = false;
	public bool IsTutorial { get { return isTutorial; } }

	public void StartGame() {
		BMSoundHelper.Play("btnPlay");
		hintHandler.gameObject.SetActive(false);
		// Counters are reset before the level data loads, so nothing carries over from the
		// previous level.
		InitSetValue();
		CrossWordGameData.StartGame();
		// 스테이지 로그
		CrossWordGameData.StartStageEvent();

		string[] letterBoardAnswers = CrossWordGameData.GetLetterBoard();
		letterboard.ShowLetter(letterBoardAnswers, 2.5f);

		string[] crossBoardInfo = CrossWordGameData.GetCrossBoardInfo();
		string[] crossSpeicalBoardInfo =  CrossWordGameData.GetCrossSpeicalBoardInfo();
		crossboard.ShowCrossBoard(crossBoardInfo, crossSpeicalBoardInfo);

		// Saved progress, hints and special-board state are restored only for a level that is
		// still unfinished.
		if(CrossWordGameData.IsLevelClear() == false) {
			string[] playedAnswerInfo = CrossWordGameData.GetCurrentPlayedAnswerInfo();
			int[] usingHintIdx = CrossWordGameData.GetCurrentUsingHintIdx();
			crossboard.InitCheckAnswer(playedAnswerInfo, usingHintIdx);
			crossboard.ShowSpecialCoin(playedAnswerInfo, usingHintIdx, crossSpeicalBoardInfo);
			if(CrossWordGameData.IsSpecialLevel() == true) {
				// The special board counts as first shown when no special board info has been
				// saved yet.
				bool isFirst = true;
				if(CrossWordGameData.GetSpecialBoardInfo() != string.Empty) {
					isFirst = false;
				}
				int specialFirstBoardInfo = CrossWordGameData.GetSpecialFirstBoardInfo();
				crossboard.ShowSpecialLevel(isFirst, specialFirstBoardInfo);
				if(CrossWordGameData.GetSpeicalMode() == "mole") {
					int[] specialCoinBoardInfoIdx = CrossWordGameData.GetSpecialCoinBoardIdx();
					crossboard.InitPutCoinBoard(new List<int>(specialCoinBoardInfoIdx));
				}
			}
		}

		crossboard.AnimationCrossBoard(crossBoardInfo, crossSpeicalBoardInfo);

		// The format pads the level to two digits, so pack name P and level 7 give "P\nlevel-07",
		// while level 123 prints as 123.
		levelinfo.text = string.Format("{0}\nlevel-{1:D2}", CrossWordGameData.GetCurrentPackName(), CrossWordGameData.GetCurrentTotalLevel());

		moveBtns.ShowBtns(true);
		bonusWord.gameObject.SetActive(true);
        bonusWord.ShowBonusCount(false);

        // 튜토리얼 노출 체크
		ShowTutorial();
	}
	void InitSetValue() {
		drops.Stop();
		isPause = false;
		isShowCompliment = false;
		complimentCount = 0;
		wrongCount = 0;
		isShowPick = false;
		isMaxLenCompliment = false;
	}
	/// <summary>
	/// Each entry of answerinfoList is a string array whose index 3 holds the answer word.
	/// </summary>
	void CheckAnswerCrossBoard(List<string[]> answerinfoList, string keyword, List<int> hintIdxs, bool isRandom) {
		for(int i = 0; i < answerinfoList.Count; ++i) {
			// Every revealed answer is checked and saved as played, whether it came from a typed
			// word, a hint or a random reveal.
			CrossWordGameData.CheckAnswer(answerinfoList[i][3]);
			CrossWordGameData.SavePlayedAnswer(answerinfoList[i][3]);
		}

		isCatchMole = false;
		// -1 means "no special board"; these values go to the cross board unchanged when the level
		// is cleared or not special.
		int specialBoardIdx = -1;
		int nextSpecialBoardIdx = -1;
		string specialMode = string.Empty;

		List<int> specialCoinBoardInfo = new List<int>();
		if(!CrossWordGameData.IsLevelClear() && CrossWordGameData.IsSpecialLevel()) {
			specialBoardIdx = CrossWordGameData.GetSpecialBoardIdx();
			specialMode = CrossWordGameData.GetSpeicalMode();
			// In mole mode, answers that match the special answer remove their coin, and the next
			// board index is always fetched. Other modes fetch it only once the coin board info
			// for the current index is ready.
			if (specialMode == "mole") {
				isCatchMole = true;
				for(int i = 0; i < answerinfoList.Count; ++i) {
					string answer = answerinfoList[i][3];
					if(CrossWordGameData.CheckSpecialAnswer(answer) == true) {
						CrossWordGameData.RemoveSpecialCoin(answer);
					}
				}
				if(CrossWordGameData.IsGetSpecialCoinBoardInfo(specialBoardIdx)) {
					specialCoinBoardInfo = CrossWordGameData.GetSpecialCoinBoardInfo();
				}
				nextSpecialBoardIdx = CrossWordGameData.GetSpecialNextBoardInfo();
			} else {
				if(CrossWordGameData.IsGetSpecialCoinBoardInfo(specialBoardIdx)) {
					nextSpecialBoardIdx = CrossWordGameData.GetSpecialNextBoardInfo();
				}
			}
		}
		// CheckLevelClear runs after this word's answers are recorded. On clear, Scene stays
		// locked until CoOnClear unlocks it before showing ClearPopup.
		bool isClear = CrossWordGameData.CheckLevelClear();
		if(isClear == true) {
			// 다시 체크 하는 경우를 방지 하기 위함.
			Scene.Lock();
		}

		// On clear, the buttons fade out before the board animation begins.
		DisableBtns(isClear);

		// OnClear is the cross board's callback; it receives the keyword, a special board index
		// and the clear flag.
		crossboard.CheckAnswer(keyword, answerinfoList, specialMode, specialBoardIdx, specialCoinBoardInfo, isClear, nextSpecialBoardIdx, hintIdxs, isRandom, OnClear);

		// An empty answer list plays no sound and adds nothing to the compliment count.
		if(answerinfoList.Count > 0) {
			BMSoundHelper.Play("wordCorrect");
			complimentCount++;
		}
	}
	/// <summary>
	/// Known results are "answer", "bonus", "wrong", "multiple" and "bonusAlready". Any other
	/// result skips every branch and reaches only the callback, which runs after the handling
	/// whenever it is non-null.
	/// </summary>
	public void CheckAnswer(string keyword, System.Action<string> callback) {
		string result = CrossWordGameData.CheckAnswer(keyword);
		if (result == "answer") {
			bool isClear = false;

			List<string[]> answerinfoList = CrossWordGameData.GetAnswerCrossInfoList(keyword);
			
			bool isRandom = false;
			// A typed word carries no hint indexes and is not a random reveal.
			CheckAnswerCrossBoard(answerinfoList, keyword, new List<int>(), isRandom);
			if(isTutorial) {
				ShowTutorial();
			}
		} else if (result == "bonus") {
			BMSoundHelper.Play("wordBonus");
			// 보너스 팡팡!
			bonusWord.FlyingBonusWord(keyword);
			CrossWordGameData.SaveBonusWord(keyword);
			wrongCount = 0;
			ShowTutorial("Tutorial_bonus", 0.5f);
		} else if (result == "wrong") {
			BMSoundHelper.Play("wordFail");
			// A wrong word breaks the run of correct words that leads to the three-in-a-row
			// compliment.
			complimentCount = 0;
			wrongCount++;
			// 틀린 단어 입력시 튜토리얼 노출
			if(isTutorial) {
				ActiveTutorial(true);
			}
		} else if (result == "multiple") {
			BMSoundHelper.Play("wordAlready");
			// 중복 펄펄
			string[] multiCrossInfo = CrossWordGameData.GetAnswerCrossInfo(keyword);
			crossboard.MultiPleBoard(multiCrossInfo);
		} else if(result == "bonusAlready") {
			BMSoundHelper.Play("wordAlready");
			wrongCount = 0;
			bonusWord.ShowBonusCount(true);
		}
		if(callback != null) {
			callback(result);
		}
	}
	void OnClear(string keyword, int specialIdx, bool isClear) {
		// Cleared here so ShowCompliment decides afresh for this word.
		isShowCompliment = false;
		StartCoroutine(CoOnClear(keyword, specialIdx, isClear));
	}
	IEnumerator CoOnClear(string keyword, int specialIdx, bool isClear) {
		Debug.Log("OnClear");

		ShowCompliment(keyword, isClear);

		if (isClear == true) {
			// 스테이지 로그
			CrossWordGameData.EndStageEvent();
			BMSoundHelper.Play("levelComplete");

			// 골든 에코인 막타 우선 처리를 위함
			CrossWordGameData.SaveLevelClear();
			// The 1.8-second wait lets a shown compliment play before the boards clear.
			if(isShowCompliment) {
				yield return new WaitForSeconds(1.8f);
			}
			letterboard.ShowClearLetterBoard();
			crossboard.ShowClearCrossboard();

			yield return new WaitForSeconds(0.35f);
			bonusWord.gameObject.SetActive(false);

			Scene.Unlock();
			Scene.ShowPopup("ClearPopup", null, OnCloseClearPopup);
		} else if (CrossWordGameData.IsLevelClear() == false && CrossWordGameData.IsSpecialLevel() == true) {
			if(CrossWordGameData.GetSpeicalMode() == "mole") {
				if(isCatchMole) {
					crossboard.ShowSpecialLevel(false, specialIdx);
				}
			} else {
				crossboard.ShowSpecialLevel(false, specialIdx);
			}
		}
		yield return null;
	}
	void OnCloseClearPopup(object result) {
		Scene.SendMessage<PlayPopupHandler>("ShowMyCoin");
		// result is cast to CLEAR; PACK leaves the play popup, and any other value starts the next
		// level in place.
		if((CLEAR)result == CLEAR.PACK) {
			Scene.SendMessage<PlayPopupHandler>("LeavePlayPopupNotAnimation", PLAY_CLOSE.PACKAGE);
		} else {
			StartGame();
			fadebtns.FadeBtn(true, true);
			Scene.SendMessage<PlayPopupHandler>("ShowHavingFunPopup");

			// 광고봤으면 버튼 다시 안열림
			Scene.SendMessage<PlayPopupHandler>("ShowVideoBtn", false);
		}
	}
	// 힌트 불러오기
	// 힌트 재료 부족시 false
	public bool ShowHint() {
		// Calling ShowTutorial while a tutorial is active hides it and re-evaluates which tutorial
		// should follow; the same happens in ShowPick, Shuffle and ShowRandom.
		if(isTutorial) {
			ShowTutorial();
		}
		bool isDataExist = false;
		// -1 means no hint is available, so nothing is shown and false is returned.
		int hintIdx = CrossWordGameData.GetShowHintIdx();
		if(hintIdx > -1) {
			isDataExist = true;
			ShowHintBoard(hintIdx);
		}
		return isDataExist;
	}
	void ShowHintBoard(int hintIdx) {
		BMSoundHelper.Play("btnHint");
		List<int> hintIdxs = new List<int>();
		hintIdxs.Add(hintIdx);
		// The hint index is saved before its answers are revealed, and the reveal passes isRandom
		// as false.
		CrossWordGameData.SaveHintIdx(hintIdx);
		bool isRandom = true;
		List<string[]> answerinfoList = CrossWordGameData.GetAnswerByHintIdx(hintIdx);
		CheckAnswerCrossBoard(answerinfoList, string.Empty, hintIdxs, !isRandom);
	}
	/// <summary>
	/// Returns the longest answer at index 3; on a tie the first one stays, and an empty list gives
	/// an empty string.
	/// </summary>
	string GetMaxAnswer(List<string[]> answerinfoList) {
		string maxAnswer = string.Empty;
		for(int i = 0; i < answerinfoList.Count; ++i) {
			if(maxAnswer.Length < answerinfoList[i][3].Length) {
				maxAnswer = answerinfoList[i][3];
			}
		}
		return maxAnswer;
	}
	public void ShowPick(System.Action<bool> callback) {
		if(isTutorial) {
			ShowTutorial();
		}
		// The tutorial check above still runs when a pick box is already open.
		if(isShowPick) {
			return;
		}
		isShowPick = true;
		hintHandler.ShowPickBox(callback, OnShowPick);
	}
	/// <summary>
	/// A hintIdx of -1 means nothing was picked; the caller's callback gets the result either way
	/// and the guard is released.
	/// </summary>
	void OnShowPick(int hintIdx, bool result, System.Action<bool> callback) {
		if(hintIdx > -1) {
			ShowHintBoard(hintIdx);
		}
		isShowPick = false;
		if(callback != null) {
			callback(result);
		}
	}
	public void Shuffle() {
		if(isTutorial) {
			ShowTutorial();
		}
		letterboard.Shuffle();
	}
	public bool ShowRandom() {
		if(isTutorial) {
			ShowTutorial();
		}
		List<int> hintIdxs = CrossWordGameData.GetShowRandomHintIdx();
		if(hintIdxs.Count > 0) {
			drops.Play();
			BMSoundHelper.Play("btnWatering");
			List<string[]> answerinfoList = new List<string[]>();
			// Several hint indexes can yield the same answer word, so answers are de-duplicated by
			// index 3. For example, hints 2 and 5 both yielding one word add it once, while both
			// indexes are saved.
			for(int i = 0; i < hintIdxs.Count; ++i) {
				CrossWordGameData.SaveHintIdx(hintIdxs[i]);
				List<string[]> hintInfo = CrossWordGameData.GetAnswerByHintIdx(hintIdxs[i]);
				for(int j = 0; j < hintInfo.Count; ++j) {
					bool isExist = false;
					for(int k = 0; k < answerinfoList.Count; ++k) {
						if(answerinfoList[k][3] == hintInfo[j][3]) {
							isExist = true;
							break;
						}
					}
					if(!isExist) {
						answerinfoList.Add(hintInfo[j]);
					}
				}
			}
			bool isRandom = true;
			CheckAnswerCrossBoard(answerinfoList, string.Empty, hintIdxs, isRandom);
			return true;
		}
		// With no hint indexes left, no drops or sound play and false is returned.
		return false;
	}
    bool ShowCompliment(string keyword, bool isClear) {
        // Only the first matching condition applies, in this order: third correct word in a row,
        // level clear, special keyword, first word of the level's maximum length, then the first
        // correct word after five or more wrong ones.
        if (complimentCount == 3) {
			complimentCount = 0;
			isShowCompliment = true;
		} else if(isClear) {
            isShowCompliment = true;
        } else if (CrossWordGameData.IsSpecialKeyword(keyword)) {
			isShowCompliment = true;
		} else if (!isMaxLenCompliment && CrossWordGameData.GetMaxAnswerLength() == keyword.Length) {
			isMaxLenCompliment = true;
			isShowCompliment = true;
		} else if(complimentCount == 1 && wrongCount >= 5) {
			wrongCount = 0;
			isShowCompliment = true;
		}
		if(isShowCompliment) {
			// The compliment object comes from the pool under "compliment" and is parented to this
			// object.
			Compliment item = BMPool.GetItem<Compliment>("compliment", transform);
			item.SetInit();
			item.ShowCompliment();
		}
		return isShowCompliment;
	}
	void OnCheat() {}
	public void CloseBoard() {
		letterboard.ShowClearLetterBoard();
		crossboard.ShowClearCrossboard();
	}
	void OnPackageCheat() {}
	void DisableBtns(bool isClear) {
		if(isClear == true) {
			fadebtns.FadeBtn(false, true);
			// The argument to moveBtns.DisableBtns is true only when no bonus word has been saved.
			if(CrossWordGameData.GetBonusWord().Length > 0) {
				moveBtns.DisableBtns(false);
			} else {
				moveBtns.DisableBtns(true);
			}
		}
	}
	public void ShowTutorial(string keyname = "", float wait = 0f) {
		// The flags are cleared and any tutorial is hidden at once; the coroutine then picks at
		// most one tutorial to show.
		isTutorial = false;
		isFirstTutorial = false;
		if(tutorial.gameObject.activeSelf) {
			tutorial.DisableTutorial();
		}
		tutorial.gameObject.SetActive(false);
		StartCoroutine(CoShowTutorial(keyname, wait));
	}
	IEnumerator CoShowTutorial(string keyname, float wait) {
		// Without a wait it still defers by one frame before checking.
		if(wait > 0f) {
			yield return new WaitForSeconds(wait);
		} else {
			yield return null;
		}
		// A named key checks only that tutorial; otherwise the chain below runs in order and the
		// first one that IsTutorial accepts is shown.
		if(keyname != string.Empty) {
			if(CrossWordGameData.IsTutorial(keyname, -1, -1)) {
				isTutorial = true;
				tutorial.gameObject.SetActive(true);
				tutorial.ShowTutorialBonusWord();
			}
		} else if(CrossWordGameData.IsTutorial("Tutorial_1", 0, 0)) {
			isFirstTutorial = true;
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialPlay_1();
		} else if(CrossWordGameData.IsTutorial("Tutorial_2", 0, 0)) {
			// Input is paused for the 2 seconds before Tutorial_2 appears.
			isPause = true;
			yield return new WaitForSeconds(2f);
			isPause = false;
			isFirstTutorial = true;
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialPlay_2();
		} else if(CrossWordGameData.IsTutorial("Tutorial_Item_1", 0, 2)) {
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialItem();
		} else if(CrossWordGameData.IsTutorial("Tutorial_SpecialBoard", -1, -1)) {
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialSpecialCoin();
		} else if(CrossWordGameData.IsTutorial("Tutorial_Butterfly", -1, -1)) {
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialSpecial();
		} else if(CrossWordGameData.IsTutorial("Tutorial_Mole", -1, -1)) {
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialSpecial();
		} else if(CrossWordGameData.IsTutorial("Tutorial_Item_Pick", 4, 0)) {
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialItemPick();
		} else if(CrossWordGameData.IsTutorial("Tutorial_Item_Drops", 6, 0)) {
			isTutorial = true;
			tutorial.gameObject.SetActive(true);
			tutorial.ShowTutorialItemDrops();
		} else if (CrossWordGameData.IsTutorial("Tutorial_Mini_EGG", 2, 3)) {
			Scene.ShowPopup("MiniFarmTutorialPopup", MINI_FARM.EGG, OnCloseMiniFarmTutorial);
		} else if (CrossWordGameData.IsTutorial("Tutorial_Mini_MOLE", 4, 11)) {
			Scene.ShowPopup("MiniFarmTutorialPopup", MINI_FARM.MOLE, OnCloseMiniFarmTutorial);
		}
	}
	void OnCloseMiniFarmTutorial(object result) {
		// Leaves the play popup only when a mini-farm state is set after the tutorial popup
		// closes.
		if (CrossWordData.GetMiniFarmStat() != MINI_FARM.NONE) {
			Scene.SendMessage<PlayPopupHandler>("LeavePlayPopup", PLAY_CLOSE.MINIFARM);
		}
	}
	/// <summary>
	/// Acts only during the first tutorials: a wrong word shows the hint again, and touching a
	/// letter stops it.
	/// </summary>
	public void ActiveTutorial(bool isActive) {
		if(isFirstTutorial) {
			if(isActive) {
				tutorial.ShowTutorialFirst();
			} else {
				tutorial.StopTutorialFirst();
			}
		}
	}
}
