/*
 * Runs a sphere boss with two attack modes. StartAtack spawns rays that ride on the boss every
 * physics step and get new random angles every two seconds while the boss's spin reverses.
 * SuperAtack drops those rays and instead turns the boss toward a smoothed player position and
 * fires a charged laser in a loop until the player is gone. StopAtack and ClearRays undo both
 * modes: coroutines, ray objects, particles, light, meshes and sounds.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BossSphere : MonoBehaviour 
{
	public GameObject rayPrefab;
	/// <summary>
	/// The laser from the current LaserAtack shot. After Destroy it tests false, which ClearRays
	/// and RotateToPlayer rely on.
	/// </summary>
	public GameObject ray;
	/// <summary>
	/// Rays from CreateRays, 5 + 2 × level of them.
	/// </summary>
	GameObject[] rays;
	GameController gameController;
	public float tumble;
	public Light lightPoint;
	public MeshRenderer mesh1;
	public MeshRenderer mesh2; 
	public ParticleSystem laserCharging;

	Rigidbody _rigidbody;
	/// <summary>
	/// Cached emission handle for the charging particles. Enabling it shows the charge effect.
	/// </summary>
	ParticleSystem.EmissionModule emissionModule;
	
	AudioManager audioManager;
	string laser_charging = "boss_laser_charging";
	string laser_shooting = "boss_laser_shooting";

	bool superAtacking;

	// Cache values
	private Transform _transform;

	// Use this for initialization
	private void Start () {
		audioManager = AudioManager.instance;
	}

	private void OnEnable () {
		// Cache most used components
		_transform = transform;
		_rigidbody=_transform.GetComponent<Rigidbody>();
		mesh1.enabled=true;
		mesh2.enabled=false;
		lightPoint.enabled=false;
		emissionModule = laserCharging.gameObject.GetComponent<ParticleSystem> ().emission;
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent <GameController>();
		}
		// A random sign, so about half the spawns spin the other way.
		tumble = Random.Range(0,2)==1?tumble:-tumble;
		_rigidbody.angularVelocity = new Vector3(0, tumble, 0);
	}

	// Update is called once per frame
	private void Update () {
		if (GameManager.instance.gameState == GameManager.GameState.GAMEOVER && 
			_transform.GetComponent<BossController>().atacking) {
			_transform.GetComponent<BossController>().atacking = false;
			StopAtack();
		}			
	}

	public void StartAtack() {
		CreateRays ();
		StartCoroutine (RaysRefresh ());
	}

	public void CreateRays() {
		// Level 3 gives 11 rays.
		rays = new GameObject[5 + 2*GameManager.instance.gameVars["level"]];
		for (int i=0;i<rays.Length;i++){
			// A random axis scaled by a random angle gives each ray a random orientation.
			Quaternion rotation = Quaternion.Euler (Random.insideUnitSphere*Random.Range(0f,360f));
			rays[i] = Instantiate(rayPrefab, _transform.position , rotation);
		}
		StartCoroutine (RaysMovement ());
	}

	IEnumerator RaysMovement() {
		while (true) {
			if (rays!=null) {
				for (int i = 0; i < rays.Length; i++) {
					// Each physics step the rays are re-centred on the boss and turned by tumble
					// degrees about the world y axis through it, so they sweep around the boss.
					rays [i].transform.position = _transform.position;
					rays [i].transform.RotateAround (_transform.position, new Vector3 (0, 1, 0), tumble);
				}
			}
			yield return new WaitForFixedUpdate ();
		}
	}
	
	IEnumerator RaysRefresh() {
		while (true) {
			// Reversing tumble every 2 seconds flips both the body spin and the rays' sweep
			// direction.
			tumble  = -tumble;
			_rigidbody.angularVelocity = new Vector3(0, tumble, 0);
			for (int i=0;i<rays.Length;i++){
				Vector3 axis = Random.insideUnitSphere;
				Quaternion rotation = Quaternion.Euler (Random.insideUnitSphere*Random.Range(0f,360f));
				rays[i].transform.rotation = rotation;
			}
			yield return new WaitForSeconds(2);
				
		}
	}
	
	public void StopAtack() {
		StopAllCoroutines ();
		ClearRays();
		// Restores the idle look: first mesh shown, laser mesh hidden, no charge particles.
		emissionModule.enabled=false;
		mesh1.enabled=true;
		mesh2.enabled=false;
		audioManager.StopSound(laser_shooting);
		audioManager.StopSound(laser_charging);
	}
	
	public void ClearRays() {
		StopCoroutine ("RaysMovement");
		if (rays !=null) {
			for (int i = 0; i < rays.Length; i++) {
				Destroy (rays [i].gameObject);
			}
		}
		if (ray){
			Destroy (ray);
			lightPoint.enabled = false;
		}
	}

	public void SuperAtack() {
		StopAllCoroutines ();

		ClearRays();
		StartCoroutine (RotateToPlayer ());
		StartCoroutine (LaserAtack ());
	}

	IEnumerator RotateToPlayer() {
		_transform.rotation = Quaternion.identity;
		float angle = 0;
		float easingTime = 0;
		float easingMaxTime = 5; 
		bool rayScaling = false;
		// The aim point starts at the player's current position and then trails it.
		Vector3 playerLastPosition = gameController.player.transform.position;
		while (true) {
			if (gameController.player) {
				Vector3 playerPosition = gameController.player.transform.position;
				
				// x and y trail the player through a deltaTime × 2 lerp, so the beam lags behind
				// sideways moves. z is copied directly.
				playerLastPosition = new Vector3 
				(
					Mathf.Lerp(playerLastPosition.x,playerPosition.x,Time.deltaTime*2f),
					Mathf.Lerp(playerLastPosition.y,playerPosition.y,Time.deltaTime*2f),
					playerPosition.z
				);
			}
			
			_transform.LookAt (playerLastPosition);
			easingTime+=Time.deltaTime;
			// The tilt uses Easing.ElasticEaseOut from 0 to 90 over the first 5 seconds, then
			// stays at 90.
			if (easingTime < easingMaxTime) {
				angle = Easing.ElasticEaseOut (easingTime, 0, 90f, easingMaxTime);
			} else {
				angle = 90f;
			}
			// Adds pitch about the local x axis on top of the LookAt result.
			_transform.Rotate (angle, 0f, 0f);
			if (ray) {
				ray.transform.position = _transform.position;
				ray.transform.rotation = _transform.rotation;
				// Alternating the x/z scale between 0.6 and 0.5 each physics step makes the beam
				// flicker.
				if (rayScaling) {
					ray.transform.localScale = new Vector3 (0.5f,0.5f,0.5f);
					rayScaling=!rayScaling;
				}
				else{
					ray.transform.localScale = new Vector3 (0.6f,0.5f,0.6f);
					rayScaling=!rayScaling;
				}
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	IEnumerator LaserAtack(){
		// Gives the boss one second to start turning before the mesh swap.
		yield return new WaitForSeconds (1);
		mesh1.enabled=false;
		mesh2.enabled=true;
		while (gameController.player) {
			emissionModule.enabled = true;
			audioManager.PlaySound(laser_charging);
			yield return new WaitForSeconds (3f);
			emissionModule.enabled=false;
			ray = Instantiate (rayPrefab, _transform.position, Quaternion.identity);
			lightPoint.enabled=true;
			audioManager.PlaySound(laser_shooting);
			// The beam lasts 5 + level seconds, e.g. 7 at level 2, before the next charge starts.
			yield return new WaitForSeconds (5f+GameManager.instance.gameVars["level"]);
			Destroy (ray);
			lightPoint.enabled = false;
			audioManager.StopSound(laser_shooting);
		}
		// Once the player is gone, any remaining beam and rays are removed.
		ClearRays ();
	}
}
