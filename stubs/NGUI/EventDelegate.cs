// Stand-in for NGUI's EventDelegate: a call kept as a delegate, or as a target script and the name
// of its method without parameters (the form Instantiate copies and a prefab file can hold).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

    /// Whether there is something to call: a delegate, or a live target with a method name.
    public bool isValid
    {
        get
        {
            if ((object)mTarget != null && mTarget == null) return false;
            return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName));
        }
    }

    public void Set(Callback call)
    {
        mCallback = call;
        // A method of a script is also kept by name, so that a copy made by Instantiate calls its own object.
        mTarget = call?.Target as MonoBehaviour;
        mMethodName = mTarget != null ? call.Method.Name : null;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCallback = null;
    }

    /// Calls it; returns whether there was something to call.
    public bool Execute()
    {
        if (!isValid) return false;
        if (mCallback == null) mCallback = Resolve();
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    // The method of that name on the target; a prefab file names an object, so the object's other
    // scripts are looked at too.
    Callback Resolve()
    {
        foreach (var script in new[] { mTarget }.Concat(mTarget.GetComponents<MonoBehaviour>()))
            for (var type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null && method.ReturnType == typeof(void))
                {
                    mTarget = script;
                    return (Callback)Delegate.CreateDelegate(typeof(Callback), script, method);
                }
            }
        Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
        return null;
    }

    bool Matches(Callback call)
    {
        if (call == null) return false;
        if (mCallback != null && mCallback == call) return true;
        return (object)mTarget != null && ReferenceEquals(mTarget, call.Target) && mMethodName == call.Method.Name;
    }

    /// Calls each delegate of the list in turn.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var del in list.ToList())
            if (del != null) del.Execute();
    }

    /// Adds the call to the list unless it is there already; returns its entry.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var existing = list.FirstOrDefault(d => d != null && d.Matches(callback));
        if (existing != null) return existing;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
    }

    /// Makes the call the list's only entry.
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d != null && d.Matches(callback)) > 0;
    }
}
