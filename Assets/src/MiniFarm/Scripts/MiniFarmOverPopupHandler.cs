/*
 * Shows the result screen after a mini farm round and pays out its coins. OnEnterPopup reads the
 * round status and logs a failure. SetDisplay then picks the title, icon and reward text from
 * MiniFarmData.Goal and AnswerCount and starts CoShowMiniFarmPopup, which pops the elements in one
 * after another. The claim, restart, close and video handlers share the isClaim flag, so only one
 * payout path runs at a time. Each path ends in ClosePopupAnimation, which shrinks the elements
 * through CloseMiniFarmPopup and then closes the popup with a MINI_FARM_CLOSE result.
 * isShowRewardBtn and mode are set before the show animation and must stay unchanged until the
 * close animation, so that both animate the same elements.
 */
using PriveLio;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MiniFarmOverPopupHandler : MonoBehaviour, IPopupWnd
{
    /// <summary>
    /// Background animation played when the popup opens, and on close only for the continue path.
    /// </summary>
    public CustomBgAnimation custombg;

    public TextMeshPro title;
    public TextMeshPro score;
    public TextMeshPro iconText;
    public tk2dSprite icon;
    public MyCoin mycoin;
    public TextMeshPro rewardText;
    public GameObject rewardIcon;
    public GameObject videoBtn;
    public GameObject rewardBadge;

    public GameObject nothanksBtn;
    public GameObject gameoverBtn;
    public GameObject restartBtn;
    public GameObject endgameBtn;
    public GameObject answerCheckBtn;

    /// <summary>
    /// Coins per correct answer; every payout here is AnswerCount times this value, so 7 answers
    /// give 14 coins.
    /// </summary>
    int rewardCoin = 2;
    /// <summary>
    /// Multiplier applied to the base payout when a video ad is watched after reaching the goal, so
    /// 20 base coins become 60.
    /// </summary>
    int videoRewardRate = 3;
    /// <summary>
    /// Coins granted by the plain claim path. SetDisplay sets it to AnswerCount * rewardCoin on
    /// every call, including when a continue offer is shown instead of coins.
    /// </summary>
    int miniFamCoin = 0;
    GameObject coinIcon;

    /// <summary>
    /// Guards against double taps. Claim, restart and video each set it and return early if it is
    /// already set; SetDisplay, a missing network and a cancelled ad clear it again.
    /// </summary>
    bool isClaim;
    /// <summary>
    /// Whether the video button is offered in this display pass. CoShowMiniFarmPopup and
    /// CloseMiniFarmPopup both branch on it, so they animate the same set of elements.
    /// </summary>
    bool isShowRewardBtn;
    bool isClick;
    /// <summary>
    /// Text of MiniFarmData.Status captured on entry. It is used in analytics events and compared
    /// with "HARVEST" to decide whether the answer check button is laid out and animated.
    /// </summary>
    string mode = string.Empty;

    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        // Captured first because SetDisplay's analytics and the show animation's layout both read
        // mode.
        mode = MiniFarmData.Status.ToString();
        ShowPopupAnimation();
        SetDwattinfo();
        SetDisplay(true);
    }

    /// <summary>
    /// Fills the popup for the current result and starts the show animation. isRewardOver is true
    /// on entry and false after No Thanks; false drops the video offer, so the failure branch falls
    /// back to the coin payout.
    /// </summary>
    void SetDisplay(bool isRewardOver)
    {
        isClick = false;
        isClaim = false;
        mycoin.DisplayCoin();
        if(isRewardOver)
        {
            // With an ad available, the No Thanks button is shown and the game over button moves
            // lower, from y -3.28 to about -5.16, to make room. Otherwise it stays at -3.28.
            if(PriveLio.Context.AdManager.IsPossibleToShowVideo())
            {
                DWATTHelper.logEvent("VideoAds", new object[] { "Show", "miniGameContinue" });
                isShowRewardBtn = true;
                nothanksBtn.SetActive(true);
                gameoverBtn.transform.localPosition = new Vector3(0.0f, -5.159997f, -0.1f);
            }
            else
            {
                nothanksBtn.SetActive(false);
                gameoverBtn.transform.localPosition = new Vector3(0.0f, -3.28f, -0.1f);
                isShowRewardBtn = false;
                DWATTHelper.logEvent("VideoAds", new object[] { "Hide", "miniGameContinue" });
            }
        }
        else
        {
            nothanksBtn.SetActive(false);
            gameoverBtn.transform.localPosition = new Vector3(0.0f, -3.28f, -0.1f);
            isShowRewardBtn = false;
        }
        // Goal reached: the icon shows the coin payout. For example, Goal 10 with 10 answers gives
        // reward 20, shown as x20, and the video path would pay 60.
        if(MiniFarmData.Goal == MiniFarmData.AnswerCount)
        {
            title.text = "Complete!";
            icon.SetSprite("img_coin_240_l");
            int reward = MiniFarmData.AnswerCount * rewardCoin;
            iconText.text = string.Format("x{0}", reward);
            rewardText.text = string.Format("<size=6>Get 60</size>", reward * videoRewardRate);
            rewardIcon.SetActive(true);
            rewardBadge.SetActive(true);
            coinIcon = icon.gameObject;
            miniFamCoin = reward;
            DWATTHelper.logEvent("minifarm", new object[] { "Heart", mode, MiniFarmData.UseLife.ToString() });
        }
        else
        {
            iconText.gameObject.SetActive(true);
            // Goal missed with an ad available: the popup offers a continue with extra hearts
            // instead of showing coins. miniFamCoin is still set below, so declining or closing
            // pays the partial coins.
            if(isShowRewardBtn)
            {
                icon.SetSprite("img_heart_l");
                iconText.text = string.Format("+3");
                rewardText.text = string.Format("Continue");
                rewardIcon.SetActive(false);
                rewardBadge.SetActive(false);
            }
            else
            {
                // Goal missed without an ad: partial coins are shown, so 4 answers give x8; with
                // zero answers the count text is hidden.
                coinIcon = icon.gameObject;
                icon.SetSprite("img_coin_240_l");
                if(MiniFarmData.AnswerCount > 0)
                {
                    int reward = MiniFarmData.AnswerCount * rewardCoin;
                    iconText.text = string.Format("x{0}", reward);
                }
                else
                {
                    iconText.gameObject.SetActive(false);
                }
            }
            miniFamCoin = MiniFarmData.AnswerCount * rewardCoin;
        }
        
        // Score is 10 points per correct answer, so 7 answers show 70.
        int scorePoint = 10;
        score.text = string.Format("Your score : {0}", scorePoint * MiniFarmData.AnswerCount);
        // Started only after the branches above, because the show animation reads isShowRewardBtn
        // set here.
        StartCoroutine(CoShowMiniFarmPopup());
    }

    public void OnLeavePopup()
    {

    }

    /// <summary>
    /// Plain claim: pays miniFamCoin and closes with MINI_FARM_CLOSE.NONE. The isClaim check makes
    /// repeated taps during the coin animation do nothing.
    /// </summary>
    public void OnClickClaim()
    {
        if (isClaim == true)
            return;

        isClaim = true;

        Scene.Lock();

        DWATTHelper.logEvent("minifarm", new object[] { "FirstClaim", mode, string.Format("{0}", (MiniFarmData.AnswerCount * rewardCoin)) });

        Debug.Log("OnClickClaim");

        BMSoundHelper.Play("btn_click");
        StartCoroutine(CoClaimClose(MINI_FARM_CLOSE.NONE));
    }

    /// <summary>
    /// Grants and saves the coins before animating them, then waits 1.5 seconds so the coin flight
    /// from the icon can play before the popup shrinks. With no coins it waits one frame and closes
    /// straight away. result is passed on to Scene.ClosePopup.
    /// </summary>
    IEnumerator CoClaimClose(MINI_FARM_CLOSE result)
    {
        if (miniFamCoin > 0)
        {
            Wallet.Gain("coin", miniFamCoin, "MINI_FARM_" + MiniFarmData.Status.ToString());
            Wallet.Save();

            Vector3 startPos = icon.gameObject.transform.position;
            Vector3 middlePos = new Vector3(startPos.x + 1.0f, startPos.y - 1.0f, startPos.z);
            mycoin.DisplayCoin(icon.gameObject, middlePos, coinCount: miniFamCoin, scale: 1.0f);
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return null;
        }

        ClosePopupAnimation("MiniFarmOverPopup", result, false);
        
    }

    /// <summary>
    /// Video payout after reaching the goal. The icon text switches to the tripled amount and
    /// pauses 0.3 seconds, then reward is granted under a separate source tag. Only reward is
    /// granted here, not miniFamCoin as well, so 10 answers pay 60 rather than 20 plus 60. The
    /// miniFamCoin check only decides whether there is anything to animate.
    /// </summary>
    IEnumerator CoRewardClaim(int reward)
    {
        if(miniFamCoin > 0)
        {
            iconText.text = string.Format("x{0}", reward);
            yield return new WaitForSeconds(0.3f);
            Wallet.Gain("coin", reward, "MINI_FARM_" + MiniFarmData.Status.ToString() + "_REWARD");
            Wallet.Save();
            Vector3 startPos = icon.transform.position;
            Vector3 middlePos = new Vector3(startPos.x + 1.0f, startPos.y + 1.0f, startPos.z);
            mycoin.DisplayCoin(icon.gameObject, middlePos, coinCount: reward, scale: 1.0f);
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return null;
        }
        ClosePopupAnimation("MiniFarmOverPopup", MINI_FARM_CLOSE.NONE, false);
    }

    /// <summary>
    /// Closing takes the claim path, so the coins are paid either way.
    /// </summary>
    public void OnClickClose()
    {
        OnClickClaim();
    }

    public void OnEscape()
    {
        OnClickClose();
    }

    /// <summary>
    /// Shares the isClaim guard with claim and restart, so the ad cannot start while a payout is
    /// running. ContinueClick is logged only when the goal was missed, the case where the ad buys a
    /// continue.
    /// </summary>
    void OnClickVideoAd()
    {
        if (isClaim == true)
            return;

        isClaim = true;

        BMSoundHelper.Play("btn_click");

        ShowVideoAd();

        if(MiniFarmData.Goal > MiniFarmData.AnswerCount)
        {
            DWATTHelper.logEvent("minifarm", new object[] { "ContinueClick", mode });
        }
    }

    void ShowVideoAd()
    {
        // Without a network an alert is shown and the guard is released, so the player can retry
        // or claim.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Scene.ShowPopup("AlertPopup", ALERT.NETWORK_FAIL);
            isClaim = false;
        }
        else
        {
            // Hidden while the ad runs so it cannot be tapped again; ShowVideoBtn brings it back
            // if the ad is cancelled.
            videoBtn.SetActive(false);
            PriveLio.Context.AdManager.ShowVideo("rvzone", (bool result) =>
            {
                DWATTHelper.logEvent("VideoAds", new object[] { "Impression", "miniGameContinue" });
                if (result)
                {
                    DWATTHelper.logEvent("VideoAds", new object[] { "Receive", "miniGameContinue" });
                    // A successful ad pays the tripled coins when the goal was reached. Otherwise
                    // it closes with MINI_FARM_CLOSE.CONTINUE and the background animation, and
                    // pays no coins here.
                    if(MiniFarmData.Goal == MiniFarmData.AnswerCount)
                    {
                        Scene.Lock();
                        int reward = MiniFarmData.AnswerCount * rewardCoin * videoRewardRate;
                        StartCoroutine(CoRewardClaim(reward));
                    }
                    else
                    {
                        DWATTHelper.logEvent("minifarm", new object[] { "ContinueReceive", mode });
                        ClosePopupAnimation("MiniFarmOverPopup", MINI_FARM_CLOSE.CONTINUE, true);
                    }
                    
                }
                else
                {
                    // Cancelled or failed ad: the guard is released and the button is offered
                    // again.
                    DWATTHelper.logEvent("VideoAds", new object[] { "Cancel", "miniGameContinue" });
                    ShowVideoBtn();
                }
            }, 0);
        }
    }

    /// <summary>
    /// Releases the isClaim guard and shows the video button again only if another ad can still be
    /// shown.
    /// </summary>
    void ShowVideoBtn()
    {
        isClaim = false;
        if (PriveLio.Context.AdManager.IsPossibleToShowVideo())
        {
            videoBtn.SetActive(true);
            DWATTHelper.logEvent("VideoAds", new object[] { "Show", "miniGameContinue" });
        }
        else
        {
            videoBtn.SetActive(false);
            DWATTHelper.logEvent("VideoAds", new object[] { "Hide", "miniGameContinue" });
        }
        

    }

    void ShowPopupAnimation()
    {
        StartCoroutine(custombg.CoShowPopupAnimation());
    }

    /// <summary>
    /// Starts the shrink tweens at once; the popup itself closes after the wait in
    /// CoClosePopupAnimation.
    /// </summary>
    void ClosePopupAnimation(string sceneName, object stat, bool isBgAni)
    {
        CloseMiniFarmPopup();
        StartCoroutine(CoClosePopupAnimation(sceneName, stat, isBgAni));
    }

    IEnumerator CoClosePopupAnimation(string sceneName, object stat, bool isBgAni)
    {
        if (isBgAni)
        {
            yield return StartCoroutine(custombg.CoClosePopupAnimation());
        }
        else
        {
            // Matches the 0.25 second length of the shrink tweens, so the popup closes once they
            // finish.
            yield return new WaitForSeconds(0.25f);
        }
        Scene.ClosePopup(sceneName, stat);
    }

    IEnumerator CoShowMiniFarmPopup()
    {
        // Pending tweens are completed first, so a second run, as after No Thanks, does not
        // compete with tweens still running from the close animation.
        HOTween.Complete(title.transform);
        HOTween.Complete(score.transform);
        HOTween.Complete(icon.transform);
        HOTween.Complete(videoBtn.transform);
        HOTween.Complete(nothanksBtn.transform);
        HOTween.Complete(restartBtn.transform);
        HOTween.Complete(endgameBtn.transform);
        HOTween.Complete(answerCheckBtn.transform);

        // Every element starts at zero scale. After a 0.5 second pause, each one pops in 0.25
        // seconds after the previous one.
        title.transform.localScale = Vector3.zero;
        score.transform.localScale = Vector3.zero;
        icon.transform.localScale = Vector3.zero;
        videoBtn.transform.localScale = Vector3.zero;
        nothanksBtn.transform.localScale = Vector3.zero;
        restartBtn.transform.localScale = Vector3.zero;
        endgameBtn.transform.localScale = Vector3.zero;
        answerCheckBtn.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.5f);

        HOTween.To(title.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.25f);
        HOTween.To(score.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.25f);
        HOTween.To(icon.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        if(isShowRewardBtn)
        {
            yield return new WaitForSeconds(0.25f);
            videoBtn.SetActive(true);
            HOTween.To(videoBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            // Goal reached: the video offer comes with the restart and end buttons. HARVEST adds
            // the answer check button, so three buttons sit at x -3, 0 and 3 instead of two at -2
            // and 2.
            if(MiniFarmData.Goal == MiniFarmData.AnswerCount)
            {
                if (mode == "HARVEST")
                {
                    restartBtn.transform.localPosition = new Vector3(-3.0f, 0.0f, -0.1f);
                    endgameBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
                    answerCheckBtn.transform.localPosition = new Vector3(3.0f, 0.0f, -0.1f);
                }
                else
                {
                    restartBtn.transform.localPosition = new Vector3(-2.0f, 0.0f, -0.1f);
                    endgameBtn.transform.localPosition = new Vector3(2.0f, 0.0f, -0.1f);
                }
                yield return new WaitForSeconds(0.25f);
                HOTween.To(restartBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
                yield return new WaitForSeconds(0.25f);
                HOTween.To(endgameBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
                if (mode == "HARVEST")
                {
                    yield return new WaitForSeconds(0.25f);
                    HOTween.To(answerCheckBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
                }
            }
            else
            {
                // Goal missed: No Thanks appears 1.5 seconds after the continue offer, and the
                // restart and end buttons are not shown in this pass.
                yield return new WaitForSeconds(1.5f);
                HOTween.To(nothanksBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            }
        }
        else
        {
            // No video offer: the video and No Thanks buttons stay at zero scale. Only the restart
            // and end buttons pop in, plus answer check for HARVEST.
            if (mode == "HARVEST")
            {
                restartBtn.transform.localPosition = new Vector3(-3.0f, 0.0f, -0.1f);
                endgameBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
                answerCheckBtn.transform.localPosition = new Vector3(3.0f, 0.0f, -0.1f);
            }
            else
            {
                restartBtn.transform.localPosition = new Vector3(-2.0f, 0.0f, -0.1f);
                endgameBtn.transform.localPosition = new Vector3(2.0f, 0.0f, -0.1f);
            }
            yield return new WaitForSeconds(0.25f);
            HOTween.To(restartBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.25f);
            HOTween.To(endgameBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            if (mode == "HARVEST")
            {
                yield return new WaitForSeconds(0.25f);
                HOTween.To(answerCheckBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            }
        }
    }

    /// <summary>
    /// Shrinks the elements to zero in parallel over 0.25 seconds. It takes the same branches as
    /// CoShowMiniFarmPopup, so only the elements that were shown are animated, and it sets the
    /// positions again so the layout matches the mode.
    /// </summary>
    void CloseMiniFarmPopup()
    {
        HOTween.Complete(title.transform);
        HOTween.Complete(score.transform);
        HOTween.Complete(icon.transform);
        HOTween.Complete(videoBtn.transform);
        HOTween.Complete(nothanksBtn.transform);
        HOTween.Complete(restartBtn.transform);
        HOTween.Complete(endgameBtn.transform);
        HOTween.Complete(answerCheckBtn.transform);

        HOTween.To(title.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
        HOTween.To(score.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
        HOTween.To(icon.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
        if (isShowRewardBtn)
        {
            videoBtn.SetActive(true);
            HOTween.To(videoBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
            if (MiniFarmData.Goal == MiniFarmData.AnswerCount)
            {
                if(mode == "HARVEST")
                {
                    restartBtn.transform.localPosition = new Vector3(-3.0f, 0.0f, -0.1f);
                    endgameBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
                    answerCheckBtn.transform.localPosition = new Vector3(3.0f, 0.0f, -0.1f);
                }
                else
                {
                    restartBtn.transform.localPosition = new Vector3(-2.0f, 0.0f, -0.1f);
                    endgameBtn.transform.localPosition = new Vector3(2.0f, 0.0f, -0.1f);
                }
                
                HOTween.To(restartBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
                HOTween.To(endgameBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
                if(mode == "HARVEST")
                {
                    HOTween.To(answerCheckBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
                }
            }
            else
            {
                HOTween.To(nothanksBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
            }
        }
        else
        {
            if (mode == "HARVEST")
            {
                restartBtn.transform.localPosition = new Vector3(-3.0f, 0.0f, -0.1f);
                endgameBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
                answerCheckBtn.transform.localPosition = new Vector3(3.0f, 0.0f, -0.1f);
            }
            else
            {
                restartBtn.transform.localPosition = new Vector3(-2.0f, 0.0f, -0.1f);
                endgameBtn.transform.localPosition = new Vector3(2.0f, 0.0f, -0.1f);
            }
            HOTween.To(restartBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
            HOTween.To(endgameBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
            if (mode == "HARVEST")
            {
                HOTween.To(answerCheckBtn.gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
            }
        }
    }

    /// <summary>
    /// Logs a Fail event once per entry when fewer answers than the goal were given.
    /// </summary>
    void SetDwattinfo()
    {
        if(MiniFarmData.Goal > MiniFarmData.AnswerCount)
        {
            DWATTHelper.logEvent("minifarm", new object[] { "Fail", mode });
        }
    }

    /// <summary>
    /// Opens the review popup over this one without touching the isClaim guard or any payout.
    /// </summary>
    void OnClickCheckAnswer()
    {
        BMSoundHelper.Play("btn_click");
        Scene.ShowPopup("MiniFarmReviewPopup");
    }

    void OnClickNoThanks()
    {
        BMSoundHelper.Play("btn_click");
        StartCoroutine(CoNothanks());
    }

    /// <summary>
    /// Shrinks the current contents and waits the 0.25 second tween length. It then rebuilds with
    /// isRewardOver false, so the continue offer is replaced by the coin payout and the restart and
    /// end buttons.
    /// </summary>
    IEnumerator CoNothanks()
    {
        CloseMiniFarmPopup();
        yield return new WaitForSeconds(0.25f);
        SetDisplay(false);
        StartCoroutine(CoShowMiniFarmPopup());
    }

    /// <summary>
    /// Same as OnClickClaim, including its guard and analytics, but passes MINI_FARM_CLOSE.RESTART
    /// to Scene.ClosePopup instead of NONE.
    /// </summary>
    void OnClickRestart()
    {
        if (isClaim == true)
            return;

        isClaim = true;

        Scene.Lock();

        DWATTHelper.logEvent("minifarm", new object[] { "FirstClaim", mode, string.Format("{0}", (MiniFarmData.AnswerCount * rewardCoin)) });

        Debug.Log("OnClickClaim_RESTART");

        BMSoundHelper.Play("btn_click");
        StartCoroutine(CoClaimClose(MINI_FARM_CLOSE.RESTART));
    }
}
