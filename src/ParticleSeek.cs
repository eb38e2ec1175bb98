using UnityEngine;

/// <summary>
/// Pulls every particle toward target each frame. target must be set.
/// </summary>
public class ParticleSeek : MonoBehaviour {
	public float force = 10.0f;
	public Transform target;
	private ParticleSystem _particleSystem;

	void Start() {
		_particleSystem = GetComponent<ParticleSystem>();
	}

	void LateUpdate() {
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_particleSystem.particleCount];

		_particleSystem.GetParticles(particles);

		for (var i = 0; i < particles.Length; i++) {
			var particle = particles[i];
			Vector3 particlePosition;

			// Converts the particle to world space so the direction compares with target's world
			// position.
			if (_particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Local) {
				particlePosition = transform.TransformPoint(particle.position);
			} else {
				if (_particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Custom) {
					particlePosition = _particleSystem.main.customSimulationSpace.TransformPoint(particle.position);
				} else {
					particlePosition = particle.position;
				}
			}

			var direction = (target.position - particlePosition).normalized;
			// The speed gain is force per second: force 10 at 60 fps adds about 0.17 per frame.
			var targetVelocity = direction * force * Time.deltaTime;

			particle.velocity += targetVelocity;
			// Particle is a struct, so the changed copy must be written back before SetParticles.
			particles[i] = particle;
		}

		_particleSystem.SetParticles(particles, particles.Length);
	}
}
