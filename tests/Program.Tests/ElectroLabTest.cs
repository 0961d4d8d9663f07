// Helpers of the electromagnetism lab tests (induction, Oersted, relay): parts of a device and a
// 3D click as the pupil makes it, through the camera tagged "MainCamera".
using UnityEngine;

public abstract class ElectroLabTest : SceneTest
{
    /// An object under parent, with an Animation holding the named clips (1 s each) when any are named.
    protected static GameObject Part(string name, Transform parent = null, params string[] clips)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        if (clips.Length > 0)
        {
            var animation = go.AddComponent<Animation>();
            foreach (var clip in clips) animation.AddClip(new AnimationClip { name = clip }, clip);
        }
        return go;
    }

    /// An object with a mesh renderer of its own material.
    protected static GameObject Shown(string name, Transform parent)
    {
        var go = Part(name, parent);
        go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Particles/Additive"));
        return go;
    }

    /// A clickable object: a unit box collider at x on the plane z = 0.
    protected static GameObject Clickable(string name, float x, Transform parent = null)
    {
        var go = Part(name, parent);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider>();
        return go;
    }

    protected static void Click(GameObject target)
    {
        var camera = Camera.main;
        if (camera == null)
        {
            camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -20);
        }
        Input.mousePosition = camera.WorldToScreenPoint(target.collider.bounds.center);
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
    }
}
