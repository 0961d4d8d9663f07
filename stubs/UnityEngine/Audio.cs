// Stand-in for Unity's audio: nothing is heard. An AudioSource holds its settings and moves its
// time on with the frame loop while it plays, stopping at the clip's end unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { name = ""; }
        /// Seconds; settable in the stand-in (there are no samples to measure), 1 by default.
        public float length { get; set; } = 1f;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        bool playing, paused;
        float playTime;
        int lastActiveFrame = int.MinValue;

        /// Stand-in: the clips that PlayOneShot was given, in order.
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float time { get { return playTime; } set { playTime = value; } }
        public bool isPlaying { get { WakeUp(); return playing && !paused; } }

        // As Animation: the first use or frame after the object became active plays the clip if set to.
        void WakeUp()
        {
            if (gameObject == null || !gameObject.activeInHierarchy || !enabled) return;
            var fresh = lastActiveFrame < Time.frameCount - 1;
            lastActiveFrame = Time.frameCount;
            if (fresh && m_PlayOnAwake && m_audioClip != null && !playing) Play();
        }

        public void Play() { playing = true; paused = false; playTime = 0f; lastActiveFrame = Time.frameCount; }
        public void Stop() { WakeUp(); playing = false; paused = false; playTime = 0f; }
        public void Pause() { WakeUp(); if (playing) paused = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip != null) oneShots.Add(clip); }

        internal override void EngineUpdate()
        {
            WakeUp();
            if (!playing || paused || AudioListener.pause) return;
            playTime += Time.unscaledDeltaTime * m_Pitch;
            var length = m_audioClip == null ? 0f : m_audioClip.length;
            if (playTime < length) return;
            if (m_Loop && length > 0f) playTime %= length;
            else { playing = false; playTime = 0f; }
        }
    }
}
