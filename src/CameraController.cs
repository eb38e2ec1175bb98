using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using Kino;

/// <summary>
/// Sits on the player camera: keeps the normal field of view of the orientation, eases the view
/// in at the start of a run and drives the camera's image effects.
/// </summary>
public class CameraController : MonoBehaviour {
	// normal field of view of the current orientation (60 portrait, 35 landscape)
	public float FOWNormal = 60.0f;

	// true while the field of view eases in; a caller clearing it stops the easing
	public bool easing;

	public DigitalGlitch digitalGlitch;

	private Camera _camera;
	private AnalogGlitch analogGlitch;
	private VignetteAndChromaticAberration vignette;

	// field of view easing
	private float easingTime;
	private float easingMaxTime = 3.0f;
	private bool easingRunning;

	// analog glitch fading
	private float glitchStrength;
	private float glitchFadeSpeed;
	private bool glitchFading;

	// image effects' states noted by EnableAllEffects
	private bool vignetteWasEnabled;
	private bool digitalGlitchWasEnabled;
	private bool analogGlitchWasEnabled;

	void Awake() {
		// Cache the camera and its image effects; others read digitalGlitch from their Start.
		_camera = GetComponent<Camera>();
		digitalGlitch = GetComponent<DigitalGlitch>();
		analogGlitch = GetComponent<AnalogGlitch>();
		vignette = GetComponent<VignetteAndChromaticAberration>();
	}

	/// <summary>
	/// Sets the normal field of view only; the callers set the camera's field of view from it.
	/// </summary>
	public void SetFOWNormal(float fow) {
		FOWNormal = fow;
	}

	/// <summary>
	/// Eases the field of view from the wide FOWNormal + 65 to FOWNormal in unscaled time, so it
	/// runs while time is frozen. Clearing easing stops it where it is.
	/// </summary>
	public void StartFieldOfViewEasing() {
		easingTime = 0.0f;
		easing = true;
		_camera.fieldOfView = FOWNormal + 65.0f;

		if (!easingRunning && gameObject.activeInHierarchy) {
			StartCoroutine(EasingFieldOfView());
		}
	}

	IEnumerator EasingFieldOfView() {
		easingRunning = true;

		while (easing && easingTime < easingMaxTime) {
			yield return null;

			// stopped by a caller: the field of view is left to it
			if (!easing) {
				break;
			}

			easingTime += Time.unscaledDeltaTime;
			_camera.fieldOfView = Easing.ElasticEaseOut(Mathf.Min(easingTime, easingMaxTime), FOWNormal + 65.0f, -65.0f, easingMaxTime);
		}

		if (easing) {
			_camera.fieldOfView = FOWNormal;
		}
		easing = false;
		easingRunning = false;
	}

	/// <summary>
	/// A light, short glitch for a hit.
	/// </summary>
	public void StartOutAnalogGlitchEffect() {
		StartOutAnalogGlitch(0.25f, 0.5f);
	}

	/// <summary>
	/// A full glitch fading out slowly, ending the intro.
	/// </summary>
	public void StartOutAnalogGlitchEffectMax() {
		StartOutAnalogGlitch(1.0f, 2.0f);
	}

	/// <summary>
	/// A full glitch fading out quickly, on later menu loads.
	/// </summary>
	public void StartOutAnalogGlitchEffectMaxFast() {
		StartOutAnalogGlitch(1.0f, 0.5f);
	}

	/// <summary>
	/// Jumps the analog glitch to strength and fades it to 0 over length unscaled seconds. A new
	/// glitch during a fade takes over the running fade.
	/// </summary>
	void StartOutAnalogGlitch(float strength, float length) {
		glitchStrength = strength;
		glitchFadeSpeed = strength / length;
		analogGlitch.enabled = true;
		SetAnalogGlitch(glitchStrength);

		if (!glitchFading && gameObject.activeInHierarchy) {
			StartCoroutine(FadingAnalogGlitch());
		}
	}

	IEnumerator FadingAnalogGlitch() {
		glitchFading = true;

		while (glitchStrength > 0.0f) {
			yield return null;
			glitchStrength = Mathf.MoveTowards(glitchStrength, 0.0f, glitchFadeSpeed * Time.unscaledDeltaTime);
			SetAnalogGlitch(glitchStrength);
		}

		glitchFading = false;
	}

	void SetAnalogGlitch(float strength) {
		analogGlitch.scanLineJitter = strength;
		analogGlitch.verticalJump = strength * 0.1f;
		analogGlitch.horizontalShake = strength * 0.2f;
		analogGlitch.colorDrift = strength;
	}

	/// <summary>
	/// Notes which image effects are on and turns them all on (for a screenshot).
	/// </summary>
	public void EnableAllEffects() {
		vignetteWasEnabled = vignette.enabled;
		vignette.enabled = true;
		digitalGlitchWasEnabled = digitalGlitch.enabled;
		digitalGlitch.enabled = true;
		analogGlitchWasEnabled = analogGlitch.enabled;
		analogGlitch.enabled = true;
	}

	/// <summary>
	/// Puts each image effect back as EnableAllEffects found it.
	/// </summary>
	public void RestoreAllEffects() {
		vignette.enabled = vignetteWasEnabled;
		digitalGlitch.enabled = digitalGlitchWasEnabled;
		analogGlitch.enabled = analogGlitchWasEnabled;
	}
}
