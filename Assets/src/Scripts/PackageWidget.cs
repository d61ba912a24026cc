/*
 * Sets up one pack button in the package list. Init chooses a look and a clickable state from
 * CrossWordData's lock and clear results, the cheat flag and the pack index most recently cleared.
 * It also flags whether this pack should play a clear animation or an unlock animation.
 * ShowClearAni and ShowOpenAni read those flags, so Init must run before them. A click either
 * starts play directly or opens LevelPopup, whose result decides whether to leave the package
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

using TMPro;

public class PackageWidget : BMRecycler {
	
	public TextMeshPro packagename;
    public tk2dSprite lockIcon;
	public tk2dSprite bg;
	public BoxCollider boxcol;
	public ParticleSystem clearParticle;

	private int packIdx;
	private bool isClearAni = false;
    private bool isOpenAni = false;

	public bool IsClearAni
	{
		get { return isClearAni; }
		set { isClearAni = value; }
	}

	public bool IsOpenAni
	{
		get { return isOpenAni; }
		set { isOpenAni = value; }
	}

	private string packName = string.Empty;

	// Use this for initialization
    
	public void Init( int idx, Data.Pack pack, bool isThemeLock, int clearIdx )
	{
        // Stops the ScaleNextBtn pulse, which uses this instance-ID id, and restores the scale it
        // may have left partway.
        HOTween.Kill(transform.GetInstanceID());

        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.one;

		isClearAni = false;
		isOpenAni = false;
		
		packIdx = idx;

		clearParticle.Stop ();

		// A theme lock only dims the icon and background to alpha 0.7; it does not change which
		// state branch is taken.
		if (isThemeLock) {
			lockIcon.color = new Color (1, 1, 1, 0.7f);

			bg.color = new Color (1, 1, 1, 0.7f);
		} else {
			lockIcon.color = new Color (1, 1, 1, 1f);
			bg.color = new Color (1, 1, 1, 1f);
		}

		isClearAni = false;
		// With clearIdx 2, pack 2 plays the clear animation and pack 3 plays the open animation.
		// With clearIdx -1, no pack gets the open flag.
		if(clearIdx == idx)
		{
			isClearAni = true;
		}
		isOpenAni = false;
		if(clearIdx > -1 && idx-1 == clearIdx)
		{
			isOpenAni = true;
		}

		// PACK LOCK 확인
		bool isLock = CrossWordData.IsPackLock( idx );
		if( PriveLio.Profile.IsEnableCheat )
			isLock = false;

		packName = pack.name;

		// The branches are checked in order: locked, cleared, opening, then plain unlocked. The
		// first match wins.
		if(isLock == true)
		{
			boxcol.enabled = false;
			packagename.gameObject.SetActive(false);
			lockIcon.gameObject.SetActive(true);
			bg.SetSprite("btn_pack_lock");
		}
		else if( CrossWordData.IsPackClear( idx ) == true )
		{
            // A pack that was just cleared is still drawn with the unlocked look at size 4.6, so
            // ShowClearAni can turn it into the solved look. Other cleared packs show the solved
            // look at size 3.8 at once.
            if (isClearAni == true)
            {
				boxcol.enabled = true;
				packagename.gameObject.SetActive(true);
				packagename.color = new Color (0.23529412f, 0.11372549f, 0.007843138f, 1f);
				lockIcon.gameObject.SetActive(false);
				bg.SetSprite("btn_pack_unlock");
				packagename.text = string.Format("<size=4.6>{0}</size>", packName);
			}
			else
			{
				boxcol.enabled = true;
				packagename.gameObject.SetActive(true);
				packagename.color = new Color (1, 0.9411765f, 0.83137256f, 1f);
				lockIcon.gameObject.SetActive(false);
				bg.SetSprite("btn_pack_solved");
				packagename.text = string.Format("<size=3.8>{0}</size>", packName);
			}

		}
        else if (isOpenAni == true)
        {
			// This is reached only for a pack that is neither locked nor cleared. It stays drawn
			// locked and unclickable until CoOpenAni reveals it.
			boxcol.enabled = false;
			packagename.gameObject.SetActive(false);
			lockIcon.gameObject.SetActive(true);
			bg.SetSprite("btn_pack_lock");
		}
		else
		{
			boxcol.enabled = true;
			packagename.gameObject.SetActive(true);
			packagename.color = new Color (0.23529412f, 0.11372549f, 0.007843138f, 1f);
			packagename.text = string.Format("<size=4.6>{0}</size>", packName);
			lockIcon.gameObject.SetActive(false);
			bg.SetSprite("btn_pack_unlock");

			ScaleNextBtn();
		}

	}

	public IEnumerator ShowClearAni()
	{
		// When the flag is false it still yields one frame, so callers can yield on it either way.
		if(isClearAni == false)
			 yield return null;
		else
			yield return StartCoroutine(CoShowCleaAni());
	}

	/// <summary>
	/// Timeline: grow to 1.2 over 0.2 s, start particles, hold 0.7 s, shrink back over 0.2 s, fade
	/// out over 0.2 s, swap to the solved look, then fade in over 0.2 s. About 1.5 s in all.
	/// </summary>
	IEnumerator CoShowCleaAni()
	{
		HOTween.Complete(transform);
		HOTween.Complete(bg);
		HOTween.Complete(packagename);

		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutBack));
		
		yield return new WaitForSeconds (0.2f);

		clearParticle.Play ();

		yield return new WaitForSeconds(0.7f);

		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInBack));

		yield return new WaitForSeconds (0.2f);

		Color packageClr = packagename.color;
		packageClr.a = 0;
		HOTween.To (packagename, 0.2f, new TweenParms ().Prop ("color", packageClr));
		// The sprite and text swap waits until the background has faded to alpha 0, so the change
		// is hidden.
		HOTween.To (bg, 0.2f, new TweenParms ().Prop ("color", new Color (1, 1, 1, 0)).OnComplete(() =>
		{
			packagename.color = new Color (1, 0.9411765f, 0.83137256f, 1f);
			bg.SetSprite("btn_pack_solved");
			packagename.text = string.Format("<size=3.8>{0}</size>", packName);
		}));

		yield return new WaitForSeconds (0.2f);

		packageClr = packagename.color;
		packageClr.a = 1;
        HOTween.To(packagename, 0.2f, new TweenParms().Prop("color", packageClr));
        
		HOTween.To (bg, 0.2f, new TweenParms ().Prop ("color", new Color (1, 1, 1, 1)));

		yield return new WaitForSeconds (0.2f);
	}

    public IEnumerator ShowOpenAni()
    {
        // Like ShowClearAni, this yields one frame when the pack has no unlock animation to play.
        if (isOpenAni == false)
            yield return null;
        else
            yield return StartCoroutine(CoOpenAni());
    }

    IEnumerator CoOpenAni()
    {
		HOTween.Complete(transform);
		HOTween.Complete(bg);
		HOTween.Complete(packagename);

        // The pack shrinks to zero before it switches to the unlocked look and enables its
        // collider. It then grows back over 0.2 s and starts pulsing like an unlocked pack from
        // Init.
        HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).OnComplete(() =>
        {
			boxcol.enabled = true;
			packagename.gameObject.SetActive(true);
			packagename.color = new Color (0.23529412f, 0.11372549f, 0.007843138f, 1f);
			lockIcon.gameObject.SetActive(false);
			bg.SetSprite("btn_pack_unlock");
			packagename.text = string.Format("<size=4.6>{0}</size>", packName);
		}));

        yield return new WaitForSeconds(0.2f);

		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));

		yield return new WaitForSeconds(0.2f);
		ScaleNextBtn();
	}

	public void OnClickPackageWidget()
	{
		BMSoundHelper.Play( "btn_click" );

		Debug.Log( this.packIdx );
		CrossWordGameData.SetCurrentPackIdx( this.packIdx );

		// The returned index is used as a level index. If it returns 0 and the pack was entered
		// before, play starts at level 0. Any other result opens LevelPopup.
		int nextLevelIdx = CrossWordData.GetNotSolvedFirstPackIdx(this.packIdx);
		if( nextLevelIdx == 0 && CrossWordData.IsFirstEnterByPack(packIdx) == false )
		{
			CrossWordGameData.SetCurrentLevelIdx( nextLevelIdx );
			Scene.SendMessage<PackagePopupHandler>("LeavePackagePopup", PACKAGE_CLOSE.PLAY, SendMessageOptions.RequireReceiver);
		}
		else
		{
			Scene.ShowPopup("LevelPopup", null, OnCloseLevelPopup);
			Scene.SendMessage<PackagePopupHandler>("DisablePackageTutorial", null, SendMessageOptions.RequireReceiver);
		}

	}

	void OnCloseLevelPopup(object result)
	{
		// The result must be a boxed bool, since the cast would throw on null. LevelWidget closes
		// LevelPopup with true when a level is picked.
		if( (bool)result )
		{
			Scene.SendMessage<PackagePopupHandler>("LeavePackagePopup", PACKAGE_CLOSE.PLAY, SendMessageOptions.RequireReceiver);
		}
	}

    void ShowClearPackage()
    {

    }

	public void FadeIn()
	{
		// FadeIn and FadeOut keep each color's RGB and snap alpha to the start value. They
		// complete any running tween on the same target, then tween alpha over 0.5 s. The lock
		// icon is faded even when it is hidden.
		Color clr = bg.color;
		clr.a = 0f;
		bg.color = clr;
		clr.a = 1f;
		HOTween.Complete(bg);
		HOTween.To (bg, 0.5f, new TweenParms ().Prop ("color", clr));

		Color clr2 = packagename.color;
		clr2.a = 0f;
		packagename.color = clr2;
		clr2.a = 1f;
		HOTween.Complete(packagename);
		HOTween.To (packagename, 0.5f, new TweenParms ().Prop ("color", clr2));

		Color clr3 = lockIcon.color;
		clr3.a = 0f;
		lockIcon.color = clr3;
		clr3.a = 1f;
		HOTween.Complete(lockIcon);
		HOTween.To (lockIcon, 0.5f, new TweenParms ().Prop ("color", clr3));


	}

	public void FadeOut()
	{
		Color clr = bg.color;
		clr.a = 1f;
		bg.color = clr;
		clr.a = 0f;
		HOTween.Complete(bg);
		HOTween.To (bg, 0.5f, new TweenParms ().Prop ("color", clr));

		Color clr2 = packagename.color;
		clr2.a = 1f;
		packagename.color = clr2;
		clr2.a = 0f;
		HOTween.Complete(packagename);
		HOTween.To (packagename, 0.5f, new TweenParms ().Prop ("color", clr2));

		Color clr3 = lockIcon.color;
		clr3.a = 1f;
		lockIcon.color = clr3;
		clr3.a = 0f;
		HOTween.Complete(lockIcon);
		HOTween.To (lockIcon, 0.5f, new TweenParms ().Prop ("color", clr3));
	}

	public void ScaleNextBtn()
	{
		HOTween.Complete(transform.GetInstanceID());

		// This is the same endless yoyo pulse as LevelWidget's: five 0.15 s steps plus a 1 s pause
		// per pass.
		Sequence sequence = new Sequence(new SequenceParms().IntId(transform.GetInstanceID() ).Loops(-1, LoopType.Yoyo));
		
		sequence.Append(HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.2f)));
		sequence.Append(HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 0.9f)));
		sequence.Append(HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.1f)));
		sequence.Append(HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 0.97f)));
		sequence.Append(HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one)));
		sequence.AppendInterval(1f);
		
		sequence.Play();
	}

}
