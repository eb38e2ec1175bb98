// Stands in for Kino.DigitalGlitch (image effect): holds its fields, draws nothing.
using UnityEngine;

namespace Kino {

	public class DigitalGlitch : MonoBehaviour {
		public float intensity = 0f;
	}
}
