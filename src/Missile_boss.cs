using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Boss missile that drifts toward the player in X/Y and aims at a lagging copy of the player's
/// position.
/// </summary>
public class Missile_boss : MonoBehaviour {
	private GameObject player;
	private Transform playerTransform;
	private Vector3 playerPosition;
	private Vector3 playerLastPosition;
	private Transform _transform;

	void OnEnable () {
		_transform = transform;

		player = GameObject.FindWithTag("Player");
		playerTransform = player.transform;

		StartCoroutine(RotateToPlayer());
	}

	void Update () {
		// position of the missile is controls by a rateless slave signal
		if (player)
			_transform.position = new Vector3(Mathf.MoveTowards(_transform.position.x, playerTransform.position.x, Time.deltaTime * 2), Mathf.MoveTowards(_transform.position.y, playerTransform.position.y, Time.deltaTime * 2), _transform.position.z);
	}

	IEnumerator RotateToPlayer() {
		Vector3 playerLastPosition = playerTransform.position;

		while (true) {
			// check the reference is valid to avoid errors when destroying objects
			if (player) {
				Vector3 playerPosition = playerTransform.position;
				// The aim point eases toward the player in X/Y but takes the player's Z directly,
				// so the nose trails sideways movement only.
				playerLastPosition = new Vector3(Mathf.Lerp(playerLastPosition.x, playerPosition.x, Time.deltaTime * 2), Mathf.Lerp(playerLastPosition.y, playerPosition.y, Time.deltaTime * 2), playerPosition.z);
			}

			// head of the missile tracking in a slower version of player
			_transform.LookAt(playerLastPosition);

			yield return new WaitForFixedUpdate();
		}
	}
}
