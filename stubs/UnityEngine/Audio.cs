// Stand-in for Unity's AudioClip and AudioSource: nothing is heard, the play position advances in unscaled time times pitch.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        readonly float m_Length;
        public AudioClip(string name, float length = 180f) { this.name = name; m_Length = length; }
        public float length => m_Length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        float m_Time;
        [NonSerialized] bool m_Playing;

        /// <summary>Play position in seconds.</summary>
        public float time
        {
            get => m_Time;
            set => m_Time = clip == null ? Math.Max(0f, value) : Mathf.Clamp(value, 0f, clip.length);
        }
        public bool isPlaying => m_Playing;

        /// <summary>Plays the clip from the current time.</summary>
        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_Playing = true;
        }
        public void Stop() { m_Playing = false; m_Time = 0f; }

        internal override void EngineDisable() { m_Playing = false; }

        internal void Advance(float unscaledDt)
        {
            if (m_Destroyed || !m_Live) return;
            float step = unscaledDt * Math.Max(0f, pitch);
            if (!m_Playing || clip == null) return;
            m_Time += step;
            if (m_Time >= clip.length) { m_Playing = false; m_Time = 0f; }
        }
    }
}
