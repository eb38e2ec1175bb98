// Stands in for Kino.AnalogGlitch (image effect): holds its fields, draws nothing.
using UnityEngine;

namespace Kino {

	public class AnalogGlitch : MonoBehaviour {
		public float scanLineJitter = 0f;
		public float verticalJump = 0f;
		public float horizontalShake = 0f;
		public float colorDrift = 0f;
	}
}
