/*
 * Makes a rigidbody keep its starting forward speed while a coroutine periodically sets a sideways
 * target. FixedUpdate eases the sideways velocity toward that target, clamps the position to the
 * boundary and banks the body with its sideways speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Boundary {
	public float rangeHorisontal;
	public float rangeVertical;
	/// <summary>
	/// Only the min and max bounds are read here, and yMin and yMax clamp z, not y.
	/// </summary>
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
}
public class EvasiveManeuver : MonoBehaviour
{
    Transform _transform;
    public float dodge;
	public float smoothing;
	public Boundary boundary;
	public float tilt;
	public Vector2 startWait;
	public Vector2 maneuverTime;
	public Vector2 maneuverWait;

	private float targetManeuver;
	private Rigidbody _rigidbody;
	private float currentSpeed;
	private float newManeuver;

	void Start ()
	{
	    _transform = transform;
		_rigidbody = GetComponent<Rigidbody>();
		StartCoroutine(Evade());
		// The z velocity the body has at Start is held for the whole flight.
		currentSpeed = _rigidbody.velocity.z;
	}

	void FixedUpdate ()
	{
		newManeuver = Mathf.MoveTowards(_rigidbody.velocity.x, targetManeuver, Time.deltaTime * smoothing);

		_rigidbody.velocity = new Vector3(newManeuver, 0f, currentSpeed);
		_rigidbody.position = new Vector3
			(
				Mathf.Clamp(_rigidbody.position.x, boundary.xMin, boundary.xMax),
				0f,
				Mathf.Clamp(_rigidbody.position.z, boundary.yMin, boundary.yMax)
			);

		// With tilt 10 and a sideways speed of 2, the body rolls 20 degrees and yaws -10 degrees.
		_rigidbody.rotation = Quaternion.Euler(0f, _rigidbody.velocity.x * -tilt / 2f, _rigidbody.velocity.x * tilt);
	}

	private IEnumerator Evade()
	{
		yield return new WaitForSeconds(Random.Range(startWait.x, startWait.y));
		while (true)
		{
			// Using the sign opposite to x steers toward the centre: at x = 3 the target lies
			// between -1 and -dodge.
			targetManeuver = Random.Range(1f, dodge) * -Mathf.Sign (_transform.position.x);
			yield return new WaitForSeconds(Random.Range(maneuverTime.x, maneuverTime.y));
			targetManeuver = 0f;
			yield return new WaitForSeconds(Random.Range(maneuverWait.x, maneuverWait.y));
		}
	}
}
