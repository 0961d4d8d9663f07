// Stand-in for iTween (the tweening library): MoveFrom, Hash and StopByName. A tween is a component
// that MoveFrom adds to the object; the frame loop moves it from the given position back to where it
// stood over "time" seconds (linearly), then sends "oncomplete" with "oncompleteparams" to
// "oncompletetarget" (the moved object by default) and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string tweenName;
    Vector3 from, to;
    float time, elapsed;
    bool isLocal;
    string onComplete;
    GameObject onCompleteTarget;
    object onCompleteParams;

    /// Pairs of name and value into a table, as iTween's calls take them.
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (var i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// Puts the object at "position" now and moves it back to where it stands.
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.tweenName = args["name"] as string;
        tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        tween.onCompleteParams = args["oncompleteparams"];
        tween.to = tween.Position;
        tween.from = (Vector3)args["position"];
        tween.Position = tween.from;
    }

    /// Stops every running tween of that name where it stands, without its oncomplete.
    public static void StopByName(string name)
    {
        foreach (var tween in FindObjectsOfType<iTween>())
            if (tween.enabled && tween.tweenName == name) tween.Stop();
    }

    Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Stop()
    {
        enabled = false;
        Destroy(this);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        var t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Position = Vector3.Lerp(from, to, t);
        if (t < 1f) return;
        Stop();
        if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
            onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
    }
}
