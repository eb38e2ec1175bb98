using UnityEngine;

/// <summary>
/// Keeps a particle field around its object: each frame a particle farther than distance from the
/// field's position along an axis is moved to the other side, so the field that follows the ship
/// never runs out.
/// </summary>
[RequireComponent(typeof (ParticleSystem))]
public class InfiniteParticleField : MonoBehaviour {
	// the field's reach along each axis from its position
	public float distance;

	private ParticleSystem _particleSystem;
	private ParticleSystem.Particle[] particles;
	private Transform _transform;

	void Awake() {
		_transform = transform;
		_particleSystem = GetComponent<ParticleSystem>();
	}

	void LateUpdate() {
		if (distance <= 0.0f) {
			return;
		}

		int particleCount = _particleSystem.particleCount;
		if (particleCount == 0) {
			return;
		}

		// The buffer only grows, so it is reallocated just when the field gets more particles.
		if (particles == null || particles.Length < particleCount) {
			particles = new ParticleSystem.Particle[particleCount];
		}
		_particleSystem.GetParticles(particles);

		// Local particles are relative to the transform, so the field's centre is the origin;
		// World particles compare with the field's world position.
		Vector3 center = Vector3.zero;
		if (_particleSystem.main.simulationSpace != ParticleSystemSimulationSpace.Local) {
			center = _transform.position;
		}

		for (int i = 0; i < particleCount; i++) {
			Vector3 offset = particles[i].position - center;
			offset = new Vector3(Wrap(offset.x), Wrap(offset.y), Wrap(offset.z));
			particles[i].position = center + offset;
		}

		_particleSystem.SetParticles(particles, particleCount);
	}

	/// <summary>
	/// An offset past distance on one side comes back in from the other side, keeping how far it
	/// went over.
	/// </summary>
	float Wrap(float offset) {
		if (offset > distance || offset < -distance) {
			offset = Mathf.Repeat(offset + distance, distance * 2.0f) - distance;
		}
		return offset;
	}
}
