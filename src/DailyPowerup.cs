/*
 * Shows a one-time daily bonus. When the dailyBonus flag is set, it clears the flag and fully
 * charges one of three randomly chosen powers. It then shows that power's plane and the charging
 * object, and a coroutine slides the object from far ahead toward the viewer before deactivating
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyPowerup : MonoBehaviour
{
    public GameObject powerup1plane;
    public GameObject powerup2plane;
    public GameObject powerup3plane;
    public GameObject charging;
    private GameObject powerupPlane;
    Transform _transform;

    void OnEnable()
    {
	    _transform = transform;
        if (GameManager.instance.gameVars.GetBool("dailyBonus"))
        {
            GameManager.instance.gameVars.SetBool("dailyBonus", false);
            // The integer range 1 to 4 yields 1, 2 or 3, one for each power key.
            switch (Random.Range(1, 4))
            {
                case 1:
                    powerupPlane = powerup1plane;
                    GameManager.instance.powerCharge.SetFloat("1", 1f);
                    break;
                case 2:
                    powerupPlane = powerup2plane;
                    GameManager.instance.powerCharge.SetFloat("2", 1f);
                    break;
                case 3:
                    powerupPlane = powerup3plane;
                    GameManager.instance.powerCharge.SetFloat("3", 1f);
                    break;
            }

            _transform.localPosition = new Vector3(0f, -5f, 500f);
            charging.SetActive(true);
            powerupPlane.SetActive(true);
            StartCoroutine(ShowingPowerup());
        }

    }

	private IEnumerator ShowingPowerup()
	{
        
		// Moves 30 units per physics second, so the trip from z 500 to -100 takes about 20
		// seconds.
		while (_transform.localPosition.z > -100f)
		{
            _transform.localPosition = new Vector3(
	            _transform.localPosition.x,
	            _transform.localPosition.y,
	            _transform.localPosition.z - (30f * Time.fixedDeltaTime));
			yield return new WaitForFixedUpdate();
		}
		gameObject.SetActive(false);
	}

}
