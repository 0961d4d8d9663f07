// Stand-in for the Unity player loop. The host (the example or a test) drives it: each call of
// Player.Frame runs one frame (Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, the end of
// frame, pending destroys and a pending level load) and moves Time on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static Action pendingLevelLoad;

        public const float DefaultDeltaTime = 0.02f;

        /// Runs one frame of deltaTime seconds.
        public static void Frame(float deltaTime = DefaultDeltaTime)
        {
            Time.Advance(deltaTime);
            RunStarts();
            // FixedUpdate runs exactly once per frame here, whatever deltaTime is, unlike Unity,
            // which runs it once for each whole fixed step that fits in the elapsed time, so zero
            // or more times.
            Broadcast("FixedUpdate");
            MouseEvents();
            Broadcast("Update");
            RunInvokes();
            StepCoroutines(Coroutine.Wait.Frame);
            Broadcast("LateUpdate");
            foreach (var go in AllObjects().Where(g => g.activeInHierarchy).ToList())
                foreach (var c in go.components.ToList())
                    if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate();
            // OnGUI is called once per frame here, unlike Unity, which calls it once for each GUI
            // event, so several times a frame.
            Broadcast("OnGUI");
            StepCoroutines(Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            Input.EndFrame();
            AsyncOperation.StepAll();
            var load = pendingLevelLoad;
            pendingLevelLoad = null;
            load?.Invoke();
        }

        /// Runs count frames of deltaTime seconds each.
        public static void Frames(int count, float deltaTime = DefaultDeltaTime)
        {
            for (var i = 0; i < count; i++) Frame(deltaTime);
        }

        /// Destroys every object of the scene (those kept on load as well), forgets pending work, the
        /// loaded level and a changed gravity, as a new start has none.
        public static void Reset()
        {
            foreach (var root in roots.ToList()) root.DestroyTree();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingLevelLoad = null;
            hovered = pressed = null;
            Application.isQuitting = false;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            AsyncOperation.running.Clear();
            Input.Clear();
        }

        /// The root objects of the scene, in order.
        public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToList(); }

        /// Every object of the scene, depth first.
        public static IEnumerable<GameObject> AllObjects()
        {
            return Roots().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && !roots.Contains(go)) roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void UnloadScene()
        {
            foreach (var root in roots.ToList())
                if (!root.dontDestroyOnLoad) root.DestroyTree();
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            while (true)
            {
                var pending = LiveBehaviours().Where(b => Runs(b) && b.awoken && !b.started).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                    if (Runs(b) && !b.started)
                    {
                        b.started = true;
                        Messages.Call(b, "Start", null);
                    }
            }
        }

        internal static void Broadcast(string message, object argument = null)
        {
            foreach (var b in LiveBehaviours())
                if (Runs(b) && b.started) Messages.Call(b, message, argument);
        }

        internal static void SendLevelWasLoaded(int level)
        {
            foreach (var b in LiveBehaviours())
                if (!b.destroyed) Messages.Call(b, "OnLevelWasLoaded", level);
        }

        static Collider hovered, pressed;

        // OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton to the collider under the pointer, as seen
        // from the main camera.
        static void MouseEvents()
        {
            var camera = Camera.main;
            RaycastHit hit;
            var under = camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, camera.cullingMask & Physics.DefaultRaycastLayers)
                ? hit.collider : null;
            if (hovered != under)
            {
                if (hovered != null) SendMouse(hovered, "OnMouseExit");
                if (under != null) SendMouse(under, "OnMouseEnter");
                hovered = under;
            }
            if (under != null) SendMouse(under, "OnMouseOver");
            if (Input.GetMouseButtonDown(0) && under != null)
            {
                pressed = under;
                SendMouse(under, "OnMouseDown");
            }
            else if (pressed != null && Input.GetMouseButton(0)) SendMouse(pressed, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                SendMouse(pressed, "OnMouseUp");
                if (pressed == under) SendMouse(pressed, "OnMouseUpAsButton");
                pressed = null;
            }
        }

        static void SendMouse(Collider collider, string message)
        {
            if (collider != null && collider.gameObject.activeInHierarchy) collider.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && match(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void StepCoroutines(Coroutine.Wait phase)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) { coroutines.Remove(c); continue; }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.Ready(phase)) c.Step();
                if (c.done) coroutines.Remove(c);
            }
        }

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var entry in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (entry.owner.destroyed) { invokes.Remove(entry); continue; }
                if (!entry.owner.gameObject.activeInHierarchy) continue;
                if (entry.rate > 0f) entry.due += entry.rate; else invokes.Remove(entry);
                Messages.Call(entry.owner, entry.method, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is GameObject go) go.pendingDestroy = true;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (var entry in destroyQueue.Where(e => e.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                Object.DestroyImmediate(entry.Key);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, EndOfFrame }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready(Wait phase)
        {
            if (waitingFor is WaitForEndOfFrame) return phase == Wait.EndOfFrame;
            if (phase == Wait.EndOfFrame) return false;
            if (waitingFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitingFor is Coroutine other) return other.done;
            if (waitingFor is AsyncOperation operation) return operation.isDone;
            // A yielded WaitForFixedUpdate reaches this line, so it resumes in the Frame phase
            // with the yield-null coroutines after Update, unlike Unity, which resumes it after
            // the next FixedUpdate.
            return true;
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingFor = current;
                if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
                return;
            }
            done = true;
        }
    }

    // Calls a script's message (Update, OnClick, ...) by name, public or not, with or without its argument.
    public static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out var methods))
            {
                var found = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                                    && !found.Any(f => f.GetBaseDefinition() == m.GetBaseDefinition())));
                methods = found.ToArray();
                cache[(type, name)] = methods;
            }
            return methods;
        }

        /// Calls the method; returns whether the component has one of that name.
        public static bool Call(Component target, string name, object argument)
        {
            var methods = Find(target.GetType(), name);
            if (methods.Length == 0) return false;
            Run(target, methods, argument, true);
            return true;
        }

        internal static object Invoke(Component target, string name, object argument)
        {
            var methods = Find(target.GetType(), name);
            return methods.Length == 0 ? null : Run(target, methods, argument, false);
        }

        static object Run(Component target, MethodInfo[] methods, object argument, bool startRoutine)
        {
            var method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (argument == null
                             ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(argument)))
                         ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                         ?? methods[0];
            var parameters = method.GetParameters();
            var args = parameters.Length == 0 ? null : new[] { argument ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
            try
            {
                var result = method.Invoke(target, args);
                if (startRoutine && result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    Player.StartCoroutine(mb, routine, method.Name);
                    return null;
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    // Awake, OnEnable, OnDisable and OnDestroy as objects and components come and go.
    internal static class Lifecycle
    {
        internal static void Awaken(Component component)
        {
            if (!(component is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake", null);
            }
            if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && !b.enableSent)
            {
                b.enableSent = true;
                Messages.Call(b, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToList())
                    if (!c.destroyed && t.gameObject.activeInHierarchy) Awaken(c);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToList())
                foreach (var c in t.gameObject.components.ToList()) Disable(c);
        }

        internal static void Disable(Component component)
        {
            if (component is MonoBehaviour b && b.enableSent)
            {
                b.enableSent = false;
                Messages.Call(b, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b)) return;
            if (b.enabled) Awaken(b); else Disable(b);
        }

        internal static void SendDestroy(Component component)
        {
            if (component is MonoBehaviour b && b.awoken && !b.destroyed)
            {
                b.awoken = false;
                Messages.Call(b, "OnDestroy", null);
            }
        }
    }
}
