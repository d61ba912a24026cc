/*
 * Turns pointer drags into words. While the button is held, each frame raycasts under the pointer.
 * Hitting an unpicked LetterWidget appends it, and moving back onto the previous letter removes
 * the last one. The picked letters are drawn as a line and shown as text. On release the string
 * goes to CrossWord.CheckAnswer, whose callback styles and clears the pick according to the
 * result. Input is ignored while the level is cleared or CrossWord is paused. The remaining public
 * methods forward to CrossWord.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossWordManager : MonoBehaviour {

	public Camera cam;
	public CrossWord cw;
	public CurvedLineRenderer line;
	public PickLetterList pickList;

	List<LetterWidget> pickLetterList = new List<LetterWidget>();
	List<Vector3> linePos = new List<Vector3>();
	LetterWidget letterItem;
	LetterWidget beforeItem;
	/// <summary>
	/// Dividing by 255 converts 0–255 channel values into Unity's 0–1 color range.
	/// </summary>
	Color lineClr = new Color(53/255f, 188/255f, 36/255f);
	const float NOT_INPUT = 20f; // 20초 동안 입력이 없으면
	float notInputTime = 0f;
	/// <summary>
	/// Number of letters picked in this drag; it selects the combo sound, so the third letter plays
	/// "combo3".
	/// </summary>
	int pickCount = 0;
 	int tapCnt = 0;
	bool isNotInput = false;

	void Update () {
		if (CrossWordGameData.IsClear) {
			return;
		}
		if (cw.IsPause) {
			return;
		}
		if(Input.GetMouseButton(0)) {
			BeginGetLetter();
		}
		if(Input.GetMouseButtonUp(0)) {
			EndGetLetter();
		}
		if (isNotInput == true) {
			notInputTime += Time.deltaTime;
			if (notInputTime > NOT_INPUT) {
				notInputTime = 0f;
			}		
		}
	}
	void BeginGetLetter() {
		isNotInput = false;
		notInputTime = 0f;
		Vector3 pos = Input.mousePosition;
        Vector3 mouseWorldPos = cam.ScreenToWorldPoint(pos);
		mouseWorldPos.z = -5f;

		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(pos);
		if(Physics.Raycast(ray, out hit)) {
			// A hit on a collider without a LetterWidget returns early and leaves the line as it
			// was.
			letterItem = hit.collider.gameObject.GetComponent<LetterWidget>();
			if(letterItem == null) {
				return;
			}
			if(cw.IsTutorial) {
				cw.ActiveTutorial(false);
			}
			if(letterItem.IsPick) {
				// 역으로 가는 경우만 검사.. 역으로가면 현재 리스트에서 삭제
				// 역으로 갔을떈 리스트 검사 필요함
				if(pickLetterList.Count > 1 && beforeItem != null) {
					if(beforeItem.Idx == letterItem.Idx) {
						LetterWidget item = pickLetterList[pickLetterList.Count-1];
						item.PickUpLetter();
						pickLetterList.Remove(item);
						ShowPickLetter();

		                pickCount--;
						BMSoundHelper.Play(string.Format("combo{0}", pickCount));
		                if(pickLetterList.Count > 1) {
			                beforeItem = pickLetterList[pickLetterList.Count-2];
		                } else {
		                    beforeItem = null;
		                }
		                SetPointsLine(false, mouseWorldPos);
					}
				}
				return;
			}
            pickCount++;
            BMSoundHelper.Play(string.Format("combo{0}", pickCount));
			letterItem.PickDownLetter();
			pickLetterList.Add(letterItem);
			ShowPickLetter();
            // beforeItem always tracks the second-to-last pick, which is the letter a backward
            // drag must reach.
            if(pickLetterList.Count > 1) {
                beforeItem = pickLetterList[pickLetterList.Count-2];
            }
			SetPointsLine(false, mouseWorldPos);
		} else {
			// When the pointer is over nothing, the line is drawn through the picks to the
			// pointer.
			SetPointsLine(true, mouseWorldPos);
		}
	}
	/// <summary>
	/// A line needs at least two points. One pick plus the pointer over empty space draws one,
	/// while one pick alone resets the line.
	/// </summary>
	void SetPointsLine(bool isCurrentPosAdd, Vector3 currentPos) {
		linePos.Clear();
		for(int i = 0; i < pickLetterList.Count; ++i) {
			linePos.Add(pickLetterList[i].transform.position);
		}
		if(isCurrentPosAdd) {
			linePos.Add(currentPos);
		}
		if(linePos.Count > 1) {
			float z = -0.1f;
			if(cw.IsFirstTutorial) {
				// During the first tutorial the line moves to a z of -52 instead of -0.1.
				z = -52f;
			}
			line.SetPointsToLine(linePos.ToArray(), lineClr, z);
		} else {
			line.ResetPointsToLine();
		}
	}
	void EndGetLetter() {
		isNotInput = true;
		string keyword = GetPickLetterToString();
		// A release without any picked letters sends nothing to CheckAnswer.
		if(keyword == string.Empty) {
			return;
		}
		// CheckAnswer calls OnCheckAnswer before it returns, so the picked letters are cleared by
		// the time this call completes.
		cw.CheckAnswer(keyword, OnCheckAnswer);
		linePos.Clear();
		pickCount = 0;
	}
	public void DisablePickLetter() {
		foreach(LetterWidget item in pickLetterList) {
			item.PickUpLetter();
		}
		pickLetterList.Clear();
	}
	void NotCorrectPickLetter() {
		foreach(LetterWidget item in pickLetterList) {
			// Wrong words play WrongLetter on each letter instead of PickUpLetter.
			item.WrongLetter();
		}
		pickLetterList.Clear();
	}
	void ShowPickLetter() {
		pickList.ShowPickLetter(GetPickLetterToString());
	}
	string GetPickLetterToString() {
		string pickLetter = string.Empty;
		for(int i = 0; i < pickLetterList.Count; ++i) {
			pickLetter+=pickLetterList[i].Letter;
		}
		return pickLetter;
	}
	public void StartGame() {
		cw.StartGame();
	}
	void OnCheckAnswer(string result) {
		line.DisableLine();
		if(result.Equals("answer")) {
			pickList.RightPickLetter();
			DisablePickLetter();
		} else if(result.Equals("multiple")) {
			pickList.MultiPlePickLetter();
			DisablePickLetter();
		} else if(result.Equals("wrong")) {
			pickList.WrongPickLetter();
			NotCorrectPickLetter();
		} else if(result.Equals("bonus")) {
			pickList.ExtraPickLetter();
			DisablePickLetter();
		} else {
			pickList.MultiPlePickLetter();
			DisablePickLetter();
		}
	}
	public bool ShowHint() {
		return cw.ShowHint();
	}
	public void ShowPick(System.Action<bool> callback) {
		cw.ShowPick(callback);
	}
	public void Shuffle() {
		cw.Shuffle();
	}
	public void SetPause(bool isPause) {
		cw.IsPause = isPause;
	}
	public bool ShowRandom() {
		return cw.ShowRandom();
	}
	public void CloseBoard() {
		cw.CloseBoard();
	}
	public void DisableTutorial() {
		// ShowTutorial hides the current tutorial and re-decides which one, if any, to show next.
		cw.ShowTutorial();
	}
}
