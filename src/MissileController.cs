using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Homing missile. On enable it picks targets: the player if the shooter is an enemy, otherwise
/// obstacles and bosses. It steers toward the nearest target and moves only while it has one.
/// </summary>
public class MissileController : MonoBehaviour {
	public List<Transform> targets = new List<Transform>();
	public Transform target;
	public bool shooterIsEnemy;
	public float turnSpeed = 50.0f;
	public float moveSpeed = 45.0f;
	public float randomOffset = 10.0f;
	public GameObject trailPrefab;
	public float maxLifeTime = 30.0f;
	private GameObject trail;
	private GameObject player;
	private float lifeTime;
	private GameObject[] foundTargets;
	private bool targetLockedState;
	private Rigidbody playerRigidbody;
	private Transform _transform;
	private float startTurnSpeed;
	private float startRandomOffset;

	void Awake () {
		startTurnSpeed = turnSpeed;
		startRandomOffset = randomOffset;
	}

	void OnEnable () {
		_transform = transform;

		lifeTime = 0.0f;
		turnSpeed = startTurnSpeed;
		randomOffset = startRandomOffset;

		player = GameObject.FindWithTag("Player");
		playerRigidbody = player ? player.GetComponentInChildren<Rigidbody>() : null;

		// The trail spawns one unit behind the missile on Z. FixedUpdate then pins it to the
		// missile every step.
		trail = ReusingManager.Spawn(trailPrefab, new Vector3(_transform.position.x, _transform.position.y, _transform.position.z - 1), _transform.rotation);

		target = null;
		FindTargets();
	}

	void OnDisable () {
		// destroy trail
		RemoveTrail();
	}

	/// <summary>
	/// Rebuilds the list from scratch. Obstacles are skipped when within 20 units of the player or
	/// already locked by another missile. Bosses are always added, with no distance or lock check.
	/// </summary>
	public void FindTargets() {
		targets.Clear();

		if (shooterIsEnemy) {
			foundTargets = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject foundTarget in foundTargets)  {
				targets.Add(foundTarget.transform);
			}
		} else {
			foundTargets = GameObject.FindGameObjectsWithTag("Obstacle");
			foreach (GameObject foundTarget in foundTargets)  {
				// ignore targets near the player
				if (playerRigidbody) {
					float distanceToPlayer = (foundTarget.transform.position - playerRigidbody.transform.position).magnitude;
					if (distanceToPlayer > 20.0f) {
						// Every Obstacle must carry a Locked component, or this lookup fails.
						if (!foundTarget.gameObject.GetComponent<Locked>().enabled) {
							targets.Add(foundTarget.transform);
						}
					}
				}
			}

			// add boss element to the targets list
			foundTargets = GameObject.FindGameObjectsWithTag("Boss");
			foreach (GameObject foundTarget in foundTargets)  {
				targets.Add(foundTarget.transform);
			}
		}
	}

	public void SortTargetsByDistance() {
		if (targets.Count >= 1) {
			// Sorts nearest first, so index 0 becomes the chosen target.
			targets.Sort(delegate(Transform t1, Transform t2) {
				return Vector3.Distance(t1.transform.position, _transform.position).CompareTo(Vector3.Distance(t2.transform.position, _transform.position));
			});
		}
	}

	/// <summary>
	/// Searches again only when there is no target or it has been deactivated. A live target is
	/// kept even if a nearer one appears.
	/// </summary>
	public void FindTarget () {
		// if the target equals null or the target is not active
		if (target == null || !target.gameObject.activeInHierarchy) {
			FindTargets();

			// sort the targets by distances
			SortTargetsByDistance();

			// set the missile target to the nearby target
			if (targets.Count >= 1) {
				target = targets[0];
				
				// lock this target avoiding others missiles using it
				target.gameObject.GetComponent<Locked>().enabled = true;
			}
		}
	}

	void FixedUpdate () {
		trail.transform.position = _transform.position;

		// increment the time in the life of this missile
		lifeTime = lifeTime + Time.deltaTime;
		if (lifeTime > maxLifeTime) {
			ReusingManager.Despawn(gameObject);
			return;
		}

		FindTarget();

		if (target != null) {
			// up the turn speed while it is close to the target
			if (lifeTime > 1.0f) {
				if ((target.position - _transform.position).magnitude > 50) {
					randomOffset = 100;
					turnSpeed = 90;
				} else {
					randomOffset = 5;
					if ((target.position - _transform.position).magnitude < 10) {
						turnSpeed = 180;
					}
				}
			}

			// direction to the target with a random deviation
			Vector3 direction = target.position - _transform.position + Random.insideUnitSphere * randomOffset;
			direction.Normalize();

			// adjust the rotation to enemy target using turnSpeed to controls it
			_transform.rotation = Quaternion.RotateTowards(_transform.rotation, Quaternion.LookRotation(direction), turnSpeed * Time.deltaTime);

			// move the missile in the forward direction
			if (playerRigidbody) {
				// Speed is relative to the player's forward speed: moveSpeed 45 with the player at
				// 30 gives 75 units per second.
				_transform.Translate(Vector3.forward * (Time.deltaTime * (moveSpeed + playerRigidbody.velocity.z)));
			}
		}
	}

	public void RemoveTrail() {
		if (trail) {
			trail.GetComponent<TrailRemover>().StartRemoveTrail();
		}
	}
}
