// Stand-in for PlayMaker's state machine: PlayMakerFSM (the component) holds an Fsm of named states,
// each with its actions (FsmStateAction) and transitions (event name to state), and variables by name.
// Entering a state resets its actions' Finished flags and calls each OnEnter in order (stopping if
// one of them changes state); each frame OnUpdate runs on the unfinished actions; once all of a
// state's actions have finished, its FINISHED transition (if any) is followed. Fsm.Event and
// PlayMakerFSM.SendEvent follow the active state's transition for that event name, calling OnExit
// on its actions first; an event without a transition there does nothing, and so does one sent
// before the FSM has started (on the component's Start). Disabling the component stops its updates.
//
// Built in code by the host (not PlayMaker's API):
//     var fsm = go.AddComponent<PlayMakerFSM>();
//     fsm.Fsm.AddState("Idle", new MyAction()).AddTransition("FINISHED", "Run").AddTransition("STOP", "Done");
//     fsm.Fsm.AddState("Run");                 // the first state added is the start state
//     fsm.Fsm.StartState = "Idle";             // or name it
//     fsm.Fsm.Variables.AddVariable(new FsmFloat("speed") { Value = 1 });
// An action's FsmXxx field may be given the FSM's variable object itself to share it.
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEvent
    {
        public static readonly FsmEvent Finished = new FsmEvent("FINISHED");

        [SerializeField] string name;
        public FsmEvent(string name) { this.name = name; }
        public string Name { get { return name; } }
    }

    [Serializable]
    public class FsmTransition
    {
        [SerializeField] FsmEvent fsmEvent;
        [SerializeField] string toState;

        public FsmTransition(string eventName, string toState)
        {
            fsmEvent = new FsmEvent(eventName);
            this.toState = toState;
        }
        public FsmEvent FsmEvent { get { return fsmEvent; } }
        public string EventName { get { return fsmEvent.Name; } }
        public string ToState { get { return toState; } }
    }

    [Serializable]
    public abstract class FsmStateAction
    {
        Fsm fsm;
        FsmState state;
        bool finished;

        public Fsm Fsm { get { return fsm; } }
        public FsmState State { get { return state; } }
        public GameObject Owner { get { return fsm == null ? null : fsm.GameObject; } }
        public bool Finished { get { return finished; } internal set { finished = value; } }

        /// Ends the action: no more OnUpdate until its state is entered again.
        public void Finish() { finished = true; }

        /// Called by PlayMaker's editor only, never at run time.
        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }

        internal void Link(Fsm fsm, FsmState state)
        {
            this.fsm = fsm;
            this.state = state;
        }
    }

    [Serializable]
    public class FsmState
    {
        [SerializeField] string name;
        [SerializeField] FsmStateAction[] actions;
        [SerializeField] List<FsmTransition> transitions = new List<FsmTransition>();
        Fsm fsm;

        public FsmState(string name, params FsmStateAction[] actions)
        {
            this.name = name;
            this.actions = actions ?? new FsmStateAction[0];
            foreach (var action in this.actions) FillVariables(action);
        }

        // As PlayMaker's saved actions have them, an action's variable fields are never null.
        static void FillVariables(FsmStateAction action)
        {
            for (var t = action.GetType(); t != typeof(FsmStateAction); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                    if ((typeof(NamedVariable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(FsmOwnerDefault))
                        && !f.FieldType.IsAbstract && f.GetValue(action) == null)
                        f.SetValue(action, Activator.CreateInstance(f.FieldType));
        }

        public string Name { get { return name; } }
        public Fsm Fsm { get { return fsm; } }
        public FsmStateAction[] Actions { get { return actions; } }
        public FsmTransition[] Transitions { get { return transitions.ToArray(); } }

        /// Adds a transition to the state of that name on the event of that name; returns this state.
        public FsmState AddTransition(string eventName, string toState)
        {
            transitions.Add(new FsmTransition(eventName, toState));
            return this;
        }

        internal FsmTransition GetTransition(string eventName)
        {
            return transitions.FirstOrDefault(t => t.EventName == eventName);
        }

        internal void Link(Fsm fsm)
        {
            this.fsm = fsm;
            foreach (var action in actions) action.Link(fsm, this);
        }
    }

    [Serializable]
    public class Fsm
    {
        const int MaxLoopCount = 1000;

        [SerializeField] string name = "FSM";
        [SerializeField] string startState;
        [SerializeField] List<FsmState> states = new List<FsmState>();
        [SerializeField] FsmVariables variables = new FsmVariables();
        PlayMakerFSM owner;
        FsmState activeState;
        int stateChanges, depth;
        bool exiting;

        public string Name { get { return name; } set { name = value; } }
        public string StartState { get { return startState; } set { startState = value; } }
        public FsmState[] States { get { return states.ToArray(); } }
        public FsmVariables Variables { get { return variables; } }
        public PlayMakerFSM Owner { get { return owner; } }
        public GameObject GameObject { get { return owner == null ? null : owner.gameObject; } }
        public FsmState ActiveState { get { return activeState; } }
        public string ActiveStateName { get { return activeState == null ? "" : activeState.Name; } }

        /// Adds a state with its actions; the first state added is the start state unless StartState is set.
        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var state = new FsmState(name, actions);
            states.Add(state);
            if (string.IsNullOrEmpty(startState)) startState = name;
            state.Link(this);
            return state;
        }

        public FsmState GetState(string name) { return states.FirstOrDefault(s => s.Name == name); }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null) Event(fsmEvent.Name);
        }

        public void Event(string eventName)
        {
            if (activeState == null || exiting || string.IsNullOrEmpty(eventName)) return;
            var transition = activeState.GetTransition(eventName);
            if (transition == null) return;
            var target = GetState(transition.ToState);
            if (target == null)
            {
                Debug.LogError("FSM " + name + ": no state " + transition.ToState);
                return;
            }
            exiting = true;
            try
            {
                foreach (var action in activeState.Actions) action.OnExit();
            }
            finally
            {
                exiting = false;
            }
            Enter(target);
        }

        /// Sends the event to the FSMs of that name on the object (to all of its FSMs for an empty name).
        public void SendEventToFsmOnGameObject(GameObject gameObject, string fsmName, string eventName)
        {
            if (gameObject == null) return;
            foreach (var fsm in gameObject.GetComponents<PlayMakerFSM>())
                if (string.IsNullOrEmpty(fsmName) || fsm.FsmName == fsmName) fsm.Fsm.Event(eventName);
        }

        internal void Init(PlayMakerFSM owner)
        {
            this.owner = owner;
            foreach (var state in states) state.Link(this);
        }

        internal void Start()
        {
            if (activeState != null) return;
            var state = GetState(startState);
            if (state == null) Debug.LogError("FSM " + name + ": no start state " + startState);
            else Enter(state);
        }

        internal void Update()
        {
            var state = activeState;
            if (state == null) return;
            var mark = stateChanges;
            foreach (var action in state.Actions)
            {
                if (action.Finished) continue;
                action.OnUpdate();
                if (stateChanges != mark) return;
            }
            CheckFinished();
        }

        void Enter(FsmState state)
        {
            if (depth >= MaxLoopCount)
            {
                Debug.LogError("FSM " + name + ": more than " + MaxLoopCount + " state changes in a row; stopped at " + state.Name);
                activeState = null;
                stateChanges++;
                return;
            }
            depth++;
            try
            {
                activeState = state;
                var mark = ++stateChanges;
                foreach (var action in state.Actions) action.Finished = false;
                foreach (var action in state.Actions)
                {
                    action.OnEnter();
                    if (stateChanges != mark) return;
                }
                CheckFinished();
            }
            finally
            {
                depth--;
            }
        }

        void CheckFinished()
        {
            if (activeState != null && activeState.Actions.All(a => a.Finished)) Event(FsmEvent.Finished);
        }
    }
}

/// The component that runs an Fsm: it starts on Start and updates every frame while enabled.
public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField] Fsm fsm = new Fsm();

    public Fsm Fsm { get { return fsm; } }
    public string FsmName { get { return fsm.Name; } set { fsm.Name = value; } }
    public FsmVariables FsmVariables { get { return fsm.Variables; } }
    public string ActiveStateName { get { return fsm.ActiveStateName; } }

    public void SendEvent(string eventName) { fsm.Event(eventName); }

    void Awake() { fsm.Init(this); }
    void Start() { fsm.Start(); }
    void Update() { fsm.Update(); }
}
