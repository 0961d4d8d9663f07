// Stand-in for Unity's legacy animation: Animation holds named clips and plays them by moving each
// playing state's time on with the frame loop, firing the clip's AnimationEvents on the way and
// stopping, looping, clamping or ping-ponging at the end. Clips have no curves: nothing is posed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public SendMessageOptions messageOptions { get; set; }
        public AnimationState animationState { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        AnimationEvent[] clipEvents = new AnimationEvent[0];

        public AnimationClip() { name = ""; }

        /// Seconds; settable in the stand-in (the clip has no curves to measure), 1 by default.
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])clipEvents.Clone(); }
            set { clipEvents = value == null ? new AnimationEvent[0] : (AnimationEvent[])value.Clone(); }
        }
        public void AddEvent(AnimationEvent evt) { clipEvents = clipEvents.Concat(new[] { evt }).ToArray(); }

        internal AnimationClip Copy(string newName)
        {
            var copy = (AnimationClip)MemberwiseClone();
            copy.name = newName;
            return copy;
        }
    }

    public sealed class AnimationState
    {
        internal bool fromStart;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
            name = clip.name;
            wrapMode = clip.wrapMode;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
        /// A state plays while it is enabled.
        public bool enabled { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] bool m_PlayAutomatically = true;
        readonly List<AnimationState> states = new List<AnimationState>();
        readonly List<string> queue = new List<string>();
        int lastActiveFrame = int.MinValue;

        /// The default clip, that Play() plays and that plays by itself when the object becomes active.
        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        /// The wrap mode of the states whose own is Default.
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        // Unity plays the default clip as the component wakes, before any script's Start: so the
        // first use of the component (or its first frame) after the object became active plays it.
        void WakeUp()
        {
            if (gameObject == null || !gameObject.activeInHierarchy || !enabled) return;
            var fresh = lastActiveFrame < Time.frameCount - 1;
            lastActiveFrame = Time.frameCount;
            if (fresh && m_PlayAutomatically && m_Animation != null && !isPlaying) Play(m_Animation.name);
        }

        List<AnimationState> States
        {
            get
            {
                foreach (var c in new[] { m_Animation }.Concat(m_Animations))
                    if (c != null && !states.Any(s => ReferenceEquals(s.clip, c) || s.name == c.name))
                        states.Add(new AnimationState(c));
                return states;
            }
        }

        AnimationState Find(string name) { return States.FirstOrDefault(s => s.name == name); }

        public AnimationState this[string name] { get { WakeUp(); return Find(name); } }
        public IEnumerator GetEnumerator() { WakeUp(); return States.ToList().GetEnumerator(); }
        public int GetClipCount() { return States.Count; }
        public AnimationClip GetClip(string name) { var s = Find(name); return s == null ? null : s.clip; }

        public void AddClip(AnimationClip clip, string newName)
        {
            WakeUp();
            if (clip == null) return;
            var named = clip.name == newName ? clip : clip.Copy(newName);
            states.RemoveAll(s => s.name == newName);
            m_Animations = m_Animations.Where(c => c == null || c.name != newName).Concat(new[] { named }).ToArray();
            states.Add(new AnimationState(named));
        }
        public void RemoveClip(string clipName)
        {
            states.RemoveAll(s => s.name == clipName);
            m_Animations = m_Animations.Where(c => c == null || c.name != clipName).ToArray();
        }

        public bool isPlaying { get { WakeUp(); return States.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { WakeUp(); var s = Find(name); return s != null && s.enabled; }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return m_Animation != null && Play(m_Animation.name, mode); }
        /// Plays the state from where its time stands; the others of its layer (or all) stop.
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            WakeUp();
            var state = Find(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (var other in States)
                if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) StopState(other);
            if (!state.enabled) state.fromStart = true;
            state.enabled = true;
            state.weight = 1f;
            return true;
        }
        /// <summary>
        /// Unlike Unity, fadeLength is ignored. The state plays at once at full weight, and the
        /// others of its layer (or all of them) stop at once, with no fade.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
        /// Plays the state alongside the others, at the given weight.
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            WakeUp();
            var state = Find(animation);
            if (state == null) return;
            if (!state.enabled) state.fromStart = true;
            state.enabled = true;
            state.weight = targetWeight;
        }
        /// Plays the state once the playing ones have ended (or now).
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            WakeUp();
            var state = Find(animation);
            if (state == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
            else this.queue.Add(animation);
            // Unity's PlayQueued returns a new copy of the state for the queued play, so a clip
            // can be queued behind itself. This stub queues only the name and returns the named
            // state itself.
            return state;
        }
        /// <summary>
        /// Unlike Unity, this does the same as PlayQueued: fadeLength is ignored, and the queued
        /// state starts with no fade in.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            return PlayQueued(animation, queue, mode);
        }

        static void StopState(AnimationState state)
        {
            state.enabled = false;
            state.time = 0f;
        }
        public void Stop() { WakeUp(); queue.Clear(); foreach (var s in States) StopState(s); }
        public void Stop(string name) { WakeUp(); var s = Find(name); if (s != null) StopState(s); }
        public void Rewind() { foreach (var s in States) s.time = 0f; }
        public void Rewind(string name) { var s = Find(name); if (s != null) s.time = 0f; }
        /// Clips have no curves, so sampling poses nothing.
        public void Sample() { }

        internal override void EngineUpdate()
        {
            WakeUp();
            var dt = Time.deltaTime;
            var fired = new List<AnimationEvent>();
            foreach (var state in States.Where(s => s.enabled).ToList()) Advance(state, dt, fired);
            foreach (var e in fired) Fire(e);
            if (queue.Count > 0 && !States.Any(s => s.enabled))
            {
                var next = queue[0];
                queue.RemoveAt(0);
                Play(next);
            }
        }

        // Moves the state on by dt * speed; collects the events it passes; applies the wrap mode.
        void Advance(AnimationState state, float dt, List<AnimationEvent> fired)
        {
            var length = state.length;
            var mode = state.wrapMode != WrapMode.Default ? state.wrapMode : m_WrapMode;
            var from = state.time;
            var to = from + dt * state.speed;
            var includeStart = state.fromStart;
            state.fromStart = false;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
            {
                if (length > 0f) Walk(state, from, to, length, mode == WrapMode.PingPong, includeStart, fired);
                state.time = length > 0f ? Mathf.Repeat(to, mode == WrapMode.Loop ? length : 2f * length) : to;
                return;
            }
            // Within a float step of the end counts as the end, so that 50 frames of 0.02 s end a 1 s clip.
            var eps = 1e-5f * Math.Max(length, 1f);
            var ended = to >= length - eps && state.speed > 0f || to <= eps && state.speed < 0f;
            var end = Mathf.Clamp(to, 0f, length);
            if (ended) end = state.speed > 0f ? length : 0f;
            Collect(state, from, end, includeStart, fired);
            if (!ended) state.time = to;
            else if (mode == WrapMode.ClampForever) state.time = end;
            else StopState(state);
        }

        // Walks a looping or ping-ponging state's time from one cycle to the next.
        void Walk(AnimationState state, float from, float to, float length, bool pingPong, bool includeStart, List<AnimationEvent> fired)
        {
            var forward = to > from;
            var cycle = forward ? Math.Floor(from / length) : Math.Ceiling(from / length) - 1.0;
            var t = from;
            for (var first = true; ; first = false)
            {
                var start = (float)(cycle * length);
                var segmentEnd = forward ? Math.Min(to, start + length) : Math.Max(to, start);
                var mirrored = pingPong && Math.Abs(cycle % 2.0) == 1.0;
                Func<float, float> local = v => mirrored ? start + length - v : v - start;
                Collect(state, local(t), local(segmentEnd), first ? includeStart : !pingPong, fired);
                t = segmentEnd;
                if (t == to) return;
                cycle += forward ? 1.0 : -1.0;
            }
        }

        // The events between two times of the clip, in the order they are passed; the end is included.
        static void Collect(AnimationState state, float a, float b, bool includeStart, List<AnimationEvent> fired)
        {
            if (a == b && !includeStart) return;
            var events = state.clip.events.Where(e => a <= b
                    ? (e.time > a || includeStart && e.time == a) && e.time <= b
                    : (e.time < a || includeStart && e.time == a) && e.time >= b);
            foreach (var e in a <= b ? events.OrderBy(e => e.time) : events.OrderByDescending(e => e.time))
            {
                e.animationState = state;
                fired.Add(e);
            }
        }

        // SendMessage(functionName) with the parameter that the receiving method takes.
        void Fire(AnimationEvent e)
        {
            if (destroyed || string.IsNullOrEmpty(e.functionName)) return;
            var received = false;
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                var method = Receiver(b.GetType(), e.functionName);
                if (b.destroyed || method == null) continue;
                received = true;
                Messages.Call(b, e.functionName, Argument(method, e));
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + (e.animationState == null ? "" : e.animationState.name) + "' has no receiver! Are you missing a component?");
        }

        static MethodInfo Receiver(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
                if (method != null) return method;
            }
            return null;
        }

        static object Argument(MethodInfo method, AnimationEvent e)
        {
            var parameters = method.GetParameters();
            if (parameters.Length == 0) return null;
            var type = parameters[0].ParameterType;
            if (type == typeof(float)) return e.floatParameter;
            if (type == typeof(int)) return e.intParameter;
            if (type == typeof(string)) return e.stringParameter;
            if (type == typeof(AnimationEvent)) return e;
            if (typeof(Object).IsAssignableFrom(type)) return e.objectReferenceParameter;
            return null;
        }
    }
}
