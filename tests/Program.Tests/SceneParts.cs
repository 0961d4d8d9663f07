// Helpers of the demonstration and scene-helper tests: the scene's objects made as a scene has
// them, and the user's clicks and keys.
using System;
using UnityEngine;

static class Parts
{
    /// A camera tagged MainCamera at (0, 0, -10), looking along +Z.
    public static Camera MainCamera()
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// An object whose component gets its fields before it wakes, as a scene's saved values.
    public static T Add<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent;
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    public static GameObject Child(string name, Transform parent, PrimitiveType? shape = null)
    {
        var go = shape.HasValue ? GameObject.CreatePrimitive(shape.Value) : new GameObject();
        go.name = name;
        go.transform.parent = parent;
        return go;
    }

    /// Gives the object an Animation (if it has none) and a clip of that name and length, with
    /// events (time, function, string parameter); the first clip becomes the default one.
    public static Animation Clip(GameObject go, string name, float length = 1f, params (float t, string f, string s)[] events)
    {
        var a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        a.playAutomatically = false;
        var clip = new AnimationClip { length = length };
        foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.t, functionName = e.f, stringParameter = e.s });
        a.AddClip(clip, name);
        if (a.clip == null) a.clip = a.GetClip(name);
        return a;
    }

    /// The user's left click on the object as the main camera sees it.
    public static void Click(GameObject go)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Player.Frame();
        Input.ReleaseKey(key);
        Player.Frame();
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Xunit.Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    public static void Seconds(float s) { Player.Frames((int)Math.Round(s / Player.DefaultDeltaTime)); }
}
