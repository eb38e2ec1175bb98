/*
 * Pins the object at x and y zero and moves its z with the player, offset by the object's starting
 * z. An object starting at -10 with the player at 100 is placed at 90.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    Transform _transform;
    public GameObject player;
    private Vector3 offset;
    private Vector3 acceleration;
    private Vector3 newPosition;
    private Quaternion calibrationQuaternion;

    void Start()
    {
	    _transform = transform;
		offset = _transform.position;
	}

	void Update()
	{
		if (player != null)
		{
		    newPosition.x = 0f;
		    newPosition.y = 0f;
		    newPosition.z = player.transform.position.z + offset.z;
		    _transform.position = newPosition;
		}
	}
}
