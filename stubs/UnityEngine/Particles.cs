// Stand-in for Unity's particles (Shuriken's ParticleSystem and the legacy ParticleEmitter): nothing
// is drawn, but each holds its settings and counts its particles: emitted at its rate while it
// plays, by Emit, and gone when their lifetime (energy) is over.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_EmissionRate = 10f;
        [SerializeField] bool m_EnableEmission = true;
        [SerializeField] float m_StartSpeed = 5f;
        [SerializeField] float m_StartSize = 1f;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] float m_StartDelay;
        [SerializeField] float m_PlaybackSpeed = 1f;
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] int m_MaxParticles = 1000;
        bool playing, paused;
        float playTime, pending;
        readonly List<float> ages = new List<float>();
        int lastActiveFrame = int.MinValue;

        public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }
        public float time { get { return playTime; } set { playTime = value; } }

        public bool isPlaying { get { WakeUp(); return playing && !paused; } }
        public bool isPaused { get { WakeUp(); return paused; } }
        public bool isStopped { get { WakeUp(); return !playing && !paused; } }
        public int particleCount { get { WakeUp(); return ages.Count; } }
        /// <summary>
        /// Only this system is checked, unlike Unity's IsAlive, which by default also counts child
        /// particle systems.
        /// </summary>
        public bool IsAlive() { return isPlaying || particleCount > 0; }

        // As Animation: the first use or frame after the object became active plays it if set to.
        void WakeUp()
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            var fresh = lastActiveFrame < Time.frameCount - 1;
            lastActiveFrame = Time.frameCount;
            if (fresh && m_PlayOnAwake && !playing) StartPlaying();
        }

        void StartPlaying()
        {
            if (!paused) { playTime = 0f; pending = 0f; }
            playing = true;
            paused = false;
            lastActiveFrame = Time.frameCount;
        }

        IEnumerable<ParticleSystem> WithChildren(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play(bool withChildren = true) { foreach (var p in WithChildren(withChildren)) p.StartPlaying(); }
        public void Stop(bool withChildren = true) { foreach (var p in WithChildren(withChildren)) { p.WakeUp(); p.playing = false; p.paused = false; } }
        public void Pause(bool withChildren = true) { foreach (var p in WithChildren(withChildren)) { p.WakeUp(); if (p.playing) { p.playing = false; p.paused = true; } } }
        public void Clear(bool withChildren = true) { foreach (var p in WithChildren(withChildren)) p.ages.Clear(); }
        public void Emit(int count)
        {
            for (var i = 0; i < count && ages.Count < m_MaxParticles; i++) ages.Add(0f);
        }

        internal override void EngineUpdate()
        {
            WakeUp();
            if (paused) return;
            var dt = Time.deltaTime * m_PlaybackSpeed;
            for (var i = 0; i < ages.Count; i++) ages[i] += dt;
            ages.RemoveAll(age => age >= m_StartLifetime);
            if (!playing) return;
            playTime += dt;
            if (playTime < m_StartDelay) return;
            if (m_EnableEmission)
            {
                pending += m_EmissionRate * dt;
                var count = (int)pending;
                pending -= count;
                Emit(count);
            }
            if (!m_Loop && playTime >= m_StartDelay + m_Duration) playing = false;
        }
    }

    /// The legacy emitter: each particle lives a random energy between minEnergy and maxEnergy.
    public sealed class ParticleEmitter : Component
    {
        static readonly System.Random random = new System.Random(0);

        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_Emit = true;
        [SerializeField] float m_MinEmission = 50f;
        [SerializeField] float m_MaxEmission = 50f;
        [SerializeField] float m_MinEnergy = 3f;
        [SerializeField] float m_MaxEnergy = 3f;
        [SerializeField] float m_MinSize = 0.1f;
        [SerializeField] float m_MaxSize = 0.1f;
        readonly List<float> energies = new List<float>();
        float pending;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// Emits particles each frame while set.
        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
        public float minEmission { get { return m_MinEmission; } set { m_MinEmission = value; } }
        public float maxEmission { get { return m_MaxEmission; } set { m_MaxEmission = value; } }
        public float minEnergy { get { return m_MinEnergy; } set { m_MinEnergy = value; } }
        public float maxEnergy { get { return m_MaxEnergy; } set { m_MaxEnergy = value; } }
        public float minSize { get { return m_MinSize; } set { m_MinSize = value; } }
        public float maxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
        public int particleCount { get { return energies.Count; } }

        static float Between(float a, float b) { return a + (b - a) * (float)random.NextDouble(); }

        /// Emits a random count between minEmission and maxEmission.
        public void Emit() { Emit((int)Math.Round(Between(m_MinEmission, m_MaxEmission))); }
        public void Emit(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var energy = Between(m_MinEnergy, m_MaxEnergy);
                if (energy > 0f) energies.Add(energy);
            }
        }
        public void ClearParticles() { energies.Clear(); }

        internal override void EngineUpdate()
        {
            if (!m_Enabled) return;
            var dt = Time.deltaTime;
            for (var i = 0; i < energies.Count; i++) energies[i] -= dt;
            energies.RemoveAll(e => e <= 0f);
            if (!m_Emit) return;
            pending += Between(m_MinEmission, m_MaxEmission) * dt;
            var count = (int)pending;
            pending -= count;
            Emit(count);
        }
    }
}
