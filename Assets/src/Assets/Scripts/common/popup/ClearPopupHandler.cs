/*
 * Runs the level-clear screen. It counts the cleared levels in the current pack, shows points and
 * pack progress, plays a timed sequence of tweens, and then lets the player go on or collect a
 * pack reward. OnEnterPopup fills allpoint, currentPoint, clearlevel, packLen, isCollect and
 * bonusWordCount, then calls SaveNextLevel and starts CoClearAnimation, which reads that state.
 * CoPoint and CoProgress animate the score and the progress bar. When the pack is finished, the
 * animation stores the reward object in mc, and Next runs CoCollect, which grants the reward and
 * closes with CLEAR.PACK. Otherwise Next closes with CLEAR.NONE.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;
using Holoville.HOTween;

public class ClearPopupHandler : MonoBehaviour, IPopupWnd
{
	public CustomBgAnimation	customBg;
	public MyCoin mycoin;
	public TextMeshPro			title;
	public TextMeshPro 			levelcomplete;
	public TextMeshPro 			point;
	public TextMeshPro 			progressText;
	public GameObject			progressObj;
	public GameObject 			nextBtn;
	public GameObject			progress;
	public TextMeshPro 			nextBtnText;
	public BonusWord			bonusWord;
	public GameObject bonuswordbg;
	public tk2dSprite giftboxTop;
	public tk2dSprite giftbox;
	public Animator sunPointBg;
	public GameObject pointText;
	public GameObject pointText2;
	public tk2dSlicedSprite progressbg;
	public Animator giftboxAni;
	public GameObject giftflare;
	
	private int allpoint;
	private int currentPoint;
	private int clearlevel;
	private int packLen;
	private string packName = string.Empty;
	private int bonusWordCount;
	/// <summary>
	/// Fraction of the bar image that a full pack fills; the pack fraction is multiplied by it
	/// before being written to the shader's _Progress, so 5 of 10 levels gives 0.41.
	/// </summary>
	private float imageProgressBarRate = 0.82f;
	private bool isCollect;
	private int collectCoin = 25;
	/// <summary>
	/// Reward item created by the collect branch of CoClearAnimation; CoCollect grants the reward
	/// only while this is set.
	/// </summary>
	private MoveCoin mc;
	//===============================================================
	#region IPopupWnd member method
	
	public void DoDataExchange()
	{ 
	}
	
	public void OnEnterPopup(System.Object param)
	{
		// Cleared on every entry so that a reward object left from an earlier showing cannot be
		// collected again.
		mc = null;

		mycoin.DisplayCoin();
		
		int packIdx = CrossWordGameData.GetCurrentPackIdx();
		int levelIdx = CrossWordGameData.GetCurrentLevelIdx();
		levelcomplete.text = string.Format("Level {0} complete", CrossWordGameData.GetCurrentTotalLevel());
		
		
		Data.Pack pack = CrossWordData.GetPack(packIdx);
		clearlevel = 0;
		packLen = pack.levels.Length;
		packName = CrossWordData.GetPackName(packIdx);
		
		
		// Levels with a positive recorded point count as cleared; the not-yet-shown path treats
		// clearlevel - 1 as the count before this clear.
		for( int i = 0; i < pack.levels.Length; i++ )
		{
			if( pack.levels[i].record.point > 0 )
			{
				clearlevel++;
			}
		}
		
		
		allpoint = CrossWordData.GetAllMyPoint();
		currentPoint = CrossWordGameData.GetCurrentPoint();
		bool shown = false;
		isCollect = false;
		bonusWord.gameObject.SetActive(false);
		
		// A repeat showing displays final values at once and never sets isCollect, so the pack
		// reward is offered only on the first showing.
		if (CrossWordGameData.IsShownClearPopup ())
		{
			shown = true;
			point.text = string.Format ("{0}", allpoint);
			progressText.text = string.Format ("{0} {1}/{2}", packName, clearlevel, packLen);
			nextBtnText.text = "NEXT";
		}
		else
		{
			// Starts from the score before this level, for example 300 - 40 = 260, and CoPoint
			// counts it up to allpoint.
			point.text = string.Format ("{0}", allpoint - currentPoint);
			progressText.text = string.Format ("{0} {1}/{2}", packName, clearlevel - 1, packLen);
			
			// For example, clearlevel 4 of packLen 10 gives 3/10 = 0.3, written to the shader as
			// 0.3 * 0.82 = 0.246.
			float progressRate = (float)(clearlevel - 1)/ (float)packLen;
			progress.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Progress", progressRate * imageProgressBarRate);
			
			// The pack has just been completed, so Next becomes a collect button.
			if (clearlevel == packLen)
			{
				isCollect = true;
				nextBtnText.text = "<size=8>COLLECT</size>";
			}
			else
			{
				nextBtnText.text = "NEXT";
			}
			
			bonusWordCount = CrossWordGameData.GetBonusWord ().Length;
			if (bonusWordCount > 0)
			{
				// Resets the panel, because the bonus-coin step slides it to x = -10.
				bonuswordbg.transform.localPosition = Vector3.zero;
				bonusWord.ShowBonusCount(false);
				bonusWord.gameObject.SetActive(true);
			}
		}

		// Called after every count and text above has been computed from the current level.
		CrossWordGameData.SaveNextLevel ();
		
		StartCoroutine (CoClearAnimation(shown));


	}
	public void OnLeavePopup()
	{
		
	}
	#endregion
	
	#region
	
	public void OnClickNext()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		if (isCollect)
		{
			StartCoroutine(CoCollect ());
		}
		else
		{
			Scene.ClosePopup ("ClearPopup", CLEAR.NONE);
		}
	}

	IEnumerator CoCollect()
	{
		// Hidden so the collect cannot be started twice; the scene stays locked for the 2-second
		// wait.
		nextBtn.SetActive (false);
		Scene.Lock();
		
		// If mc was never created, no reward is granted, but the popup still closes with
		// CLEAR.PACK.
		if( mc != null )
		{
			string kind = CrossWordGameData.GetCurrentReward();
			int count = CrossWordGameData.GetCurrentRewardCount();
			PriveLio.Wallet.Gain (kind, count, "CLEAR_REWARD");
			PriveLio.Wallet.Save();
			// Coin rewards fly to the coin counter as 5 coins; other kinds go through
			// DisplaySpecialCoin.
			if( kind == "coin" )
			{
				mc.FadeOut ();
				Vector3 pos = mc.transform.position;
				mycoin.DisplayCoin (mc.gameObject, pos, 5, 1.0f);
			}
			else
			{
				Vector3 pos = mc.transform.position;
				mycoin.DisplaySpecialCoin (mc, pos);
			}
		}
		
		
		
		yield return new WaitForSeconds(2);
		
		Scene.Unlock();
		Scene.ClosePopup ("ClearPopup", CLEAR.PACK);
	}


	IEnumerator CoClearAnimation(bool isShown)
	{
		// Finishes any running "clearAni" tweens and stops the button pulse loop before the
		// elements are reset below.
		HOTween.Complete("clearAni");
		HOTween.Kill("nextbtn");
		
		nextBtn.SetActive(true);
		
		// Every animated element is reset to zero scale, hidden or opaque here, so each entry
		// starts from the same state.
		nextBtn.transform.localScale = Vector3.zero;
		giftboxTop.color = new Color(1, 1, 1, 1);
		giftbox.color = new Color(1, 1, 1, 1);
		
		title.transform.localScale = Vector3.zero;
		levelcomplete.transform.localScale = Vector3.zero;
		sunPointBg.gameObject.SetActive(false);
		progressObj.transform.localScale = Vector3.zero;
		
		pointText.gameObject.SetActive(false);
		pointText2.gameObject.SetActive(false);
		
		giftboxAni.transform.localScale = Vector3.zero;
		// Restores the gift box's start position, which the collect branch moves.
		giftboxAni.transform.localPosition = new Vector3(3.79f, -2.306f, -2);
		giftflare.SetActive(false);
		
		progressbg.color = new Color(1, 1, 1, 1);
		
		// The background animation runs in parallel and is not awaited.
		StartCoroutine (customBg.CoShowPopupAnimation());
		yield return new WaitForSeconds(0.1f);
		BMSoundHelper.Play ("clearText", false, 1.0f);
		HOTween.To (title.gameObject.transform, 0.38f, new TweenParms().Prop ("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		// Waits 0.315 s, so the second text starts before the 0.38 s title tween has ended.
		yield return new WaitForSeconds(0.315f);
		BMSoundHelper.Play ("clearText", false, 1.0f);
		HOTween.To (levelcomplete.gameObject.transform, 0.38f, new TweenParms().Prop ("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		
		
		
		yield return new WaitForSeconds(0.38f);
		
		sunPointBg.gameObject.SetActive(true);
		pointText.gameObject.SetActive(true);
		pointText2.gameObject.SetActive(true);
		
		if( isShown == false )
		{
			// CoPoint runs alongside the following steps rather than being awaited.
			StartCoroutine(CoPoint ());
			yield return new WaitForSeconds(0.43f);
			
			HOTween.To (progressObj.transform, 0.3f, new TweenParms().Prop ("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
			yield return new WaitForSeconds(0.3f);
			
			HOTween.To (giftboxAni.transform, 0.3f, new TweenParms().Prop ("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
			giftflare.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			
			yield return StartCoroutine (CoProgress ());
			
			if (bonusWordCount > 0)
			{
				
				// Each bonus word grants one coin. Its coin flies along an arc whose middle point
				// sits 1.5 units above the midpoint between the word and the counter, with
				// launches 0.05 s apart.
				for (int i = 0; i < bonusWordCount; i++)
				{
					PriveLio.Wallet.Gain ("coin", 1, "CLEAR_BONUS_WORD");
					Vector3 startPos = bonusWord.transform.position;
					Vector3 mycoinPos = mycoin.transform.position;
					
					Vector3 middlePos = (mycoinPos + startPos)/2f;
					middlePos.y += 1.5f;
					
					mycoin.DisplayCoin (bonusWord.gameObject, middlePos, 1, 1.0f);
					yield return new WaitForSeconds(0.05f);
					bonusWord.DiscountBonusWord();
				}
				
				// Lets the last coin arrive; for example, 4 words give 3 * 0.05 + 0.4 = 0.55 s.
				float dur = (bonusWordCount - 1) * 0.05f + 0.4f;
				yield return new WaitForSeconds(dur);
				
				HOTween.To (bonuswordbg.transform, 0.21f, new TweenParms().Prop ("localPosition", new Vector3(-10.0f, 0, 0)));
				
				yield return new WaitForSeconds(0.21f);
			}
			
			
			if (isCollect)
			{
				HOTween.To (progressObj.transform, 0.23f, new TweenParms().Prop ("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
				yield return new WaitForSeconds(0.23f);
				
				HOTween.To (giftboxAni.transform, 0.45f, new TweenParms().Prop ("localPosition", new Vector3(0, -3.179f, -2)));
				yield return new WaitForSeconds(0.45f);
				
				// When the box has grown to 1.3 scale, the open animation is triggered and the
				// flare is hidden.
				HOTween.To (giftboxAni.transform, 0.33f, new TweenParms().Prop ("localScale", Vector3.one * 1.3f).Ease(EaseType.EaseOutBack).OnComplete(delegate() 
				                           {
					giftboxAni.SetTrigger("open");
					giftflare.SetActive(false);
				}));
				
				BMSoundHelper.Play ("clearGift", false, 1.0f);
				
				yield return new WaitForSeconds(0.6f);
				
				// Coins use "img_coin_l"; any other reward kind uses "img_" followed by that
				// kind's name.
				string rewardImage = "img_coin_l";
				float rewardScale = 1;
				
				if (CrossWordGameData.GetCurrentReward() != "coin")
				{
					rewardImage = string.Format("img_{0}", CrossWordGameData.GetCurrentReward());
					rewardScale = 2;
				}
				
				int rewardCount = CrossWordGameData.GetCurrentRewardCount();
				
				Vector3 startPos = giftbox.transform.position;
				// The item rises 2 units above the box, then settles 0.7 units above it.
				Vector3 middlePos = new Vector3(startPos.x, startPos.y+2.0f, startPos.z);
				Vector3 endpos = new Vector3(startPos.x, startPos.y+0.7f, startPos.z);
				
				// Stored in mc so that CoCollect can grant the reward and animate this object.
				mc = mycoin.PutItemAnimation(startPos, middlePos, endpos, rewardImage, rewardCount, Vector3.zero, 0.66f);
				
				yield return new WaitForSeconds(0.66f);
				
				HOTween.To (giftboxTop, 0.33f, new TweenParms().Prop ("color", new Color(1, 1, 1, 0)));
				HOTween.To (giftbox, 0.33f, new TweenParms().Prop ("color", new Color(1, 1, 1, 0)));
				
				yield return new WaitForSeconds(0.33f);
			}
			
		}
		BMSoundHelper.Play ("clearNext", false, 1.0f);
		
		HOTween.To (nextBtn.transform, 0.35f, new TweenParms().Prop ("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		
		// After the button's pop-in and a pause, ScaleNextBtn takes over with a looping pulse.
		yield return new WaitForSeconds(0.85f);
		
		
		ScaleNextBtn();
	}
	
	IEnumerator CoPoint()
	{
		yield return new WaitForSeconds(0.2f);
		
		// The step size grows with the points earned: below 50 it is 1, below 100 it is 2,
		// otherwise 3. Time per step is 0.5 / (currentPoint / count), so the count-up takes about
		// half a second. For example, 120 points give count 3, 40 steps of 0.0125 s and 41
		// displays, from 80 up to 200 when allpoint is 200. Mathf.Min keeps a step from passing
		// allpoint.
		int startCount = allpoint - currentPoint;
		
		int count = 1;
		
		if (currentPoint < 50)
		{
			count = 1;
		}
		else if (currentPoint < 100)
		{
			count = 2;
		}
		else 
		{
			count = 3;
		}
		
		float time = 0.5f / ((float)currentPoint / (float)count);
		int loopCount = (currentPoint / count) + 1;
		
		for (int i = 0; i < loopCount; i++)
		{
			BMSoundHelper.Play ("clearPoint", false, 1.0f);
			
			point.text = string.Format ("{0}", startCount);
			
			yield return new WaitForSeconds(time);
			
			int upCount = Mathf.Min(allpoint - startCount, count);
			startCount += upCount;
		}
	}
	
	IEnumerator CoProgress()
	{
		yield return new WaitForSeconds(0.3f);
		
		// For example, 4 of 10 levels moves the bar from 0.3 to 0.4 in steps of about 0.011, one
		// step per frame over 9 frames.
		float beforeprogressRate = (float)(clearlevel - 1) / (float)packLen;
		float progressRate = (float)clearlevel / (float)packLen;
		
		progressText.text = string.Format ("{0} {1}/{2}", packName, clearlevel, packLen);
		
		float frame = 9.0f;
		
		float startProgressRate = beforeprogressRate;
		float rate = (progressRate - beforeprogressRate) / frame;
		
		BMSoundHelper.Play ("wordCorrect", false, 1.0f);
		while (startProgressRate < progressRate)
		{
			progress.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Progress", startProgressRate * imageProgressBarRate);
			
			yield return new WaitForEndOfFrame();
			
			startProgressRate += rate;
		}
		
		// Sets the exact final value, because the float accumulation in the loop can stop just
		// short of it.
		progress.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Progress", progressRate * imageProgressBarRate);
	}
	
	/// <summary>
	/// Kills any earlier "nextbtn" sequence so that pulses do not stack. It then loops forever:
	/// scale 1.1, then 0.9, then 1, each over 0.15 s, followed by a 1 s pause.
	/// </summary>
	public void ScaleNextBtn()
	{
		HOTween.Kill("nextbtn");
		nextBtn.transform.localScale = Vector3.one;
		
		Sequence seq = new Sequence(new SequenceParms().Id("nextbtn").Loops(-1));
		seq.Append (HOTween.To(nextBtn.transform, 0.15f, new TweenParms().Prop ("localScale", Vector3.one * 1.1f)));
		seq.Append (HOTween.To(nextBtn.transform, 0.15f, new TweenParms().Prop ("localScale", Vector3.one * 0.9f)));
		seq.Append (HOTween.To(nextBtn.transform, 0.15f, new TweenParms().Prop ("localScale", Vector3.one)));
		seq.AppendInterval(1.0f);
		seq.Play ();
	}
	#endregion
}
