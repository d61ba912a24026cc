/*
 * Builds the harvest answer review as three columns: question, right spelling and the player's
 * pick, one row per harvest problem. MiniFarmData.HarvestExample maps a problem number to whether
 * it was shown misspelled. MiniFarmData.HarvestCheck holds the player's results as strings,
 * matched to problems by position. The rows are joined into three TextMeshPro texts, and the
 * scroll area length is set from the row count.
 */
using PriveLio;
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MiniFarmReviewPopupHandler : MonoBehaviour, IPopupWnd
{
    public CustomPopupAnimation custompopup;
    public TextMeshPro questionText;
    public TextMeshPro rightText;
    public TextMeshPro yourPickText;
    public tk2dUIScrollableArea scrollArea;

    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        custompopup.ShowPopup();
        ShowHarvestReview();
    }

    public void OnLeavePopup()
    {

    }

    public void OnClickClose()
    {
        BMSoundHelper.Play("btn_click");
        ClosePopup();
    }

    void ClosePopup()
    {
        custompopup.ClosePopup("MiniFarmReviewPopup", null);
    }

    public void OnEscape()
    {
        OnClickClose();
    }

    void ShowHarvestReview()
    {
        Dictionary<int, bool> harvestExample = MiniFarmData.HarvestExample;
        List<string> result = MiniFarmData.HarvestCheck;
        List<string> questionList = new List<string>();
        List<string> rightList = new List<string>();
        List<string> pickList = new List<string>();
        questionList.Add("<size=5>Question</size>");
        rightList.Add("<size=5>Right Spelling</size>");
        pickList.Add("<size=5>Your pick</size>");
        int resultIdx = 0;
        foreach (int problemNum in harvestExample.Keys)
        {
            string question = string.Empty;
            string answer = string.Empty;
            
            // A misspelled problem shows the wrong form as the question and the correct form as
            // the right spelling. A correctly spelled problem shows the correct form and a dash.
            if (harvestExample[problemNum])
            {
                question = string.Format("<color=#E10000FF>{0}</color>", DataContainer<Data.Root>.Data.harvest[problemNum].wrong);
                answer = string.Format("<color=#00B226FF>{0}</color>", DataContainer<Data.Root>.Data.harvest[problemNum].answer);
            }
            else
            {
                question = string.Format("<color=#00B226FF>{0}</color>", DataContainer<Data.Root>.Data.harvest[problemNum].answer);
                answer = string.Format("<color=#00B226FF>-</color>", DataContainer<Data.Root>.Data.harvest[problemNum].answer);
            }

            // "over" marks an unanswered problem and puts a dash in the pick column. Other entries
            // are parsed with Convert.ToBoolean, which throws on anything but true or false text.
            // A true result on a misspelled problem gives CORRECT and a false one on a correct
            // problem gives WRONG; the other two combinations add no row.
            if (result[resultIdx] != "over")
            {
                if (Convert.ToBoolean(result[resultIdx]) && harvestExample[problemNum])
                {
                    questionList.Add(question);
                    rightList.Add(answer);
                    pickList.Add("CORRECT");
                }
                else if (!Convert.ToBoolean(result[resultIdx]) && !harvestExample[problemNum])
                {
                    questionList.Add(question);
                    rightList.Add(answer);
                    pickList.Add("WRONG");
                }
            }
            else
            {
                questionList.Add(question);
                rightList.Add(answer);
                pickList.Add("-");
            }
            // resultIdx advances for every problem, so HarvestCheck needs at least as many entries
            // as HarvestExample, in the order the dictionary enumerates its keys.
            resultIdx++;
        }

        questionText.text = string.Join("\n", questionList.ToArray());
        yourPickText.text = string.Join("\n", pickList.ToArray());
        rightText.text = string.Join("\n", rightList.ToArray());

        Bounds sz = Scene.GetBound(questionText.gameObject);
        // Each row, header included, takes 0.5 units, so 10 problem rows plus the header give a
        // content length of 5.5.
        float areaHeight = questionList.Count * 0.5f;
        scrollArea.ContentLength = areaHeight;
    }
}
