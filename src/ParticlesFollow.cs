/*
 * Each frame, sets every particle's Z velocity to followRigidbody's Z velocity times followRate.
 */
using UnityEngine;

public class ParticlesFollow : MonoBehaviour {
	public Rigidbody followRigidbody;
	public float followRate;
	private ParticleSystem _particleSystem;
	private ParticleSystem.Particle particle;

	void Start() {
		_particleSystem = GetComponent<ParticleSystem>();
	}

	void LateUpdate() {
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_particleSystem.particleCount];

		_particleSystem.GetParticles(particles);

		for (var i = 0; i < particles.Length; i++) {
			particle = particles[i];
            // Only Z is replaced. X and Y keep the particle's own velocity.
            particle.velocity = new Vector3(particle.velocity.x, particle.velocity.y, followRigidbody.velocity.z * followRate);
			particles[i] = particle;
		}

		_particleSystem.SetParticles(particles, particles.Length);
	}
}
