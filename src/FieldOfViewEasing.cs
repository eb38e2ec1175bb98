/*
 * Declares only a cached transform field and has no behaviour.
 */
using UnityEngine;

public class FieldOfViewEasing : MonoBehaviour
{
	private Transform _transform;
}
