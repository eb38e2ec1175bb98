// Stand-in for Unity's drawn things (Camera, Skybox, Light, renderers, TextMesh, Canvas, ParticleSystem): they keep their state, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Skybox : Behaviour { }

    public class Light : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1f, endWidth = 1f;
        public bool useWorldSpace = true;
        Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            // An index past the end grows the list here. In Unity, SetPosition needs an index
            // below positionCount.
            if (index >= m_Positions.Length) Array.Resize(ref m_Positions, index + 1);
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    /// <summary>Keeps a list of particles moving by their velocity each frame while it plays; no emission over time, no lifetime.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float startSize;
            /// <summary>
            /// This always gives startSize, whatever the system. In Unity, the system's size
            /// modules change the current size over the particle's life.
            /// </summary>
            public float GetCurrentSize(ParticleSystem system) => startSize;
        }

        /// <summary>A view on the system: a copy still reads and writes the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.m_SimulationSpace; set => s.m_SimulationSpace = value; }
            public Transform customSimulationSpace => s.m_CustomSpace;
            public int maxParticles => s.m_MaxParticles;
            public bool playOnAwake { get => s.m_PlayOnAwake; set => s.m_PlayOnAwake = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.m_EmissionEnabled; set => s.m_EmissionEnabled = value; }
        }

        ParticleSystemSimulationSpace m_SimulationSpace = ParticleSystemSimulationSpace.Local;
        Transform m_CustomSpace;
        int m_MaxParticles = 1000;
        bool m_EmissionEnabled = true;
        bool m_PlayOnAwake = true, m_Paused;
        List<Particle> m_Particles = new List<Particle>();

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public int particleCount => m_Particles.Count;

        void ForChildren(Action<ParticleSystem> act)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) act(p);
        }

        Vector3 Origin => m_SimulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;

        /// <summary>New particles at the system's origin, at rest, of size 1.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
                m_Particles.Add(new Particle { position = Origin, startSize = 1f });
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, m_Particles.Count);
            m_Particles.CopyTo(0, particles, 0, n);
            return n;
        }
        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++) m_Particles.Add(particles[i]);
        }

        /// <summary>Steps the particles by t and leaves the system paused, as Unity's does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) m_Particles.Clear();
            m_Paused = true;
            Move(t);
            if (withChildren) ForChildren(p => p.Simulate(t, false, restart));
        }

        void Move(float t)
        {
            for (int i = 0; i < m_Particles.Count; i++)
            {
                var p = m_Particles[i];
                p.position += p.velocity * t;
                m_Particles[i] = p;
            }
        }

        internal void Advance(float dt)
        {
            if (m_PlayOnAwake && !m_Paused && !m_Destroyed && gameObject.IsLive) Move(dt);
        }
    }
}
