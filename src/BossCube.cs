/*
 * Runs a boss made of four child cubes that keep hopping between corners of a shared box and,
 * while attacking, drop block obstacles ahead of the boss. A second after enable, Update calls
 * FindCubeToMove, which mirrors one random cube across one random axis and starts MovingCube.
 * MovingCube calls FindCubeToMove again on arrival, so the shuffle repeats on its own. StartAtack
 * runs the Atacking coroutine, whose spawn spacing also sets the cube speed. StopAtack stops every
 * coroutine, including the cube shuffle, and damages the spawned blocks through their
 * HealthManagers.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BossCube : MonoBehaviour 
{
	public float tumble;
	public GameObject blockPrefab;
	public GameObject missilePrefab;
	public GameObject cube1;
	public GameObject cube2;
	public GameObject cube3;
	public GameObject cube4;

	private GameObject cubeToMove;
	private Vector3 newPosition;
	
	/// <summary>
	/// Scratch list rebuilt on each FindCubeToMove with the three cubes that are not moving. It is
	/// used for the occupied-corner test.
	/// </summary>
	public List<Transform> cubes;
	/// <summary>
	/// Blocks spawned in the current attack. StopAtack damages them and empties the list.
	/// </summary>
	public List<GameObject> cubeBlocks = new List<GameObject>();
	
	public float spawnDistanceIntervalMax = 200f;
	public float spawnDistanceIntervalMin = 70f;
	/// <summary>
	/// Distance along z between block spawns. It shrinks with health and also drives the cube speed
	/// in MovingCube.
	/// </summary>
	private float spawnDistanceInterval;

	private bool movingCubes;

	bool superAtacking;
	
	HealthManager healthManager;
	
	float lifeTime;
	float lastPosition;
	float pathLenght;

	AudioManager audioManager;
	string atack = "boss_block_spawn";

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
		lifeTime = 0;
		pathLenght = 0;
		lastPosition = _transform.position.z;
		spawnDistanceInterval = spawnDistanceIntervalMax;
		movingCubes=false;
		cubeBlocks.Clear();
		// Each cube starts on its own corner of a 10-unit box, so no two share a position, and
		// every later move stays on these ±5 corners.
		cube1.transform.localPosition=new Vector3(-5f,-5f,-5f);
		cube2.transform.localPosition=new Vector3(5f,-5f,5f);
		cube3.transform.localPosition=new Vector3(-5f,5f,5f);
		cube4.transform.localPosition=new Vector3(5f,5f,-5f);

	}

	// Update is called once per frame
	private void Update () {
		// The shuffle starts once, one second after enable. movingCubes keeps it from starting
		// again.
		if (movingCubes==false) {
			lifeTime += Time.deltaTime;
			if (lifeTime > 1f) {
				movingCubes=true;
				FindCubeToMove();
			}
		}

		// On game over the boss's atacking flag is cleared first, so this branch runs only once.
		if (GameManager.instance.gameState == GameManager.GameState.GAMEOVER && 
			_transform.GetComponent<BossController>().atacking) {
			_transform.GetComponent<BossController>().atacking = false;
			StopAtack();
		}	
	}

	public void StartAtack() {
		StartCoroutine (Atacking ());
	}

	public void StopAtack() {
		StopAllCoroutines ();
		// Only blocks with a HealthManager in them are hit, with 10000 damage to each such child.
		if (cubeBlocks.Count>0) {
			foreach (GameObject cubeBlock in cubeBlocks){
				if (cubeBlock.GetComponentInChildren<HealthManager>()){
					foreach	(HealthManager childCube in cubeBlock.GetComponentsInChildren<HealthManager>())
						childCube.ReduceHealth(10000);
				}
			}
			cubeBlocks.Clear();
		}
	}

	public void SuperAtack() {
	}
		
	IEnumerator Atacking() {
		while (true) {
			// Distance travelled along z since the last block.
			pathLenght = _transform.position.z - lastPosition;	
			if (pathLenght>spawnDistanceInterval) {
				pathLenght=0;
				lastPosition = _transform.position.z;
				// Blocks appear 10 units further along z than the boss and are kept for StopAtack.
				cubeBlocks.Add (ReusingManager.Spawn (blockPrefab, new Vector3 (_transform.position.x, _transform.position.y, _transform.position.z + 10), Quaternion.identity));
				audioManager.PlaySound(atack);
			}
			yield return new WaitForSeconds (0.1f);
			// Spacing follows the health fraction and is clamped: with max 200 and min 70, half
			// health gives 100 and 20% health gives 70 instead of 40.
			spawnDistanceInterval = Mathf.Clamp (spawnDistanceIntervalMax * (healthManager.healthVars.GetFloat ("health") / healthManager.healthMax), spawnDistanceIntervalMin, spawnDistanceIntervalMax);
		}
	}

	public void FindCubeToMove() {
		int side1 = 1;
		int side2 = 1;
		int side3 = 1;
		
		// Integer Random.Range excludes the top value, so exactly one of the three axes is chosen
		// for mirroring.
		switch (Random.Range(0,3))
		{
			case 0:
				side1 = -1;
			break;
			
			case 1:
				side2 = -1;
			break;
			
			case 2:
				side3 = -1;
			break;
		}
		
		cubes.Clear();

		// Values 0 to 3 pick which cube moves. The other three go into cubes for the collision
		// check.
		switch (Random.Range(0,4))
		{
			case 0:
				cubeToMove = cube1;
				cubes.Add(cube2.transform);
				cubes.Add(cube3.transform);
				cubes.Add(cube4.transform);
			break;
			
			case 1:
				cubeToMove = cube2;
				cubes.Add(cube1.transform);
				cubes.Add(cube3.transform);
				cubes.Add(cube4.transform);
			break;
			
			case 2:
				cubeToMove = cube3;
				cubes.Add(cube1.transform);
				cubes.Add(cube2.transform);
				cubes.Add(cube4.transform);
			break;
			
			case 3:
				cubeToMove = cube4;
				cubes.Add(cube1.transform);
				cubes.Add(cube2.transform);
				cubes.Add(cube3.transform);
			break;
			
			default:
				cubeToMove = cube1;
			break;
		}

		// Flipping one sign moves the cube to a neighbouring corner, e.g. cube1 flipped on x goes
		// from (-5,-5,-5) to (5,-5,-5).
		newPosition = new Vector3(cubeToMove.transform.localPosition.x*side1,cubeToMove.transform.localPosition.y*side2,cubeToMove.transform.localPosition.z*side3);

		// If the space is already ocupied, then find other side
		bool found = false;
		// Exact float comparison holds here because every position is built from ±5 and snapped at
		// the end of MovingCube.
		foreach (Transform cube in cubes) {
			if (cube.localPosition.x==newPosition.x)
				if (cube.localPosition.y==newPosition.y)
					if (cube.localPosition.z==newPosition.z) {
						found=true;
						break;
					}
		}

		if (found==true) {
			// The target corner is taken, so the method tries again with fresh random picks.
			FindCubeToMove();
		}else {
			StartCoroutine(MovingCube());
		}
	}
	
		
	IEnumerator MovingCube() {
		while ((cubeToMove.transform.localPosition-newPosition).magnitude > 0.1f){
			// The step is deltaTime × (max − current spacing). Before StartAtack and at full
			// health the spacing equals max, so the cube does not move. With 200 and 100 it moves
			// 100 units per second.
			cubeToMove.transform.localPosition=new Vector3(Mathf.MoveTowards(cubeToMove.transform.localPosition.x,newPosition.x,Time.deltaTime*(spawnDistanceIntervalMax-spawnDistanceInterval)),
													  	   Mathf.MoveTowards(cubeToMove.transform.localPosition.y,newPosition.y,Time.deltaTime*(spawnDistanceIntervalMax-spawnDistanceInterval)),
													       Mathf.MoveTowards(cubeToMove.transform.localPosition.z,newPosition.z,Time.deltaTime*(spawnDistanceIntervalMax-spawnDistanceInterval)));

			yield return new WaitForEndOfFrame();
		}
		// Snaps the last sub-0.1 gap so the exact comparison in FindCubeToMove keeps matching.
		cubeToMove.transform.localPosition=newPosition;
		FindCubeToMove();
	}
}
