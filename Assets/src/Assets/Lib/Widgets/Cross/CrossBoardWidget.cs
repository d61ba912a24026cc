/*
 * Drives one pooled crossword board cell: Init or InitEditor resets it, ShowCrossBoard pops it in,
 * CheckAnswer reveals its letter, and ShowClearCrossBoard slides it out while returning its pooled
 * coin, mole and butterfly. Every sequence is tagged with the GameObject's instance ID, and each
 * animating method first completes any running sequence with that ID, so a new animation always
 * starts from the previous one's end state. The shared colour fields bgClr and groundClr have
 * their alpha changed in place before each fade.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using TMPro;

[RequireComponent(typeof(BoxCollider))]
public class CrossBoardWidget : BMRecycler
{
	#region PROPERTIES
	public tk2dSprite bg;
	public tk2dSprite bgGround;
	public TextMeshPro letterText;
	public tk2dSprite shadow;
	public ParticleSystem hint;
	public tk2dSprite hintLine;
	private MoveCoin specialCoin;
	private MoleWidget moleWidget;
	private Butterfly butterfly;
	private bool putPossible = false;
	/// <summary>
	/// Board order; Index and OrderIdx both return this value, and Init and InitEditor set it.
	/// </summary>
	private int index;
	private bool isAnswer = false;
	private bool isUsingHint = false;
	/// <summary>
	/// Grid coordinates set only by Init; InitEditor leaves the previous values in place.
	/// </summary>
	private int x;
	private int y;
	private bool isInitAni = false;
	private bool isCloseAni = false;

	/// <summary>
	/// Blocks currently registered on this cell; GetCrossBlocks hands out this live list rather
	/// than a copy.
	/// </summary>
	private List<CrossBlockWidget> crossblocks = new List<CrossBlockWidget>();

	/// <summary>
	/// Components given in 0-255 and divided by 255 into Unity's 0-1 range. Every method that sets
	/// the alpha to 0 sets it back to 1 afterwards, so the alpha is 1 between calls, and
	/// InitCheckAnswer relies on that.
	/// </summary>
	private Color bgClr = new Color(85, 163, 47, 255) / 255f;
	/// <summary>
	/// Unlike bgClr, the alpha is left at 0 after a fade-out, so each user sets it before reading
	/// it.
	/// </summary>
	private Color groundClr = Color.white;

	public bool PutPosssible { get { return putPossible; } }
	public int Index { get { return index; } }
	public int OrderIdx { get { return index; } }
	public bool IsAnswer { get { return isAnswer; } }
	public bool IsUsingHint { get { return isUsingHint; } }
	public int X { get { return x; } }
	public int Y { get { return y; } }
	public bool IsInitAni { get { return isInitAni; } }
	public bool IsCloseAni { get { return isCloseAni; } }
	#endregion

	#region METHODS
	/// <summary>
	/// Editor layout state: full scale, a half-transparent black bg, no ground sprite, letter
	/// hidden, and x and y untouched.
	/// </summary>
	public void InitEditor(int order)
	{
		crossblocks.Clear();

		this.transform.localScale = Vector3.one;

		index = order;

		bgGround.gameObject.SetActive(false);
		bg.color = new Color(0f, 0f, 0f, 0.5f);
		bg.gameObject.SetActive(true);

		letterText.color = Color.white;
		letterText.transform.localScale = Vector3.one;
		letterText.gameObject.SetActive(false);

		ResetSpecialCoin(true);

		isAnswer = false;
		isUsingHint = false;

		shadow.gameObject.SetActive(false);
		shadow.color = new Color(0, 0, 0, 0);

		hint.Stop();
		hintLine.gameObject.SetActive(false);

		moleWidget = null;
		butterfly = null;

		isInitAni = false;
		isCloseAni = false;
	}

	public void Init(int order, string letter, int _x, int _y)
	{
		x = _x;
		y = _y;

		crossblocks.Clear();

		// Zero scale is the start point for ShowCrossBoard's EaseOutBack grow to one; until then
		// the cell is invisible.
		this.transform.localScale = Vector3.zero;

		index = order;

		bgGround.gameObject.SetActive(true);
		bg.gameObject.SetActive(false);

		letterText.color = Color.white; 
		letterText.text = letter;
		letterText.transform.localScale = Vector3.one;
		letterText.gameObject.SetActive(false);

		isAnswer = false;
		isUsingHint = false;

		ResetSpecialCoin(true);

		shadow.gameObject.SetActive(false);
		shadow.color = new Color(0, 0, 0, 0);

		bg.color = new Color(1, 1, 1, 0);

		hint.Stop();
		hintLine.gameObject.SetActive(false);

		moleWidget = null;
		butterfly = null;

		isInitAni = false;
		isCloseAni = false;
	}
		
	public void ShowCrossBoard()
	{
		isInitAni = true;
		HOTween.Complete(this.gameObject.GetInstanceID().ToString());

		Sequence seq = new Sequence(new SequenceParms().Id(this.gameObject.GetInstanceID().ToString()));

		// The coin stays hidden from SetSpecialCoin(isInit) until this pop-in finishes.
		seq.Append(HOTween.To(this.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack).OnComplete(() => {
			if(specialCoin != null)
				specialCoin.gameObject.SetActive(true);
		})));

		if(isAnswer)
		{
			bgClr.a = 0f;
			bg.color = bgClr;

			bgClr.a = 1f;
			// Insert at 0 runs in parallel with the appended scale tween. A struct copy of bgClr
			// at alpha 1 is captured, so the fade runs from transparent to opaque.
			seq.Insert(0f, HOTween.To(bg, 0.3f, new TweenParms().Prop("color", bgClr)));
		}
		else
		{
			groundClr.a = 0f;
			bgGround.color = groundClr;

			groundClr.a = 1f;
			seq.Insert(0f, HOTween.To(bgGround, 0.3f, new TweenParms().Prop("color", groundClr)));
		}

		seq.Insert(0f, HOTween.To(shadow, 0.3f, new TweenParms().Prop("color", new Color(0f, 0f, 0f, 0.5f))));
		// Only the colour fades in; letterText stays inactive until an answer or hint activates
		// it.
		seq.Insert(0f, HOTween.To(letterText, 0.3f, new TweenParms().Prop("color", new Color(255, 255, 255, 255) / 255f)));

		seq.Play();
	}

	public void ShowClearCrossBoard()
	{
		isCloseAni = true;
		HOTween.Complete(this.gameObject.GetInstanceID().ToString());

		Sequence seq = new Sequence(new SequenceParms().Id(this.gameObject.GetInstanceID().ToString()));

		Vector3 pos = this.transform.localPosition;
		// Slides the cell three local units down over 0.2 s while everything fades to transparent.
		pos.y -= 3f;

		seq.Append(HOTween.To(this.transform, 0.2f, new TweenParms().Prop("localPosition", pos)));

		if(isAnswer)
		{
			seq.Insert(0f, HOTween.To(bg, 0.2f, new TweenParms().Prop("color", new Color(85, 163, 47, 0) / 255f)));
		}
		else
		{
			groundClr.a = 0f; 
			seq.Insert(0f, HOTween.To(bgGround, 0.2f, new TweenParms().Prop("color", groundClr)));
		}

		seq.Insert(0f, HOTween.To(shadow, 0.2f, new TweenParms().Prop("color", new Color(0, 0, 0, 0) / 255f)));
		seq.Insert(0f, HOTween.To(letterText, 0.2f, new TweenParms().Prop("color", new Color(255, 255, 255, 0) / 255f)));

		seq.Play();


		// Pooled attachments are returned at once, before the fade finishes. Only specialCoin is
		// nulled here; the mole and butterfly fields are cleared by Init, InitEditor or their
		// reset methods.
		if(specialCoin != null)
		{
			BMPool.Abandon(specialCoin.gameObject);
			specialCoin = null;
		}
		if(butterfly != null)
		{
			BMPool.Abandon(butterfly.gameObject);
		}
		if(moleWidget != null)
		{
			BMPool.Abandon(moleWidget.gameObject);
		}
	}

	public void PossibleBlock()
	{
		putPossible = true;
		bg.color = new Color(154, 175, 255, 255) / 255f;
	}

	public void ImPossibleBlock()
	{
		putPossible = false;
		bg.color = new Color(255, 137, 137, 255) / 255f;
	}

	public void SetOriginBlock()
	{
		putPossible = false;
		bg.color = Color.white;
	}

	public void SetCrossBlock(CrossBlockWidget cbw)
	{
		crossblocks.Add(cbw);
	}

	public void DeleteCrossBlock(CrossBlockWidget cbw)
	{
		// List.Remove leaves the list unchanged when cbw is absent.
		crossblocks.Remove(cbw);
	}

	public List<CrossBlockWidget> GetCrossBlocks()
	{
		return crossblocks;
	}

	/// <summary>
	/// Flies the picked letter onto this cell, swaps it for the cell's own letter, then fades bg in
	/// and ground out with a bump; the total is 1.0 s.
	/// </summary>
	public void CheckAnswer(PickLetterWidget pickletter, float scale)
	{
		HOTween.Complete(this.gameObject.GetInstanceID().ToString());

		Sequence seq = new Sequence(new SequenceParms().Id(this.gameObject.GetInstanceID().ToString()));

		Vector3 pickpos = pickletter.transform.position;
		// Puts the letter one unit below this cell's z so it keeps a distinct depth from the cell
		// while moving.
		pickpos.z = this.transform.position.z - 1f;

		pickletter.transform.position = pickpos;

		seq.Append(HOTween.To(pickletter.transform, 0.4f, new TweenParms().Prop("position", 
			new Vector3(this.transform.position.x, this.transform.position.y, pickpos.z))
			.OnComplete(() =>
			{
				letterText.transform.localScale = Vector3.one;
				letterText.gameObject.SetActive(true);

				pickletter.gameObject.SetActive(false);
				pickletter.gameObject.transform.position = Vector3.zero;

				shadow.gameObject.SetActive(true);

				// The flying letter is pooled here, at 0.4 s; its own scale tween (0.5 s) is still
				// in the sequence.
				BMPool.Abandon(pickletter.gameObject);
			})));

		// Example: scale 0.8 gives 1.36, the size the flying letter grows to over 0.5 s.
		float crossscale = 1.7f * scale;

		seq.Insert(0f, HOTween.To(pickletter.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * crossscale)));

		// An already answered cell keeps its current bg instead of fading it again.
		if(isAnswer == false)
		{
			bg.gameObject.SetActive(true);

			bgClr.a = 0f;
			bg.color = bgClr;

			bgClr.a = 1f;
			seq.Insert(0.5f, HOTween.To(bg, 0.5f, new TweenParms().Prop("color", bgClr)));
		}

		groundClr.a = 1f;
		bgGround.color = groundClr;

		groundClr.a = 0;
		seq.Insert(0.5f, HOTween.To(bgGround, 0.5f, new TweenParms().Prop("color", groundClr).OnComplete(() => {
			bgGround.gameObject.SetActive(false);
		})));

		// Bump: 1.1 from 0.5 to 0.75 s, back to 1 at 1.0 s.
		seq.Insert(0.5f, HOTween.To(this.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one * 1.1f)));
		seq.Insert(0.25f + 0.5f, HOTween.To(this.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one)));

		seq.Play();

		// Set right after Play, so callers see the cell as answered while the animation is still
		// running.
		isAnswer = true;
	}

	/// <summary>
	/// Reveals without a picked letter. A cell listed in hintIdxs, other than spBoardIdx, first
	/// plays its hint or random reveal at once and delays the rest of the sequence by 0.5 s.
	/// </summary>
	public void CheckAnswer(List<int> hintIdxs, bool isRandom, int spBoardIdx)
	{
		HOTween.Complete(this.gameObject.GetInstanceID().ToString());

		Sequence seq = new Sequence(new SequenceParms().Id(this.gameObject.GetInstanceID().ToString()).OnComplete(() => 
			{
				shadow.gameObject.SetActive(true);
			}));

		float delayTime = 0f;

		// Example: hintIdxs [3, 7], index 7, spBoardIdx 2 gives a delay of 0.5, so the bg fades
		// from 0.5 to 1.0 s and the bump ends at 1.0 s. The break keeps a duplicate index from
		// appending a second interval.
		for(int i=0; i<hintIdxs.Count; ++i)
		{
			if(hintIdxs[i] == index && spBoardIdx != index)
			{
				delayTime = 0.5f;
				
				seq.AppendInterval(delayTime);
				if(isRandom)
				{
					// Called directly, not through the sequence, so it starts immediately and also
					// sets isUsingHint before the check below.
					this.ShowRandom();
				}
				else
				{
					this.ShowHint();
				}

				break;
			}
		}

		if(isAnswer == false)
		{
			bg.gameObject.SetActive(true);

			bgClr.a = 0f;
			bg.color = bgClr;

			bgClr.a = 1f;
			seq.Insert(delayTime, HOTween.To(bg, 0.5f, new TweenParms().Prop("color", bgClr)));

			groundClr.a = 1f;
			bgGround.color = groundClr;

			groundClr.a = 0;
			seq.Insert(delayTime, HOTween.To(bgGround, 0.5f, new TweenParms().Prop("color", groundClr).OnComplete(() => {
				bgGround.gameObject.SetActive(false);
			})));
		}

		seq.Insert(delayTime, HOTween.To(this.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one * 1.1f)));
		seq.Insert(0.25f + delayTime, HOTween.To(this.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one)));

		// Cells whose letter was already revealed by a hint skip the pop from zero scale.
		if(isUsingHint == false)
		{
			letterText.gameObject.SetActive(true);
			letterText.transform.localScale = Vector3.zero;
			seq.Insert(delayTime, HOTween.To(letterText.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one * 1.1f)));
			seq.Insert(0.25f + delayTime, HOTween.To(letterText.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one)));
		}

		seq.Play();

		isAnswer = true;
	}

	/// <summary>
	/// Jumps straight to the answered look without any tween; the bg uses bgClr at alpha 1.
	/// </summary>
	public void InitCheckAnswer()
	{
		isAnswer = true;

		shadow.gameObject.SetActive(true);
		letterText.transform.localScale = Vector3.one;
		letterText.gameObject.SetActive(true);
		bg.color = bgClr;
		bg.gameObject.SetActive(true);
		bgGround.gameObject.SetActive(false);
	}

	/// <summary>
	/// With isInit the letter is shown fully opaque at once, even on an answered cell. Otherwise
	/// only an unanswered cell gets the particle and a 0.7 s fade-in that keeps the letter's RGB.
	/// </summary>
	public void ShowHint(bool isInit = false)
	{
		isUsingHint = true;

		Color hintClr = letterText.color;

		if(isInit)
		{
			hintClr.a = 1f;
			letterText.color = hintClr;
			letterText.gameObject.SetActive(true);
		}
		else if(isAnswer == false)
		{
			hint.Play();

			hintClr.a = 0f;
			letterText.color = hintClr;

			hintClr.a = 1f;
			letterText.gameObject.SetActive(true);
			// Finishes any earlier letter fade so repeated hints do not run two colour tweens on
			// the same target.
			HOTween.Complete(letterText);

			HOTween.To(letterText, 0.7f, new TweenParms().Prop("color", hintClr));
		}
	}

	/// <summary>
	/// Same as the non-init path of ShowHint, but it always marks the cell as hinted.
	/// </summary>
	public void ShowRandom()
	{
		isUsingHint = true;

		if(isAnswer == false)
		{
			Color randomClr = letterText.color;

			randomClr.a = 0f;
			letterText.color = randomClr;

			randomClr.a = 1f;
			hint.Play();
			letterText.gameObject.SetActive(true);
			HOTween.Complete(letterText);

			HOTween.To(letterText, 0.7f, new TweenParms().Prop("color", randomClr));
		}
	}

	public void ShowSpecialInitLetter()
	{
		letterText.gameObject.SetActive(true);
	}

	// 특별한 코인(Moveable Bonus)
	public void SetSpecialCoin(MoveCoin movecoin, bool isInit)
	{
		specialCoin = movecoin;

		if(isInit)
		{
			specialCoin.gameObject.SetActive(false);
		}
	}

	public MoveCoin GetSpecialCoin()
	{
		return specialCoin;
	}

	/// <summary>
	/// Moles only appear on unanswered, unhinted cells, at most one at a time, parented to this
	/// cell.
	/// </summary>
	public void SetMoleWidget()
	{
		if(isAnswer == true)
			return;
		if(isUsingHint == true)
			return;

		if(moleWidget == null)
		{
			MoleWidget mw = BMPool.GetItem<MoleWidget>("mole", this.transform);
			mw.ShowMole(this);
			moleWidget = mw;
		}
	}

	/// <summary>
	/// Drops the reference only; the mole object is not returned to the pool here.
	/// </summary>
	public void ResetMoleWidget()
	{
		if(moleWidget != null)
		{
			moleWidget = null;
		}
	}

	public void MoleHit(bool isParticle)
	{
		if(moleWidget != null)
		{
			moleWidget.MoleHit(isParticle);
		}
	}

	// 누군가 클릭해서 코인을 획득했을때 등 처리를 위해...
	public void ResetSpecialCoin(bool abandon = true)
	{
		if(specialCoin != null)
		{
			if(abandon)
				BMPool.Abandon(specialCoin.gameObject);

			specialCoin = null;
		}
	}

	/// <summary>
	/// Same gating and single-instance rule as SetMoleWidget, with a butterfly variant index.
	/// </summary>
	public void SetButterfly(int butterflyIdx)
	{
		if(isAnswer == true)
			return;
		if(isUsingHint == true)
			return;

		if(butterfly == null)
		{
			Butterfly bw = BMPool.GetItem<Butterfly>("butterfly", this.transform);
			bw.ShowButterfly(this, butterflyIdx);
			butterfly = bw;
		}
	}

	public void ResetButterfly()
	{
		if(butterfly != null)
		{
			butterfly = null;
		}
	}

	public void ButterflyHit(bool isParticle)
	{
		if(butterfly != null)
		{
			butterfly.ButterflyHit(isParticle);
		}
	}

	public void PickBox()
	{
		hintLine.color = new Color(0f, 223, 223, 255) / 255f;
	}

	public void CancelPickBox()
	{
		hintLine.color = new Color(255f, 232f / 255f, 199f / 255f, 153f / 255f);
	}

	public void ActiveHintLine(bool isActive)
	{
		hintLine.color = new Color(255f, 249f / 255f, 240f / 255f, 153f / 255f);
		hintLine.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Adds to the coin's world z each call, so calls accumulate: z 2 with offsetZ -0.5 gives 1.5.
	/// </summary>
	public void AlignSpecialCoin(float offsetZ)
	{
		if(specialCoin != null)
		{
			Vector3 coinPos = specialCoin.gameObject.transform.position;
			coinPos.z += offsetZ;
			specialCoin.gameObject.transform.position = coinPos;
		}
	}
	#endregion
}
