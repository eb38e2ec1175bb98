using UnityEngine;

/// <summary>
/// Easing curves: t is the time so far, b the start value, c the change and d the duration.
/// </summary>
public static class Easing {

	/// <summary>
	/// Overshoots the end value and settles on it in shrinking swings, like a released spring. At
	/// t = 0 it gives b, at t = d it gives b + c.
	/// </summary>
	public static float ElasticEaseOut(float t, float b, float c, float d) {
		if (t <= 0f) {
			return b;
		}
		if (t >= d) {
			return b + c;
		}

		t /= d;
		// The swing period is 0.3 of the duration; the phase shift makes the curve start at b.
		float period = d * 0.3f;
		float shift = period / 4f;

		return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - shift) * (2f * Mathf.PI) / period) + c + b;
	}
}
