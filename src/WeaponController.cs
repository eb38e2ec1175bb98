/*
 * Fires repeatedly once StartFire is called. Each loop pass plays the shot sound and spawns the
 * shot prefab at shotSpawn, then waits fireRate scaled seconds. StopFire ends the loop by stopping
 * every coroutine on this component.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
	public GameObject shot;
	public Transform shotSpawn;
	public float fireRate;
	public float delay;

	private AudioManager audioManager;
    private string soundName = "player_shot";

    private void Start()
	{
        audioManager = AudioManager.instance;
	}

	public void StartFire()
	{
		StartCoroutine(Fire());
	}

	public void StopFire()
	{
		StopAllCoroutines();
	}

	private System.Collections.IEnumerator Fire()
	{
		while (true)
		{
            audioManager.PlaySound(soundName);
            ReusingManager.Spawn(shot, shotSpawn.position, shotSpawn.rotation);            
            yield return new WaitForSeconds(fireRate);
        }
	}
}
