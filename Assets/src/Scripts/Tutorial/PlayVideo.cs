/*
 * Limits rewarded video plays to 12 per calendar day with two PlayerPrefs keys. One holds a date
 * with the time fixed at midnight; the other holds a play count that callers raise through
 * SetShowVideoCount after each play.
 */
using UnityEngine;
using System;

public class PlayVideo : MonoBehaviour
{
  public GameObject videoBtn;

  public bool IsAvailableReward()
  {
    bool isAvaiable = false;


    string videoTimeStr = PlayerPrefs.GetString("PLAY_VIDEO_TIME", "NONE");
    if( videoTimeStr.Equals("NONE") )
    {
      // The first call stores today and allows a play; the count starts at its default of 0.
      PlayerPrefs.SetString("PLAY_VIDEO_TIME", System.DateTime.Now.ToString("yyyy/MM/dd 00:00:00"));
      isAvaiable = true;
    }
    else
    {
      int showVideoCount = PlayerPrefs.GetInt("PLAY_VIDEO_COUNT", 0);
      if( showVideoCount < 12)
      {
        isAvaiable = true;
      }
      else
      {
        // Both dates are at midnight, so Days counts whole calendar days; a date stored yesterday
        // gives 1.
        TimeSpan t = DateTime.Parse(System.DateTime.Now.ToString("yyyy/MM/dd 00:00:00")) - DateTime.Parse(videoTimeStr);
        if(t.Days > 0)
        {
          // The count and the date are reset only after the daily limit has been reached.
          PlayerPrefs.SetInt("PLAY_VIDEO_COUNT", 0);
          PlayerPrefs.SetString("PLAY_VIDEO_TIME", System.DateTime.Now.ToString("yyyy/MM/dd 00:00:00"));
          PlayerPrefs.Save();
          isAvaiable = true;
        }  
      }


    }

    

    return isAvaiable;
  }

  public void SetShowVideoCount()
  {
    int showVideoCount = PlayerPrefs.GetInt("PLAY_VIDEO_COUNT", 0);
    showVideoCount++;
    PlayerPrefs.SetInt("PLAY_VIDEO_COUNT", showVideoCount);
    PlayerPrefs.Save();
  }
}
