// Stand-in for Unity's drawn things (Camera, Skybox, Light, renderers, TextMesh, Canvas, ParticleSystem): they keep their state, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Color backgroundColor = Color.black;

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Engine.objects)
                {
                    if (!go.IsLive) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam == null || !cam.enabled) continue;
                    if (go.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }
    }

    public class Skybox : Behaviour { }

    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }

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

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= m_Positions.Length) positionCount = index + 1;
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    /// <summary>A constant curve; a float converts to it.</summary>
    public struct MinMaxCurve
    {
        public float constant;
        public MinMaxCurve(float constant) { this.constant = constant; }
        public float constantMin { get => constant; set => constant = value; }
        public float constantMax { get => constant; set => constant = value; }
        public float Evaluate(float time) => constant;
        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
    }

    /// <summary>Keeps a list of particles moving by their velocity each frame; no emission over time, no lifetime.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float startSize;
            public float remainingLifetime;
            public float startLifetime;
            public float rotation;
            public float GetCurrentSize(ParticleSystem system) => startSize;
        }

        public struct EmitParams
        {
            internal bool hasPosition, hasVelocity, hasSize;
            Vector3 m_Position, m_Velocity; float m_Size;
            public Vector3 position { get => m_Position; set { m_Position = value; hasPosition = true; } }
            public Vector3 velocity { get => m_Velocity; set { m_Velocity = value; hasVelocity = true; } }
            public float startSize { get => m_Size; set { m_Size = value; hasSize = true; } }
            public float startLifetime { get; set; }
            public bool applyShapeToPosition { get; set; }
        }

        /// <summary>A view on the system: a copy still reads and writes the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.m_SimulationSpace; set => s.m_SimulationSpace = value; }
            public Transform customSimulationSpace { get => s.m_CustomSpace; set => s.m_CustomSpace = value; }
            public int maxParticles { get => s.m_MaxParticles; set => s.m_MaxParticles = value; }
            public MinMaxCurve startSize { get => s.m_StartSize; set => s.m_StartSize = value; }
            public MinMaxCurve startSpeed { get => s.m_StartSpeed; set => s.m_StartSpeed = value; }
            public MinMaxCurve startLifetime { get => s.m_StartLifetime; set => s.m_StartLifetime = value; }
            public bool loop { get => s.m_Loop; set => s.m_Loop = value; }
            public bool playOnAwake { get => s.m_PlayOnAwake; set => s.m_PlayOnAwake = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.m_EmissionEnabled; set => s.m_EmissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => s.m_RateOverTime; set => s.m_RateOverTime = value; }
        }

        ParticleSystemSimulationSpace m_SimulationSpace = ParticleSystemSimulationSpace.Local;
        Transform m_CustomSpace;
        int m_MaxParticles = 1000;
        MinMaxCurve m_StartSize = 1f, m_StartSpeed = 5f, m_StartLifetime = 5f, m_RateOverTime = 10f;
        bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
        bool m_Playing = true, m_Paused;
        List<Particle> m_Particles = new List<Particle>();

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public int particleCount => m_Particles.Count;
        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        public bool isStopped => !m_Playing;
        public bool isEmitting => m_Playing && !m_Paused && m_EmissionEnabled;

        public void Play() => Play(true);
        public void Play(bool withChildren) { m_Playing = true; m_Paused = false; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_Playing = false; m_Paused = false; if (withChildren) ForChildren(p => p.Stop(false)); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { m_Paused = true; if (withChildren) ForChildren(p => p.Pause(false)); }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { m_Particles.Clear(); if (withChildren) ForChildren(p => p.Clear(false)); }

        void ForChildren(Action<ParticleSystem> act)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) act(p);
        }

        Vector3 Origin => m_SimulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;

        /// <summary>New particles at the system's origin, at rest, of main.startSize.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
                m_Particles.Add(new Particle { position = Origin, startSize = m_StartSize.constant, startLifetime = m_StartLifetime.constant, remainingLifetime = m_StartLifetime.constant });
        }
        public void Emit(EmitParams p, int count)
        {
            for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
                m_Particles.Add(new Particle
                {
                    position = p.hasPosition ? p.position : Origin,
                    velocity = p.hasVelocity ? p.velocity : Vector3.zero,
                    startSize = p.hasSize ? p.startSize : m_StartSize.constant,
                    startLifetime = m_StartLifetime.constant,
                    remainingLifetime = m_StartLifetime.constant,
                });
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, m_Particles.Count);
            m_Particles.CopyTo(0, particles, 0, n);
            return n;
        }
        public void SetParticles(Particle[] particles) => SetParticles(particles, particles.Length);
        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++) m_Particles.Add(particles[i]);
        }

        public void Simulate(float t) => Simulate(t, true, true);
        public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) m_Particles.Clear();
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
            if (!m_Destroyed && !m_Paused && gameObject.IsLive) Move(dt);
        }
    }
}
