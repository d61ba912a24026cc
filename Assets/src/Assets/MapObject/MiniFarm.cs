/*
 * Runs a word mini-game in three modes (moles on a board, chickens with eggs, a harvest wagon),
 * and MiniFarmData holds the answers, life and score. StartGame turns on the objects for the
 * chosen mode and calls ShowMiniFarmBoard. That method refreshes the HUD and starts the mode's
 * board coroutine, which loads words and then opens input through SetTime. CheckAnswer, called
 * from MiniFarmManager, closes input and stops the countdown. After per-mode delays,
 * CoShowOverGame either shows the next board or ends the run with a popup, and a timeout in
 * ReSetTime joins the same path. The flags isTouch, isPause and isFirstPlay decide when the
 * countdown may run.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;


public class MiniFarm : MonoBehaviour
{
    public MiniFarmBoard minifarmboard;
    public TMPro.TextMeshPro life;
    public GameObject lifebg;
    public TMPro.TextMeshPro score;

    public TMPro.TextMeshPro timeText;
    public TMPro.TextMeshPro infoText;

    public GameObject progress;
    public tk2dSlicedSprite heartprogressbg;

    public GameObject harvestBtn;

    public GameObject scoreProgress;
    public GameObject heart;

    public ChickenMove chickenmove;
    public MiniFarmOverHandler minifarmover;

    public Animator hammer;
    public GameObject hand;
    public WagonManager wagon;

    public GameObject mask;

    
    private MINI_FARM status = MINI_FARM.MOLE;
    private bool isPause = false;
    private bool isGameOver = false;
    /// <summary>
    /// True only while a board waits for an answer; MiniFarmManager ignores taps while it is false.
    /// </summary>
    private bool isTouch = false;
    /// <summary>
    /// Points per correct answer: with 3 correct answers and a goal of 10, ShowScore shows
    /// "30/100".
    /// </summary>
    private int point = 10;

    /// <summary>
    /// Seconds left on the countdown, counting down from 10; ReSetTime treats any value below zero
    /// as a timeout.
    /// </summary>
    float startTimeProgress = 10;
    float pauseTimeProgress = 10;


    private int playScore = 0;
    private int playLife = 0;

    /// <summary>
    /// Set by a start, continue or restart and cleared by the first answer; while it is set,
    /// SetPause will not resume the countdown.
    /// </summary>
    private bool isFirstPlay = false;
    /// <summary>
    /// True when CheckAnswer already judged the current harvest board, so CoWagonBoard skips its
    /// own wrong animation; it is cleared once each board loads, so a timeout leads to that
    /// animation.
    /// </summary>
    private bool isCheckHarvest = false;

    public bool IsPause
    {
        get { return isPause; }
    }

    public bool IsGameOver
    {
        get { return isGameOver; }
    }

    public bool IsTouch
    {
        get { return isTouch; }
        set { isTouch = value; }
    }

    /// <summary>
    /// Resets local state and MiniFarmData for the mode and shows the first board with isTime
    /// false, so the countdown first runs on the board after the first answer.
    /// </summary>
    public void StartGame(MINI_FARM _status)
    {

        mask.SetActive(false);
        Debug.Log("StartGame");

        lifebg.transform.localScale = Vector3.one;

        isPause = false;
        isTouch = false;

        status = _status;

        MiniFarmData.StartGame(status);

        playScore = 0;
        // Starting from 0 makes the first ShowLife pulse the heart whenever the starting life is
        // nonzero.
        playLife = 0;

        isGameOver = false;
        isFirstPlay = true;
        startTimeProgress = 10;
        pauseTimeProgress = 10;

        isCheckHarvest = true;

        harvestBtn.SetActive(false);

        chickenmove.gameObject.SetActive(false);

        if (status == MINI_FARM.MOLE)
        {
            chickenmove.gameObject.SetActive(false);
            minifarmboard.gameObject.SetActive(true);
            wagon.gameObject.SetActive(false);

            infoText.text = "Find <color=#FF0000FF>wrong </color>words";
            heartprogressbg.color = new Color(1, 1, 1, 1);
        }
        else if (status == MINI_FARM.EGG)
        {
            mask.SetActive(true);
            chickenmove.gameObject.SetActive(true);
            minifarmboard.gameObject.SetActive(false);
            wagon.gameObject.SetActive(false);

            infoText.text = "<color=#FFFFFFFF>Find <color=#07DA00FF>correct</color> words</color>";
            heartprogressbg.color = new Color(131f / 255f, 91f / 255f, 55f / 255f, 1); ;
        }
        else if (status == MINI_FARM.HARVEST)
        {
            chickenmove.gameObject.SetActive(false);
            minifarmboard.gameObject.SetActive(false);
            wagon .gameObject.SetActive(true);

            infoText.text = "Is it right or wrong?";
            harvestBtn.SetActive(true);            
            heartprogressbg.color = new Color(1, 1, 1, 1);
        }

        hammer.gameObject.SetActive(false);
        hand.SetActive(false);
        ShowMiniFarmBoard(true, false, false);
    }

    private void ShowScore()
    {
        score.text = string.Format("{0}/{1}", MiniFarmData.AnswerCount * point, MiniFarmData.Goal * point);

        playScore = MiniFarmData.AnswerCount * point;

    }

    /// <summary>
    /// Pulses the heart only when life changed since the last call, then stores the shown value.
    /// </summary>
    private void ShowLife()
    {
        if (playLife != MiniFarmData.Life)
        {
            ScaleHeart();
        }

        life.text = string.Format("{0}", MiniFarmData.Life);
        playLife = MiniFarmData.Life;
    }

    /// <summary>
    /// Redraws the timer bar and text from startTimeProgress; the bar fill is the remaining
    /// fraction times 0.82, so 10 s gives 0.82 and 5 s gives 0.41. Below zero it handles a timeout:
    /// closes input, costs a life, restores 10 s and goes on through ShowOverGame with isTime true.
    /// </summary>
    private void ReSetTime()
    {
        float imageProgressBarRate = 0.82f;
        progress.GetComponent<Renderer>().material.SetFloat("_Progress", (startTimeProgress / 10f) * imageProgressBarRate);

        timeText.text = string.Format("{0}", startTimeProgress);
        if (startTimeProgress < 0)
        {
            isTouch = false;

            if (status == MINI_FARM.HARVEST)
            {
                MiniFarmData.HarvestCheckTimeOver();
            }

            // Restored before ShowOverGame so the next board's own ReSetTime call does not see the
            // timeout again.
            startTimeProgress = 10;

            HeartBreak();
            MiniFarmData.OverLife();

            isGameOver = MiniFarmData.IsGameOver();
            ShowOverGame(isGameOver, true);

            // Floats a failure text one unit above the heart icon.
            var item = BMPool.GetItem<MiniFarmTextWidget>("minifarmtext", this.transform);
            var pos = heart.transform.position;
            pos.y++;

            item.Init(false, false, pos);
            item.ShowTextInfo();
        }
    }

    /// <summary>
    /// Hides the result overlay (faded on restart, at once otherwise), refreshes life, score and
    /// timer, then starts the board coroutine. StartCoroutine runs a coroutine up to its first
    /// yield before returning, so on the first board the mole and chicken words are placed before
    /// ShowTutorial looks up the answer object.
    /// </summary>
    private void ShowMiniFarmBoard(bool isInit, bool isTime, bool isRestart)
    {
        if (isRestart)
        {
            minifarmover.DisableOver(true);
        }
        else
        {
            minifarmover.DisableOver(false);
        }

        ShowLife();
        ShowScore();
        ReSetTime();

        if (status == MINI_FARM.MOLE)
        {
            StartCoroutine(CoMoleBoard(isInit, isTime));
        }
        else if (status == MINI_FARM.EGG)
        {
            StartCoroutine(CoChickenBoard(isInit, isTime));
        }
        else if (status == MINI_FARM.HARVEST)
        {
            StartCoroutine(CoWagonBoard(isInit, isTime));
        }

         ShowTutorial();
    }

    /// <summary>
    /// A false isCheckHarvest means this board ended without CheckAnswer, so the wagon plays its
    /// wrong animation and waits 0.35 s before the next phrase.
    /// </summary>
    IEnumerator CoWagonBoard(bool isInit, bool isTime)
    {
        if (!isCheckHarvest)
        {
            wagon.CheckAnswer(false);
            yield return new WaitForSeconds(0.35f);
        }

        string boardAnswer = MiniFarmData.GetHarvestBoard();
        wagon.ShowHarvestBoard(boardAnswer);

        yield return new WaitForSeconds(0.3f);
        isCheckHarvest = false;

        SetTime(isTime);
    }

    /// <summary>
    /// Opens input; when isTime is set and the game is not paused, it starts the countdown by name,
    /// because Unity only stops a string-started coroutine through StopCoroutine with that same
    /// string. Without isTime it just redraws the timer.
    /// </summary>
    private void SetTime(bool isTime)
    {
        isTouch = true;
        if (isTime)
        {
            if (!isPause)
            {
                StartCoroutine("CoStartTimeSet");
            }
        }
        else
        {
            ReSetTime();
        }
    }

    /// <summary>
    /// On later boards the old moles are disabled and given 1 s before new words appear; input
    /// opens 0.5 s after they are placed.
    /// </summary>
    IEnumerator CoMoleBoard(bool isInit, bool isTime)
    {
        if (!isInit)
        {
            minifarmboard.Disable();
            yield return new WaitForSeconds(1f);
        }

        minifarmboard.gameObject.SetActive(true);

        string[] boardAnswer = MiniFarmData.GetMoleBoard();
        minifarmboard.ShowMoleBoard(boardAnswer);
        yield return new WaitForSeconds(0.5f);
        
        SetTime(isTime);
    }

    /// <summary>
    /// Words go to the chickens at once; on later boards input waits 1.7 s for them to move.
    /// </summary>
    IEnumerator CoChickenBoard(bool isInit, bool isTime)
    {
        string[] boardAnswer = MiniFarmData.GetEggBoard();

        chickenmove.gameObject.SetActive(true);
        chickenmove.MoveChicken(isInit,boardAnswer);
        
        if (!isInit)
        {
            yield return new WaitForSeconds(1.7f);
        }
        SetTime(isTime);
    }
    /// <summary>
    /// Judges the word through MiniFarmData, reports the result to the callback at once, plays mode
    /// feedback and hands off to CoCheckAnswer; obj is read only in mole mode.
    /// </summary>
    public void CheckAnswer(GameObject obj,string selectWord, System.Action<bool> callback)
    {
        isFirstPlay = false;

        Debug.Log("CheckAnswer");
        // Blocks further taps until the next board calls SetTime.
        isTouch = false;

        bool isAnswer = MiniFarmData.CheckAnswer(selectWord);

        if (callback != null)
        {
            callback(isAnswer);
        }


        if (status == MINI_FARM.MOLE)
        {
            // Puts the hammer 1.5 units above the tapped mole, in front at z -5.
            Vector3 pos = obj.transform.position;
            pos.y += 1.5f;
            pos.z = -5;
            hammer.transform.position = pos;
            StartCoroutine(CoHammer());
        }
        else if (status == MINI_FARM.HARVEST)
        {
            isCheckHarvest = true;
            wagon.CheckAnswer(isAnswer);
        }
        else
        {
            // Removes the looping tutorial hand that ShowTutorial starts in egg mode.
            HOTween.Kill(hand.transform);
            hand.gameObject.SetActive(false);
        }

        if (isAnswer)
        {
            BMSoundHelper.Play("miniV", false);
        }
        else
        {
            BMSoundHelper.Play("miniX", false);
        }

        // Read after MiniFarmData.CheckAnswer so it reflects the life or score just changed.
        isGameOver = MiniFarmData.IsGameOver();

        StartCoroutine(CoCheckAnswer(isGameOver,isAnswer));
    }

    /// <summary>
    /// Stops the countdown, breaks a heart on a wrong answer and waits for the feedback animation.
    /// For a correct harvest answer, 1.7 s here plus 0.5 s in CoShowOverGame means the next board
    /// starts 2.2 s after the tap.
    /// </summary>
    IEnumerator CoCheckAnswer(bool isGameOver, bool isAnswer)
    {
        StopCoroutine("CoStartTimeSet");

        if (!isAnswer)
        {
            HeartBreak();
        }


        if (status == MINI_FARM.MOLE)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else if (status == MINI_FARM.HARVEST)
        {
            if (isAnswer)
            {
                yield return new WaitForSeconds(1.7f);
            }
            else
            {
                yield return new WaitForSeconds(0.35f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        ShowOverGame(isGameOver, true);

    }

    private void ShowOverGame(bool isGameOver, bool isTime, bool isRestart = false)
    {
        StartCoroutine(CoShowOverGame(isGameOver, isTime, isRestart));
    }

    /// <summary>
    /// Waits one frame in mole mode or 0.5 s otherwise, then shows the next board or ends the run.
    /// On game over it clears the wagon phrase and shows the result overlay for 0.75 s, the length
    /// of its ShowOver animation. It then fades the overlay and opens MiniFarmOverPopup.
    /// </summary>
    IEnumerator CoShowOverGame(bool isGameOver, bool isTime, bool isRestart = false)
    {
        if (status == MINI_FARM.MOLE)
        {
            yield return null;   
        }
        else if (status == MINI_FARM.HARVEST)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (isGameOver)
        {
            if (status == MINI_FARM.HARVEST)
            {
                wagon.ShowHarvestBoard(string.Empty);
            }
            ShowLife();
            ShowScore();

            playScore = MiniFarmData.AnswerCount * point;
            playLife = MiniFarmData.Life; 

            minifarmover.ShowOver(false);
            BMSoundHelper.StopBGM(0,true);
            yield return new WaitForSeconds(0.75f);
            minifarmover.DisableOver(true);

            Scene.ShowPopup("MiniFarmOverPopup", null, OnCloseMiniFarmOveer);
        }
        else
        {
            isGameOver = false;
            startTimeProgress = 10;
            ShowMiniFarmBoard(false, isTime, isRestart);
        }
    }

    /// <summary>
    /// Refreshes coins, then acts on the popup result. NONE leaves for MainScene behind the dark
    /// block. CONTINUE refills life and shows a board with no countdown until the next answer.
    /// RESTART shows "Restart", resets the run and passes isRestart so the overlay fades out.
    /// </summary>
    private void OnCloseMiniFarmOveer(System.Object result)
    {
        Debug.Log("OnCloseMiniFarmOveer : " + result);
        Scene.SendMessage<MiniFarmSceneHandler>("DisplayMyCoin", null, SendMessageOptions.RequireReceiver);

        if ((MINI_FARM_CLOSE)result == MINI_FARM_CLOSE.NONE) // goto main
        {
            
            minifarmover.ShowBlock();
            Scene.ChangeTo("MainScene");
        }
        else if ((MINI_FARM_CLOSE)result == MINI_FARM_CLOSE.CONTINUE) //continue
        {
            isFirstPlay = true;
            BMSoundHelper.PlayBGM("bgmMini", 0);
            MiniFarmData.ResetLife();
            isGameOver = MiniFarmData.IsGameOver();
            ShowOverGame(isGameOver, false);
        }
        else if ((MINI_FARM_CLOSE)result == MINI_FARM_CLOSE.RESTART) //restart
        {
            minifarmover.ShowOver(true);
            isFirstPlay = true;
            BMSoundHelper.PlayBGM("bgmMini", 0);
            MiniFarmData.ReStart();
            isGameOver = MiniFarmData.IsGameOver();
            ShowOverGame(isGameOver, false, true);
        }
    }

    /// <summary>
    /// Takes 10/600 s off per frame, so a full countdown lasts 600 frames, which is 10 s only at 60
    /// fps. It resumes from the current value, so a pause keeps the time left; the ReSetTime after
    /// the loop is the call that sees a value below zero.
    /// </summary>
    IEnumerator CoStartTimeSet()
    {
        float frame = 600f;
        float imageProgressBarRate = 0.82f;

        var rate = 10f / frame;

        while (startTimeProgress > 0)
        {
            ReSetTime();
            yield return new WaitForEndOfFrame();
            startTimeProgress -= rate;
        }
        ReSetTime();

        StopCoroutine("CoStartTimeSet");
    }

    /// <summary>
    /// Pausing stops the countdown; unpausing restarts it only after the run's first answer and
    /// while a board accepts input. SetTime reads isPause, so a board shown while paused starts no
    /// timer.
    /// </summary>
    public void SetPause(bool _isPause)
    {
        if (_isPause)
        {
            StopCoroutine("CoStartTimeSet");
        }
        else
        {
            if (!isFirstPlay && isTouch)
            {
                StartCoroutine("CoStartTimeSet");
            }
        }

        this.isPause = _isPause;
    }

    IEnumerator CoShowScoreProgress(float beforeProgressRate, float progressRate, float imageProgressBarRate)
    {
        float frame = 30f;

        var startProgressRate = beforeProgressRate;

        var rate = (progressRate - beforeProgressRate) / frame;

        while (startProgressRate < progressRate)
        {
            scoreProgress.GetComponent<Renderer>().material.SetFloat("_Progress", (startProgressRate) * imageProgressBarRate);
            yield return new WaitForEndOfFrame();
            startProgressRate += rate;
        }
        scoreProgress.GetComponent<Renderer>().material.SetFloat("_Progress", (progressRate) * imageProgressBarRate);
    }

    void HeartBreak()
    {
        var item = BMPool.GetItem<HeartBrakeWidget>("effheartbrake", this.heart.transform);
        item.ShowHeartBreak();
    }

    /// <summary>
    /// Completing any running tween first makes each pulse start from scale one; it grows to 1.2
    /// and back over 0.3 s.
    /// </summary>
    void ScaleHeart()
    {
        Debug.Log("ScaleHeart");
        HOTween.Complete(this.lifebg.transform);

        var sequence = new Sequence(new SequenceParms());
        sequence.Append(HOTween.To(this.lifebg.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.2f)));
        sequence.Append(HOTween.To(this.lifebg.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one)));
        sequence.Play();
    }

    /// <summary>
    /// Shows the hammer for one second while its smash trigger plays.
    /// </summary>
    IEnumerator CoHammer()
    {
        Debug.Log("CoHammer");

        this.hammer.transform.gameObject.SetActive(true);
        hammer.SetTrigger("smash");
        yield return new WaitForSeconds(1.0f);
        Debug.Log("disable Hammer");
        this.hammer.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows each mode's hint once per device, tracked in PlayerPrefs under "Tutorial_" plus the
    /// mode name and saved before the hint. Mole mode parks the hammer over the mole at
    /// MiniFarmData.AnswerIdx. Egg mode loops a hand moving 0.7 units down onto the answer chicken
    /// each second. Harvest mode opens MiniFarmHowtoPopup.
    /// </summary>
    void ShowTutorial()
    {
        var key = "Tutorial_" + this.status.ToString();
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            if(status == MINI_FARM.MOLE)
            {
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.Save();
                var obj = this.minifarmboard.GetAnswerObject(MiniFarmData.AnswerIdx);
                Vector3 pos = obj.transform.position;
                pos.y += 1.5f;
                pos.z = -5;
                hammer.transform.position = pos;
                hammer.gameObject.SetActive(true);
            }
            else if (status == MINI_FARM.EGG)
            {

                HOTween.Kill(hand.transform);
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.Save();
                var obj = this.chickenmove.GetAnswerObject(MiniFarmData.AnswerIdx);
                Vector3 pos = obj.transform.position;
                pos.y += 5.5f;
                pos.z = -5;
                hand.transform.position = pos;
                pos.y -= 0.7f;
                HOTween.To(hand.transform, 1f, new TweenParms().Prop("position", pos).Loops(-1, LoopType.Restart));
                hand.gameObject.SetActive(true);
            }
            else if (status == MINI_FARM.HARVEST)
            {
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.Save();
                Scene.ShowPopup("MiniFarmHowtoPopup");
            }
        }
    }


}
