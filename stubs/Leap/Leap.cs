// Stand-in for the Leap Motion device API (namespace Leap): a hand sensor that reports what the
// host tells it. The host reports a frame of gestures (Controller.ReportFrame) or a whole swipe
// (Controller.ReportSwipe); every live Controller takes the frame, and one with a Listener has its
// OnConnect (before its first frame) and OnFrame called on a thread of its own, as the device's
// thread would, which the report waits for. Frame.Gestures() lists only the gesture types that the
// controller enabled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Leap
{
    public struct Vector
    {
        public float x, y, z;
        public Vector(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public class Gesture
    {
        public enum GestureType { TYPE_INVALID = -1, TYPE_SWIPE = 1, TYPE_CIRCLE = 4, TYPE_SCREEN_TAP = 5, TYPE_KEY_TAP = 6 }
        public enum GestureState { STATE_INVALID = -1, STATE_START = 1, STATE_UPDATE = 2, STATE_STOP = 3 }

        // A swipe's direction travels with the gesture, so that SwipeGesture(gesture) finds it.
        internal Vector direction;

        /// The host's part: a gesture of the given type in the given state.
        public Gesture(int id, GestureType type, GestureState state) { Id = id; Type = type; State = state; }
        public Gesture(Gesture other) : this(other.Id, other.Type, other.State) { direction = other.direction; }

        public int Id { get; private set; }
        public GestureType Type { get; private set; }
        public GestureState State { get; private set; }

        public override string ToString() { return Type + " " + Id + " " + State; }
    }

    public class SwipeGesture : Gesture
    {
        /// The host's part: a swipe in the given direction and state.
        public SwipeGesture(int id, Vector direction, GestureState state) : base(id, GestureType.TYPE_SWIPE, state) { this.direction = direction; }
        public SwipeGesture(Gesture gesture) : base(gesture) { }

        /// The direction of the hand's motion (unit length when the host gives it so).
        public Vector Direction { get { return direction; } }

        public override string ToString() { return base.ToString() + " " + direction; }
    }

    public class GestureList : IEnumerable<Gesture>
    {
        readonly List<Gesture> gestures;
        internal GestureList(IEnumerable<Gesture> gestures) { this.gestures = gestures.ToList(); }

        public int Count { get { return gestures.Count; } }
        public bool IsEmpty { get { return gestures.Count == 0; } }
        public Gesture this[int index] { get { return gestures[index]; } }
        public IEnumerator<Gesture> GetEnumerator() { return gestures.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Frame
    {
        readonly Gesture[] gestures;
        readonly ICollection<Gesture.GestureType> enabled;

        internal Frame(long id, Gesture[] gestures, ICollection<Gesture.GestureType> enabled)
        {
            Id = id;
            this.gestures = gestures;
            this.enabled = enabled;
        }

        /// 0 until the device has sent a frame.
        public long Id { get; private set; }
        public bool IsValid { get { return Id != 0; } }

        /// The gestures of this frame whose types the controller enabled.
        public GestureList Gestures()
        {
            lock (enabled) return new GestureList(gestures.Where(g => enabled.Contains(g.Type)));
        }

        /// The frame's id and every gesture the device reported in it, enabled or not.
        public override string ToString()
        {
            return "Frame " + Id + string.Concat(gestures.Select(g => "; " + g));
        }
    }

    public class Listener
    {
        public virtual void OnInit(Controller controller) { }
        public virtual void OnConnect(Controller controller) { }
        public virtual void OnFrame(Controller controller) { }
    }

    public class Controller : IDisposable
    {
        static readonly List<Controller> live = new List<Controller>();
        static long lastFrameId;
        static int lastGestureId;

        readonly Listener listener;
        readonly HashSet<Gesture.GestureType> enabled = new HashSet<Gesture.GestureType>();
        Frame frame;
        bool connected;

        public Controller() : this(null) { }
        public Controller(Listener listener)
        {
            this.listener = listener;
            frame = new Frame(0, new Gesture[0], enabled);
            lock (live) live.Add(this);
            if (listener != null) listener.OnInit(this);
        }

        /// The latest frame the device sent.
        public Frame Frame() { return frame; }

        public void EnableGesture(Gesture.GestureType type, bool enable = true)
        {
            lock (enabled)
                if (enable) enabled.Add(type);
                else enabled.Remove(type);
        }

        /// Stops this controller taking frames.
        public void Dispose() { lock (live) live.Remove(this); }

        /// The host's part: the device sends one frame holding these gestures. Returns the frame's id.
        public static long ReportFrame(params Gesture[] gestures)
        {
            Controller[] targets;
            lock (live) targets = live.ToArray();
            var id = Interlocked.Increment(ref lastFrameId);
            foreach (var controller in targets)
            {
                controller.frame = new Frame(id, gestures.ToArray(), controller.enabled);
                if (controller.listener != null) controller.Deliver();
            }
            return id;
        }

        /// The host's part: the device sees one swipe in this direction, as three frames
        /// (the swipe starting, going on and stopping).
        public static void ReportSwipe(Vector direction)
        {
            var id = Interlocked.Increment(ref lastGestureId);
            ReportFrame(new SwipeGesture(id, direction, Gesture.GestureState.STATE_START));
            ReportFrame(new SwipeGesture(id, direction, Gesture.GestureState.STATE_UPDATE));
            ReportFrame(new SwipeGesture(id, direction, Gesture.GestureState.STATE_STOP));
        }

        // Calls the listener on a thread of its own and waits for it; its exception reaches the host.
        void Deliver()
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    if (!connected)
                    {
                        connected = true;
                        listener.OnConnect(this);
                    }
                    listener.OnFrame(this);
                }
                catch (Exception e) { error = e; }
            });
            thread.Start();
            thread.Join();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
