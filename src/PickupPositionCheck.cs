/*
 * On each enable, clamps the pickup's X and Y to the GameController's boundary, leaving Z
 * unchanged.
 */
using UnityEngine;

public class PickupPositionCheck : MonoBehaviour {
	private GameController gameController;
	private Transform _transform;

	void OnEnable () {
		_transform = transform;

		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
		// If no object is tagged GameController, the position is left as it is.
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent<GameController>();

			// clamp pickup's the position in the playable area
			transform.position = new Vector3(Mathf.Clamp(_transform.position.x, gameController.boundary.xMin, gameController.boundary.xMax), Mathf.Clamp(_transform.position.y, gameController.boundary.yMin, gameController.boundary.yMax), _transform.position.z);
		}
	}
}
