/*
 * Drives the harvest wagon: shows the phrase to judge and plays its correct or wrong animation.
 */
using UnityEngine;

public class WagonManager : MonoBehaviour
{
    public Animator wagon;
    public TMPro.TextMeshPro keyword;
    public void ShowHarvestBoard(string word)
    {
        this.keyword.text = word;
    }

    public void CheckAnswer(bool isAnswer)
    {
        if (isAnswer)
        {
            Correct();
        }
        else
        {
            Wrong();
        }
    }

    void Correct()
    {
        // Resets the opposite trigger so one left from an earlier answer cannot fire as well.
        this.wagon.ResetTrigger("wrong");
        this.wagon.SetTrigger("correct");
    }

    void Wrong()
    {
        this.wagon.ResetTrigger("correct");
        this.wagon.SetTrigger("wrong");
    }
}
