/*
 * Pulls every particle toward a target by adding a steering velocity each frame. The target is
 * first converted into the particle system's simulation space so that it matches particle
 * positions.
 */
using UnityEngine;

public class ParticleSeek : MonoBehaviour {
	public float force = 10.0f;
	public Transform target;
	private ParticleSystem _particleSystem;

	void Start() {
		_particleSystem = GetComponent<ParticleSystem>();
	}

	void LateUpdate() {
		// A new array sized to the current particle count is allocated every frame.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_particleSystem.particleCount];

		_particleSystem.GetParticles(particles);

		for (var i = 0; i < particles.Length; i++) {
			var particle = particles[i];
			Vector3 targetPosition;

			// Converts the target to the simulation space, in which the particle's position and
			// velocity are given.
			if (_particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Local) {
				// Local space uses this object's transform, Custom uses the configured transform,
				// and World uses the target's position unchanged.
				targetPosition = transform.InverseTransformPoint(target.position);
			} else {
				if (_particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Custom) {
					targetPosition = _particleSystem.main.customSimulationSpace.InverseTransformPoint(target.position);
				} else {
					targetPosition = target.position;
				}
			}

			var direction = (targetPosition - particle.position).normalized;
			// The added speed is force per second. For example, force 10 at a deltaTime of 0.02
			// adds 0.2 per frame, building up over time.
			var targetVelocity = direction * force * Time.deltaTime;

			particle.velocity += targetVelocity;
			// Particle is a struct, so the changed copy must be stored back before SetParticles.
			particles[i] = particle;
		}

		_particleSystem.SetParticles(particles, particles.Length);
	}
}
