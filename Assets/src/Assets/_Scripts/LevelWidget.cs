/*
 * Sets up one level button in the level list. Init reads the level number, lock state and clear
 * state from CrossWordData, then picks the font size, sprites, colors and mini letter board to
 * match. Unlocked levels that are not yet solved also get an endless pulse from ScaleNextBtn. A
 * click stores the level index and closes LevelPopup with true.
 */
using UnityEngine;
using Holoville.HOTween;

using TMPro;

public class LevelWidget : BMRecycler
{

	public TextMeshPro levelText;
	public tk2dSprite bg;
	public MiniLetterBoard miniletterboard;
	public BoxCollider boxcol;

	private int packIdx;
	private int levelIdx;

	// Use this for initialization
	public void Init( int _packIdx, int _levelIdx )
	{
		// Kills the pulse sequence that ScaleNextBtn registers under this same instance-ID id. The
		// scale is then reset, because the pulse may have stopped partway.
		HOTween.Kill(transform.GetInstanceID());

		transform.localScale = Vector3.one;

		packIdx = _packIdx;
		levelIdx = _levelIdx;

		int level = CrossWordData.GetTotalLevel(packIdx, levelIdx);
		// The number shrinks as it gains digits: level 7 gets size 6, 42 gets 5.5 and 123 gets
		// 4.5.
		float fontsize = 6f;
		if(level < 10)
		{
			fontsize = 6f;
		}
		else if(level < 100)
		{
			fontsize = 5.5f;
		}
		else
		{
			fontsize = 4.5f;
		}
		// The invariant culture keeps a dot in the size tag, so 5.5 is never written as 5,5 under
		// a locale that uses comma decimals.
		levelText.text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "<size={0}>{1}</size>", fontsize, level);

		// LEVEL LOCK 확인
		bool isLock = CrossWordData.IsLevelLock( packIdx, levelIdx );
		// The cheat flag overrides the lock, so every level opens.
		if( PriveLio.Profile.IsEnableCheat )
			isLock = false;
		
		if( isLock == true )
		{
			// A locked level hides its letter board and disables its collider, leaving the button
			// with no hit area.
			miniletterboard.gameObject.SetActive(false);
			boxcol.enabled = false;
			levelText.color = new Color (1, 0.9411765f, 0.8352941f, 1f);
			bg.SetSprite("btn_pack_lock");
		}
		else
		{
			miniletterboard.gameObject.SetActive(true);
			boxcol.enabled = true;

			Color fontColor = Color.white;
			float alpha = 0.7f;

			bool isSolve = CrossWordData.IsLevelClear( packIdx, levelIdx );
			if(isSolve)
			{
				alpha = 0.6f;
				bg.SetSprite("btn_pack_solved");
				levelText.color = new Color (0.2901961f, 0.16862746f, 0.105882354f, 1f);

				fontColor = new Color (1, 0.9411765f, 0.8352941f, 1f);
			}
			else
			{
				bg.SetSprite("btn_pack_unlock");
				levelText.color = new Color (0.1882353f, 0.5764706f, 0.07450981f, 1f);

				fontColor = new Color (0.2901961f, 0.16862746f, 0.105882354f, 1f);
				ScaleNextBtn();
			}

			// Solved boards are drawn at alpha 0.6 in cream letters; unsolved boards at 0.7 in
			// brown.
			miniletterboard.ShowLetter( CrossWordData.GetLetterBoard(packIdx, levelIdx), fontColor, isSolve, alpha );
		}

	}

	public void OnClickLevelWidget()
	{
		BMSoundHelper.Play( "btn_click" );
		CrossWordGameData.SetCurrentLevelIdx( levelIdx );
		Scene.ClosePopup("LevelPopup", true);
	}

	public void ScaleNextBtn()
	{
		HOTween.Complete(transform.GetInstanceID());

		// Loops(-1, Yoyo) repeats forever. One pass is five 0.15 s steps plus a 1 s pause, 1.75 s
		// in all.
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
