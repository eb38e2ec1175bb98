/*
 * Draws plexus lines between nearby particles each frame, using a pool of LineRenderers cloned
 * from a template. LateUpdate trims the pool to maxLineRenderers and then tests every particle
 * pair once. A pair closer than maxDistance gets the next pooled renderer, creating one when the
 * pool runs short. Renderers left over are disabled, so the pool's size is the highest number of
 * lines needed in any frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (ParticleSystem))]
public class ParticlePlexusStars : MonoBehaviour
{
    public float maxDistance = 1f;
    public int maxConnections = 5;
    public int maxLineRenderers = 100;
    public float maxWidth = 1f;
    public float minWidth;
    public bool dynamical = false;
    /// <summary>
    /// Written only when dynamical is set, and used just to scale line alpha.
    /// </summary>
    private float distancePercent;
    private List<LineRenderer> lineRenderers = new List<LineRenderer>();
    private ParticleSystem particleSystem;
    private ParticleSystem.Particle[] particles;
    private ParticleSystem.MainModule particleSystemMainModule;
    public LineRenderer lineRendererTemplate;
    private Transform _transform;


    private void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
        particleSystemMainModule = particleSystem.main;
    }


    private void LateUpdate()
    {
        int maxParticles = particleSystemMainModule.maxParticles;

        // The buffer only grows. It is reallocated when it is missing or smaller than the current
        // maxParticles.
        if (particles == null || particles.Length < maxParticles)
        {
            particles = new ParticleSystem.Particle[maxParticles];
        }

        int connections = 0;
        int constructed = lineRenderers.Count;

        // Destroys renderers beyond the cap when maxLineRenderers is lowered. For example, 120
        // constructed with a cap of 100 destroys indices 100 to 119 and leaves constructed at 100.
        if (constructed > maxLineRenderers)
        {
            for (int i = maxLineRenderers; i < constructed; i++)
            {
                Destroy(lineRenderers[i].gameObject);
            }

            int toRemove = constructed - maxLineRenderers;
            lineRenderers.RemoveRange(maxLineRenderers, toRemove);
            constructed -= toRemove;
        }

        // If either limit is zero, connections stays 0 and the final loop disables every pooled
        // renderer.
        if (maxConnections > 0 && maxLineRenderers > 0)
        {
            particleSystem.GetParticles(particles);

            int particleCount = particleSystem.particleCount;
            // Comparing squared distances avoids a square root per pair. For example, maxDistance
            // 2 gives a threshold of 4.
            float maxDistanceSqr = maxDistance*maxDistance;

            // Chooses the parent for new line renderers. Local and World use this object, Custom
            // uses the configured simulation transform, and any other value throws.
            switch (particleSystemMainModule.simulationSpace)
            {
                case ParticleSystemSimulationSpace.Local:
                    _transform = transform;
                    break;
                case ParticleSystemSimulationSpace.World:
                    _transform = transform;
                    break;
                case ParticleSystemSimulationSpace.Custom:
                    _transform = particleSystemMainModule.customSimulationSpace;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Unsupported simulation space '{0}'.",
                        Enum.GetName(typeof (ParticleSystemSimulationSpace), particleSystemMainModule.simulationSpace)));
            }

            Vector3 particle1position;
            Vector3 particle2position;
            float sqrMagnitude;
            int connectionsForParticle;

            for (int particle1index = 0; particle1index < particleCount; particle1index++)
            {
                // Stops scanning once the total cap is reached. A second check inside the loop
                // catches the case where the cap is hit partway through a particle's pairs.
                if (connections == maxLineRenderers)
                {
                    break;
                }

                particle1position = particles[particle1index].position;
                connectionsForParticle = 0;

                // Starting at particle1index + 1 visits each pair once. maxConnections therefore
                // limits only the lines a particle starts, not the lines that end on it.
                for (int particle2index = particle1index + 1; particle2index < particleCount; particle2index++)
                {
                    particle2position = particles[particle2index].position;

                    sqrMagnitude = Vector3.SqrMagnitude(particle1position - particle2position);

                    if (sqrMagnitude < maxDistanceSqr)
                    {
                        LineRenderer lineRenderer;

                        // The pool is used in order, with connections as the index, and it grows
                        // by exactly one when the index reaches its end. The lookup below
                        // therefore always finds a renderer.
                        if (connections == constructed)
                        {
                            lineRenderer = Instantiate(lineRendererTemplate, _transform, false);
                            lineRenderers.Add(lineRenderer);

                            constructed++;
                        }


                        lineRenderer = lineRenderers[connections];

                        if (dynamical)
                        {
                          // Closer pairs get a larger fraction. For example, squared distance 1
                          // with a threshold of 4 gives 0.75, so a template alpha of 0.8 becomes
                          // 0.6. The clamp keeps the result between 0 and the template alpha.
                          distancePercent = (maxDistanceSqr - sqrMagnitude)/maxDistanceSqr;

                          lineRenderer.startColor = new Color(lineRendererTemplate.startColor.r,
                            lineRendererTemplate.startColor.g, lineRendererTemplate.startColor.b,
                            Mathf.Clamp(lineRendererTemplate.startColor.a*distancePercent, 0f,
                              lineRendererTemplate.startColor.a));

                          lineRenderer.endColor = new Color(lineRendererTemplate.endColor.r,
                            lineRendererTemplate.endColor.g, lineRendererTemplate.endColor.b,
                            Mathf.Clamp(lineRendererTemplate.endColor.a * distancePercent, 0f,
                              lineRendererTemplate.endColor.a));

                          // Line width at each end is half of that particle's current size.
                          lineRenderer.startWidth = particles[particle1index].GetCurrentSize(particleSystem)/2;
                          lineRenderer.endWidth = particles[particle2index].GetCurrentSize(particleSystem)/2;
                        }

                        lineRenderer.enabled = true;
                        // Positions are given in the particle system's simulation space.
                        // World-space lines use them directly, while Local and Custom lines are
                        // read relative to their parent.
                        lineRenderer.useWorldSpace =
                            particleSystemMainModule.simulationSpace ==
                            ParticleSystemSimulationSpace.World;

                        lineRenderer.SetPosition(0, particle1position);
                        lineRenderer.SetPosition(1, particle2position);

                        connections++;
                        connectionsForParticle++;

                        // Ends this particle's pairs once it has started maxConnections lines, or
                        // once the global cap is reached.
                        if (connectionsForParticle == maxConnections ||
                            connections == maxLineRenderers)
                        {
                            break;
                        }
                    }
                }
            }
        }

        // Hides pooled renderers not used this frame, keeping them for later frames.
        for (int i = connections; i < constructed; i++)
        {
            lineRenderers[i].enabled = false;
        }
    }
}
