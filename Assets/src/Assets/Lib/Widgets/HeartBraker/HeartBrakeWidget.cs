/*
 * Shows a pooled effect at local z -1 and returns it to the pool after 1.25 seconds.
 */
using System.Collections;
using UnityEngine;

public class HeartBrakeWidget : BMRecycler
{
	public void ShowHeartBreak()
	{
		this.gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
		StartCoroutine(CoShowHeartBreake()); 
	}

	IEnumerator CoShowHeartBreake()
	{
		yield return new WaitForSeconds(1.25f);

		BMPool.Abandon(this.gameObject);
	}
}
