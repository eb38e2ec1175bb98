/*
 * Turns this component off three seconds after each time it is enabled.
 */
using UnityEngine;

public class DestroyedByPlayer : MonoBehaviour
{
	void OnEnable()
	{
		Invoke("Disable", 3f);
	}

	void Disable()
	{
		enabled = false;
	}
}
