/*
 * Returns its object to the pool lifeTime seconds after each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
	public float lifeTime;

	void OnEnable()
	{
        // Clears a timer left from an earlier enable, so a reused object gets a full lifeTime.
        StopAllCoroutines();
		StartCoroutine(DestroyAfterTime());
	}

	private IEnumerator DestroyAfterTime()
	{
		yield return new WaitForSeconds(lifeTime);
		ReusingManager.Despawn(gameObject);
	}

}
