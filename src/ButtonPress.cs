/*
 * Plays the button sound when OnPressed is called, except during the first second after the scene
 * loads.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour
{
	AudioManager audioManager;
	string button = "button";

	// Use this for initialization
	private void Start () {
		audioManager = AudioManager.instance;
	}

	public void OnPressed () {
		if (Time.timeSinceLevelLoad>1f)
			audioManager.PlaySound (button);
	}
}
