/*
 * Switches a particle field on and keeps it following the player. It can also stop the following
 * and check once a second whether the player has left the field far enough behind to deactivate
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldController : MonoBehaviour
{
    public Transform player;
    private float distance;
    Transform _transform;
    void Start()
    {
	    _transform = transform;
        distance = GetComponent<InfiniteParticleField>().distance;
	}

	public void Activate()
    {
	    gameObject.SetActive (true);
	    // Stops a pending distance check, so a reactivated field is not switched off.
	    StopAllCoroutines ();
	    GetComponent<FollowPlayer> ().enabled = true;
    }

    public void Deactivate()
    {
	    GetComponent<FollowPlayer> ().enabled = false;
	    StartCoroutine(DisableByDistance ());
    }

    private IEnumerator DisableByDistance()
    {
        while (true)
        {
            if (player && _transform)
            {
                // With a field distance of 50, the field turns off once the player is more than
                // 500 units ahead in z.
                if (player.position.z - _transform.position.z > (distance * 10f))
                {
                    gameObject.SetActive(false);
                }
            }
            yield return new WaitForSeconds(1f);
        }

    }
}
