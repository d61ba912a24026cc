/*
 * Shows a mole over a CrossBoardWidget. ShowMole places it just in front of that board and fires
 * "up". MoleHit fires "hit", plays an optional sound and particle burst, waits one second, then
 * calls the board's ResetMoleWidget and hands the object to BMPool.Abandon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoleWidget : BMRecycler {

	public Animator mole;
	public ParticleSystem molepang;
	private CrossBoardWidget crossboardwidget;

    public void MoleHit(bool isParticle)
	{
		StartCoroutine (CoMoleHit (isParticle));
    
       
    }

	IEnumerator CoMoleHit(bool isParticle)
	{
        Debug.Log("comolehit");
        mole.ResetTrigger("up");
		mole.ResetTrigger ("hit");
		mole.SetTrigger ("hit");

		if (isParticle) {
			BMSoundHelper.Play("wordButterflyMole");
			molepang.Play();
		}
        
        
		yield return new WaitForSeconds (1f);
        if (crossboardwidget != null)
        {
            crossboardwidget.ResetMoleWidget();
        }
        BMPool.Abandon(this.gameObject);
    }

	public void ShowMole(CrossBoardWidget cb)
	{
		BMSoundHelper.Play("appearButterflyMole");
		molepang.Stop ();
		molepang.transform.localPosition = Vector3.zero;
		Vector3 pos = cb.transform.position;
		// Lowering z by 0.1 puts the mole in front of the board widget.
		pos.z -= 0.1f;
		transform.position = pos;
        transform.localScale = Vector3.one * 1.05f;
        mole.ResetTrigger ("up");
		mole.ResetTrigger ("hit");
		mole.SetTrigger ("up");
		crossboardwidget = cb;

	
	}
}
