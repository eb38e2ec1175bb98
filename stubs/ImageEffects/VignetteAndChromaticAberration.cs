// Stands in for UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration (image effect): holds its fields, draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {

	public class VignetteAndChromaticAberration : MonoBehaviour {
		public float chromaticAberration = 0.2f;
	}
}
