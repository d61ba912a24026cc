/*
 * Runs a daily prize wheel popup. Entering the popup lays the item objects out around the wheel,
 * records today's date and plays the background show animation. The stop button starts an endless
 * spin tween and picks the prize from tables weighted by coin balance. A coroutine then stops the
 * tween and eases the wheel onto that prize's slot. When the wheel settles, the prize goes into
 * the Wallet, a reward animation plays, and the player is offered one extra spin through a
 * rewarded video or shown a closing message. The isShownVideoad flag links these stages: it
 * switches the rate table and makes the next finish close the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

using PriveLio.Context;
using TMPro;
using UnityEngine.UI;

public class DailyWheelPopupHandleer : MonoBehaviour, IPopupWnd {
    public GameObject[] items;
    public MyCoin mycoin;
    public Transform wheel;
    public GameObject stopBtn;
    public GameObject closeBtn;
    public GameObject topCloseBtn;

    public GameObject rewardBtn;
    public GameObject rewardItemList;
    public GameObject wheelHover;

    public CustomBgAnimation custombg;

    public TextMeshPro description;
    public GameObject shine;

    private DateTime rewardTime = new DateTime();

    private List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Holds the same objects as itemList in reverse order; GetRandomElement scans it to find the
    /// slot under the wheel's current angle.
    /// </summary>
    private List<GameObject> reverseItemList = new List<GameObject>();

    /// <summary>
    /// _Friction is the exponent of the ease-out curve in UpdateRotation, and _TotalTime is the
    /// stopping duration in seconds; with _SpeedUpTime at 0 the whole duration is deceleration.
    /// </summary>
    private float _Friction = 2f;
    private float _SpeedUpTime = 0f;
    private float _TotalTime = 3f;

    private const int MAX_COUNT = 5;

    private int mForceReward = -1;

    private string pickItemName = string.Empty;
    private string rewardItem = "coin";

    private bool isShownVideoad = false;

    private Color descriptionClr = Color.white;

    /// <summary>
    /// Holds one row of cumulative thresholds per coin rank, filled by SetItemRate and indexed by
    /// GetCoinRank's result.
    /// </summary>
    private List<int[]> itemRateList = new List<int[]>();

    private bool finished = false;
    /// <summary>
    /// Looping spin tween started by SetDailySpinState; it is killed before the easing stop takes
    /// over, and when the object is disabled, so it does not keep turning the wheel.
    /// </summary>
    private Tweener tweener;

    private int rewardCount;

    void Update() {
    
    }

    private void OnDisable() {
        if (tweener != null && !tweener.destroyed) {
            tweener.Kill();
            tweener = null;
        }
    }


    public void DoDataExchange() {

    }

    public void OnEnterPopup(object param) {
        Debugger.Assert(param != null, "DailySpinPopup param is null");
        mycoin.DisplayCoin();

        isShownVideoad = false;

        rewardBtn.SetActive(false);
        topCloseBtn.SetActive(true);
        closeBtn.SetActive(false);
        stopBtn.SetActive(true);
        wheelHover.SetActive(false);

        // The color is captured before Reset sets the description's alpha to 0, so DiscriptionAni
        // later fades toward the original tint.
        descriptionClr = description.color;
        Reset();
        SetRewardBonusTime();

        ShowPopupAnimation();        
    }

    public void OnLeavePopup() { }

    private void Reset() {

        shine.SetActive(false);
       
        var color = description.color;
        color.a = 0f;
        description.color = color;

        pickItemName = string.Empty;

        SetItem();
        SetItemRate();
    }

    /// <summary>
    /// Places items clockwise from the top on a circle of radius 3.1, each rotated to face outward;
    /// with 8 items the step is 45 degrees, so item 2 sits at (3.1, 0) turned -90 degrees.
    /// </summary>
    private void SetItem() {
        itemList = new List<GameObject>(items);

        for (int i = itemList.Count - 1; i > -1; i--) {
            reverseItemList.Add(itemList[i]);
        }

        float offset = 3.1f;
        float angle = 360f / itemList.Count;
        for (int i = 0; i < itemList.Count; i++) {
            float rad = angle * i * Mathf.PI / 180;
            float posy = Mathf.Cos(rad) * offset;
            float posx = Mathf.Sin(rad) * offset;
            itemList[i].transform.localPosition = new Vector3(posx, posy, -1);
            itemList[i].transform.localEulerAngles = Vector3.forward * -angle*i;
        }
    }

    /// <summary>
    /// Picks the prize name and finds the slot under the wheel's current angle. It then walks
    /// backward through itemList with wraparound and stops at the first slot named like the prize
    /// once at least three steps are taken, so the wheel passes several slots before landing. The
    /// angle is that index times the integer slot width: index 3 of 8 gives 135 degrees.
    /// </summary>
    private int GetRandomElement(ref int ElementIdx, out float Angle) {
        string rewardItem = GetRandomItem();

        float wheelAngle = wheel.transform.localRotation.eulerAngles.z;
        float halfItemAngle = (360f / itemList.Count) / 2;
        int idx = 0;

        for (int i = 0; i < reverseItemList.Count; ++i) {
            // Matches the item whose slot, its z angle plus or minus half a slot width, contains
            // the wheel angle; with no match idx stays 0.
            if(reverseItemList[i].transform.localEulerAngles.z - halfItemAngle < wheelAngle) {
                if(reverseItemList[i].transform.localEulerAngles.z + halfItemAngle > wheelAngle) {
                    idx = i;
                    break;
                }
            }
        }

        int cnt = 0;
        int _idx = idx;
        pickItemName = rewardItem;

        bool check = true;
        int findResult = 0;

        while(check == true) {
            if(cnt > 2 && rewardItem == itemList[_idx].name) {
                check = false;
                findResult = _idx;
            }

            if(_idx == 0) {
                _idx = itemList.Count - 1;
            } else {
                _idx = _idx - 1;
            }
            cnt = cnt + 1;
        }
        
        int angle = 360 / itemList.Count;
        Angle = findResult * angle;

        return findResult;
    }


    /// <summary>
    /// Runs the stop sequence: it lets the wheel spin freely for half a second, kills the loop
    /// tween, eases to ElementAngle and runs callback half a second after the wheel settles.
    /// </summary>
    private IEnumerator CoPlay( int TargetElementIdx, float ElementAngle, System.Action callback = null ) {
        yield return new WaitForSeconds( 0.5f );
       
        if( tweener != null && !tweener.destroyed )
        {
            tweener.Kill();
            tweener = null;
        }

        var InitialAngle = wheel.transform.eulerAngles.z;
        if( InitialAngle < 0 )
        {
            InitialAngle = 360f + InitialAngle;
        }
        // DeltaAngle gives the shortest signed gap in -180..180, and adding 720 or 360 makes the
        // turn 360 to 720 degrees: from 200 to 45 the gap is -155, giving 565; from 100 to 135 it
        // is 35, giving 395.
        var totalRotation = Mathf.DeltaAngle( InitialAngle, ElementAngle );
        if( totalRotation < 0 )
        {
            totalRotation += 720f;
        }
        else
        {
            totalRotation += 360f;
        }
        
        var initialTime = Time.time;
        var centerTime = _SpeedUpTime;
        
        // UpdateRotation is called once per frame until it reports that the final angle is
        // reached.
        while( true )
        {
            finished = UpdateRotation( InitialAngle, totalRotation, initialTime, centerTime);
            if (finished) break;

            yield return null;
        }
        
        yield return new WaitForSeconds( 0.5f );
        
        if( callback != null )
        {
            callback();
        }
    }
    
    /// <summary>
    /// Chooses the prize and its angle at once, while the spin tween is still looping, and hands
    /// FinishAnimation to CoPlay as the completion step.
    /// </summary>
    [ContextMenu( "Test Play" )]
    public void StartRound() {
        float angle = 0.0f;

        GetRandomElement(ref mForceReward, out angle);

        StartCoroutine(CoPlay(mForceReward, angle, FinishAnimation));
    }

    /// <summary>
    /// Maps elapsed time to an ease-out curve. With _SpeedUpTime 0 the split terms become 0 and 1,
    /// so progress is 1 - (1 - t)^_Friction over _TotalTime. At 1.5 of 3 seconds t is 0.5, and the
    /// wheel has covered 75 percent of totalRotation.
    /// </summary>
    private bool UpdateRotation(float initialAngle, float totalRotation, float initialTime, float speedUpTime) {
        var elapsedTime = Time.time - initialTime;
        var progress = Mathf.Clamp01(elapsedTime / _TotalTime);
        var timeBeforeNormalRotationSpeed = speedUpTime / _TotalTime;
        
        // 가속구간 계산
        var timeInNormalSpeedCycle = 1f - timeBeforeNormalRotationSpeed;
        var overNormalRotationTime = (progress - timeBeforeNormalRotationSpeed) / timeInNormalSpeedCycle;
        progress = 1f - Mathf.Pow( ( 1f - overNormalRotationTime ), _Friction );
        progress = ( progress * timeInNormalSpeedCycle ) + timeBeforeNormalRotationSpeed;

        var targetAngle = initialAngle + ( progress * totalRotation );

        // Bound the angle between 359 and 360
        if( Mathf.Abs( targetAngle - ( initialAngle + totalRotation ) ) < 1f )
        {
            // Within a degree of the end, the wheel snaps to the exact target and the move is
            // reported finished, so the slow last frames of the flattening curve are skipped.
            targetAngle = initialAngle + totalRotation;
            progress = 1f;
        }        
        
        wheel.rotation = Quaternion.Euler( 0, 0, targetAngle );
        

        return progress >= 1f;
    }

    /// <summary>
    /// Turns the picked name into a Wallet item and count: "coin30" becomes item "coin" with 30 by
    /// stripping the prefix, and any other name such as "hint" is granted once.
    /// </summary>
    private void FinishAnimation() {
        mForceReward = -1;

        rewardCount = 0;
        rewardItem = pickItemName;

        if (pickItemName.Contains("coin")) {
            rewardItem = "coin";
            rewardCount = Convert.ToInt32(pickItemName.Replace("coin", string.Empty));
        } else {
            rewardCount = 1;
        }


        StartCoroutine(CoFinishAnimation());        
    }

    /// <summary>
    /// Grants and saves the prize first, then plays the reveal. Coin prizes use the coin image and
    /// fade the flying object into the coin display; other items use an image named img_ plus the
    /// item name. After a further 1.5 seconds it hands over to CloseRewardItem.
    /// </summary>
    private IEnumerator CoFinishAnimation() {
        Wallet.Gain(rewardItem, rewardCount, "DAILY_WHEEL");
        Wallet.Save();

        wheelHover.SetActive(true);
        this.description.transform.localPosition = new Vector3(0, 2.47f, -1);
        this.description.text = "Your Reward";        
        DiscriptionAni(true);

        shine.SetActive(true);
        BMSoundHelper.Play("rewardGet", false, 1);

        Vector3 rewardListPos = rewardItemList.transform.position;

        if (rewardItem == "coin") {
            MoveCoin mc = mycoin.PutItemAnimation(rewardListPos, rewardListPos, rewardListPos, "img_coin_l", rewardCount, Vector3.zero);

            yield return new WaitForSeconds(1f);

            if(mc != null) {
                mc.FadeOut();

                Vector3 pos = mc.transform.position;
                Vector3 imagPos = new Vector3(pos.x + 1f, pos.y + 1f, pos.z);                
                mycoin.DisplayCoin(mc.gameObject, imagPos, 5, 1);
            }

        } else {
            MoveCoin mc = mycoin.PutItemAnimation(rewardListPos, rewardListPos, rewardListPos, string.Format("img_{0}", rewardItem), rewardCount, Vector3.zero);


            yield return new WaitForSeconds(1f);

            if (mc != null) {
                Vector3 pos = mc.transform.position;
                Vector3 imagPos = new Vector3(pos.x + 1f, pos.y + 1f, pos.z);         
                mycoin.DisplaySpecialCoin(mc, imagPos);                        
            }
        }

        shine.SetActive(false);
        DiscriptionAni(false);

        yield return new WaitForSeconds(1.5f);
        CloseRewardItem();
    }

    /// <summary>
    /// Decides what follows a prize. If the video spin was already used, the popup closes.
    /// Otherwise a rewarded video is offered when the ad manager reports one available; if not, the
    /// player is told to return tomorrow and given the close button.
    /// </summary>
    private void CloseRewardItem() {
        topCloseBtn.SetActive(true);
        description.transform.localPosition = new Vector3(0, 0, -1);

        if (isShownVideoad == true) {
            ClosePopupAnimation("DailyWheelPopup", null);

        } else if (isShownVideoad == false) {
            if (AdManager.IsPossibleToShowVideo() == true) {
                DWATTHelper.logEvent("VideoAds", "Show", "dailySpin");
                StartCoroutine(CoRetryWheel());

            } else {
                DWATTHelper.logEvent("VideoAds", "Hide", "dailySpin");

                this.description.text = "Come back tomorrow to spin again!";
                DiscriptionAni(true);
                closeBtn.SetActive(true);
            }                        
        }
    }

    /// <summary>
    /// Offers the video spin. It swaps the stop button for the reward button and sets
    /// isShownVideoad, which selects rate row 5 in GetCoinRank and makes the next CloseRewardItem
    /// close the popup. Then it resets the wheel items.
    /// </summary>
    private IEnumerator CoRetryWheel() {        
        this.description.text = "Watch a video to spin again!";
        DiscriptionAni(true);

        yield return new WaitForSeconds(1f);
        DiscriptionAni(false);

        yield return new WaitForSeconds(0.5f);

        wheelHover.SetActive(false);
        rewardBtn.SetActive(true);
        stopBtn.SetActive(false);
        closeBtn.SetActive(false);
        isShownVideoad = true;

        Reset();
    }

    private void OnClosePopup() {
        BMSoundHelper.Play("btn_click", false, 1);
        ClosePopupAnimation("DailyWheelPopup");
    }

    /// <summary>
    /// Order matters: SetDailySpinState resets the wheel to zero and starts the loop before
    /// StartRound reads the wheel angle, so the slot search starts from the freshly reset rotation.
    /// </summary>
    private void OnClickStop() {
        BMSoundHelper.Play("btn_click", false, 1);
        topCloseBtn.SetActive(false);

        BMSoundHelper.Play("rewardSpin", false, 1);

        SetDailySpinState();
        StartRound();

        stopBtn.SetActive(false);
    }

    /// <summary>
    /// Shows a rewarded video only when a network is reachable. A completed view runs the same path
    /// as the stop button; a cancelled one hides the reward button and shows the close button.
    /// </summary>
    private void OnClickVideo() {
        BMSoundHelper.Play("btn_click", false, 1);
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Scene.ShowPopup("AlertPopup", ALERT.NETWORK_FAIL);
        } else {
            AdManager.ShowVideo("rvzone", result => {
                DWATTHelper.logEvent("VideoAds", "Impression", "dailySpin");

                if (result == true) {
                    DWATTHelper.logEvent("VideoAds", "Receive", "dailySpin");

                    OnClickStop();
                    rewardBtn.SetActive(false);

                } else {
                    DWATTHelper.logEvent("VideoAds", "Cancel", "dailySpin");

                    rewardBtn.SetActive(false);
                    closeBtn.SetActive(true);
                }
            });
        }
    }
    
    /// <summary>
    /// Starts the free spin: from identity the wheel tweens a full 360 degrees every half second,
    /// linear and restarting forever, until CoPlay or OnDisable kills it.
    /// </summary>
    private void SetDailySpinState() {
        if (tweener != null && !tweener.destroyed) {
            tweener.Kill();
            tweener = null;
        }

        wheel.transform.localRotation = Quaternion.identity;

        TweenParms param =
            new TweenParms().Prop("localRotation",
            new PlugQuaternion(new Vector3(0, 0, 360), EaseType.Linear, false).Beyond360()).Loops(-1, LoopType.Restart);

        tweener = HOTween.To(wheel.transform, 0.5f, param);
    }

    private string GetRandomItem() {        
        int rank = GetCoinRank();
        string item = GetItemRank(rank);

        return item;
    }

    /// <summary>
    /// Stores today's date with the time fixed at midnight under DAILY_BONUS_TIME, so a visit at
    /// 15:40 stores that day at 00:00:00.
    /// </summary>
    private void SetRewardBonusTime() {
        PushAlarm.PushSpin();
        DateTime now = DateTime.Now;
        PlayerPrefs.SetString("DAILY_BONUS_TIME", now.ToString("yyyy/MM/dd 00:00:00"));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Selects the rate row: row 4 until pack 6 is cleared, row 5 for the video spin, and otherwise
    /// by coin balance, so 250 coins gives row 1 while 2000 or more keeps row 5.
    /// </summary>
    private int GetCoinRank() {
        var coin = Wallet.GetItemCount("coin");
        int rank = 5;
                
        if (CrossWordData.IsPackClear(6) == false) {
            return 4;
        }


        if (isShownVideoad == false) {
            if (coin < 100) {
                rank = 0;
            } else if (coin < 400) {
                rank = 1;
            } else if (coin < 1100) {
                rank = 2;
            } else if (coin < 2000) {
                rank = 3;
            } else if (coin < 2000) {
                rank = 4;
            }
        } else {
            rank = 5;
        }

        return rank;
    }

    /// <summary>
    /// Rolls 0 to 99 and returns the first item whose cumulative threshold exceeds the roll; with
    /// row 1, a roll of 35 fails 0 and 20 but passes 50, giving coin30. Each item's chance is the
    /// gap to the previous threshold, so a repeated value gives that item no chance.
    /// </summary>
    private string GetItemRank(int coinRank) {        
        int rate = UnityEngine.Random.Range(0, 100);                       
        int rankNum = 0;
        string[] itemList = new string[] { "coin10", "coin20", "coin30", "coin50", "hint", "pick", "drops" };         
        int[] rankList = itemRateList[coinRank];

        if (rate < rankList[0]) {
            rankNum = 0;
        } else if (rate < rankList[1]) {
            rankNum = 1;
        } else if (rate < rankList[2]) {
            rankNum = 2;
        } else if (rate < rankList[3]) {
            rankNum = 3;
        } else if (rate < rankList[4]) {
            rankNum = 4;
        } else if (rate < rankList[5]) {
            rankNum = 5;
        } else if (rate < rankList[6]) {
            rankNum = 6;
        } else {
            rankNum = 7;
        }
                          
        return itemList[rankNum];
    }

    /// <summary>
    /// Row order matches GetCoinRank's ranks 0 to 5. Row 4, for example, gives coin10 10, coin20
    /// 50, coin30 25, coin50 10 and hint 5 percent, and its trailing zeros leave pick and drops
    /// out.
    /// </summary>
    private void SetItemRate() {
        // 10, 20, 30, 50, hint, pick, drops
        itemRateList.Add(new int[] { 0, 0, 40, 60, 80, 90, 100 });

        itemRateList.Add(new int[] { 0, 20, 50, 80, 90, 95, 100 });

        itemRateList.Add(new int[] { 0, 30, 60, 80, 90, 95, 100 });

        itemRateList.Add(new int[] { 10, 50, 75, 85, 90, 95, 100 });

        itemRateList.Add(new int[] { 10, 60, 85, 95, 100 ,0, 0});

        itemRateList.Add(new int[] { 0, 10, 40, 70, 80, 90, 100 });
    }


    private void ShowPopupAnimation() {
        StartCoroutine(custombg.CoShowPopupAnimation());
    }

    private void ClosePopupAnimation(string sceneName, object stat = null) {
        StartCoroutine(CoClosePopupAnimation(sceneName, stat));
    }

    /// <summary>
    /// Waits for the background close animation to finish before asking the scene to close the
    /// popup.
    /// </summary>
    private IEnumerator CoClosePopupAnimation(string sceneName, object stat) {
        yield return StartCoroutine(custombg.CoClosePopupAnimation());
        Scene.ClosePopup(sceneName, stat);
    }

    /// <summary>
    /// Fades the description in or out over half a second: the text is set to the starting alpha at
    /// once, and descriptionClr is left holding the target alpha that the tween reads.
    /// </summary>
    private void DiscriptionAni(bool isActive) {
        if(isActive == true) {
            descriptionClr.a = 0f;
            this.description.color = descriptionClr;
            descriptionClr.a = 1f;
        } else {
            descriptionClr.a = 1f;
            this.description.color = descriptionClr;
            descriptionClr.a = 0f;
        }        

        HOTween.To(description, 0.5f, new TweenParms().Prop("color", descriptionClr));
    }
}
