/*
 * Runs a pyramid boss whose two top pieces and two bottom pieces spin in opposite directions.
 * During an attack it lays mines and then launches them at the player. OnEnable reads the player's
 * Powers and makes the boss invincible unless power2Active is set. Each Atacking run drops ten
 * mines along the path, then opens the pieces and becomes vulnerable, sends every mine at the
 * player, closes up and starts the next run. StopAtack ends the cycle and damages the mines still
 * listed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BossPyramid : MonoBehaviour 
{
	public GameObject minePrefab;
	public Transform top1;
	public Transform bottom1;
	public Transform top2;
	public Transform bottom2;
	
	Quaternion newrRotation;
	
	GameController gameController;

	Powers playerPowers;

	AudioManager audioManager;

	/// <summary>
	/// Mines from the current volley only. Each Atacking run clears the list.
	/// </summary>
	public List<GameObject> mines = new List<GameObject>();
	/// <summary>
	/// Distance the boss must travel along z between mine drops.
	/// </summary>
	public float spawnDistanceIntervalMax = 5f;

	float spawnDistanceInterval;
	float lastPosition;
	float pathLenght;

	HealthManager healthManager;
	string spawn = "boss_mine_spawn";
	string atack = "boss_mine_launch";

	// Cache values
	private Transform _transform;

	// Use this for initialization
	private void Start () {
		audioManager = AudioManager.instance;
	}

	private void OnEnable () {
		// Cache most used components
		_transform = transform;

		healthManager = GetComponent<HealthManager>();
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent <GameController>();
			// playerPowers is read right after without a null check, so the GameController must be
			// found here.
			playerPowers = gameController.player.GetComponent <Powers>();
		}
		if (playerPowers.power2Active){
			// It's weaker without the other abilities
		} else {
			// It's a beast with them
			healthManager.invincible = true;
		}

		mines.Clear ();
		lastPosition = _transform.position.z;
		spawnDistanceInterval = spawnDistanceIntervalMax;
	}

	// Update is called once per frame
	private void Update () {
		// The tops turn +10 degrees per second and the bottoms −10 degrees per second about their
		// own y axis.
		top1.Rotate(new Vector3(0,10f * Time.deltaTime,0), Space.Self);
		bottom1.Rotate(new Vector3(0,-10f * Time.deltaTime,0), Space.Self);
		top2.Rotate(new Vector3(0,10f * Time.deltaTime,0), Space.Self);
		bottom2.Rotate(new Vector3(0,-10f * Time.deltaTime,0), Space.Self);
	}

	public void StartAtack() {
		StartCoroutine (Atacking ());
	}

	public void StopAtack () {
		StopAllCoroutines ();
		// Each mine with a HealthManager takes 100 damage. The list is cleared either way.
		if (mines.Count>0)
			foreach (GameObject minePiece in mines)
				if (minePiece.GetComponent<HealthManager>())
					minePiece.GetComponent<HealthManager>().ReduceHealth(100);
		mines.Clear ();
	}

	public void SuperAtack() {
	}
		
	IEnumerator Atacking() {
		// The counter is local, so every run starts from zero mines.
		int mineCount=0;
		mines.Clear ();
		while (mineCount<10) {
			pathLenght = _transform.position.z - lastPosition;	
			// With the default of 5, a mine drops each time the boss has moved more than 5 units
			// along z since the last drop.
			if (pathLenght>spawnDistanceInterval) {
				pathLenght=0;
				lastPosition = _transform.position.z;
				// x and y are scaled by a random 0.5 to 2 factor, then clamped to the boundary.
				// The mine sits 10 units behind the boss along z.
				mines.Add (ReusingManager.Spawn (minePrefab, new Vector3 (Mathf.Clamp(_transform.position.x*Random.Range(0.5f,2f),gameController.boundary.xMin,gameController.boundary.xMax),
																						  Mathf.Clamp(_transform.position.y*Random.Range(0.5f,2f),gameController.boundary.yMin,gameController.boundary.yMax), 
																						  _transform.position.z - 10), Quaternion.identity));
				audioManager.PlaySound(spawn);
				mineCount++;
			}
			// Checked once a frame until ten mines are down.
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(1f);
		// The boss can be damaged only while it is opened up.
		healthManager.invincible = false;
		// Lerp with a per-frame factor only approaches its target, so the loop stops at 2.9 and
		// the pieces are snapped to their open positions afterwards.
		while (top1.localPosition.y<2.9f){
			top1.localPosition = new Vector3(0,Mathf.Lerp(top1.localPosition.y, 3, Time.deltaTime*3),0);
			bottom1.localPosition = new Vector3(0,Mathf.Lerp(bottom1.localPosition.y, 1, Time.deltaTime*2),0);
			top2.localPosition = new Vector3(0,Mathf.Lerp(top2.localPosition.y, -3, Time.deltaTime*3),0);
			bottom2.localPosition = new Vector3(0,Mathf.Lerp(bottom2.localPosition.y, -1, Time.deltaTime*2),0);
			yield return new WaitForEndOfFrame();
		}
		top1.localPosition = new Vector3(0,3,0);
		bottom1.localPosition = new Vector3(0,1,0);
		top2.localPosition = new Vector3(0,-3,0);
		bottom2.localPosition = new Vector3(0,-1,0);

		yield return new WaitForSeconds(1);
		// Every listed mine must carry a MineController, since it is called without a check.
		if (mines.Count>0)
			foreach (GameObject mine in mines)
				mine.GetComponent<MineController>().MoveToPlayer();

		audioManager.PlaySound(atack);
		// The pieces collapse to the centre right after the launch.
		top1.localPosition = new Vector3(0,0,0);
		bottom1.localPosition = new Vector3(0,0,0);
		top2.localPosition = new Vector3(0,0,0);
		bottom2.localPosition = new Vector3(0,0,0);
		
		// Invincibility is restored under the same rule as in OnEnable.
		if (!playerPowers.power2Active)
			healthManager.invincible = true;
		// Starts the next volley; the mine count and list start again from zero in the new run.
		StartCoroutine (Atacking ());
	}
}
