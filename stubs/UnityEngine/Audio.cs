// Stand-in for Unity's AudioClip and AudioSource: nothing is heard, the play position advances in unscaled time times pitch.
using System;
using System.Collections.Generic;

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
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        float m_Time;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] readonly List<(AudioClip clip, float left)> m_OneShots = new List<(AudioClip, float)>();

        /// <summary>Play position in seconds.</summary>
        public float time
        {
            get => m_Time;
            set => m_Time = clip == null ? Math.Max(0f, value) : Mathf.Clamp(value, 0f, clip.length);
        }
        public bool isPlaying => (m_Playing && !m_Paused) || m_OneShots.Count > 0;

        /// <summary>Plays the clip from the current time.</summary>
        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_Playing = true; m_Paused = false;
        }
        public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_OneShots.Clear(); }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() => m_Paused = false;
        public void PlayOneShot(AudioClip shot, float volumeScale = 1f)
        {
            if (shot != null && isActiveAndEnabled) m_OneShots.Add((shot, shot.length));
        }

        internal override void EngineDisable() { m_Playing = false; m_Paused = false; m_OneShots.Clear(); }

        internal void Advance(float unscaledDt)
        {
            if (m_Destroyed || !m_Live) return;
            float step = unscaledDt * Math.Max(0f, pitch);
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                float left = m_OneShots[i].left - step;
                if (left <= 0f) m_OneShots.RemoveAt(i); else m_OneShots[i] = (m_OneShots[i].clip, left);
            }
            if (!m_Playing || m_Paused || clip == null) return;
            m_Time += step;
            if (m_Time >= clip.length)
            {
                if (loop && clip.length > 0f) m_Time %= clip.length;
                else { m_Playing = false; m_Time = 0f; }
            }
        }
    }
}
