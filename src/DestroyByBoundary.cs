/*
 * Returns each collider that leaves this trigger to the pool, except objects tagged as enemy or
 * player projectiles.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
	void OnTriggerExit (Collider other)
	{
		if (other.CompareTag("EnemyProjectile") || other.CompareTag("PlayerProjectile"))
        {
            return;
        }
		ReusingManager.Despawn(other.transform.gameObject);
	}
}
