/*
 * Adds movementSpeed along the object's forward direction to its Rigidbody's velocity on each
 * enable.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
	public float movementSpeed;
	private Rigidbody _rigidbody;

	void OnEnable () {		
		_rigidbody = GetComponent<Rigidbody>();
		_rigidbody.velocity = _rigidbody.velocity + transform.forward * movementSpeed;
	}
}
