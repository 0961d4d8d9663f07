// Stand-in for the Leap Motion Unity asset's HandController script (global namespace): it draws no
// hands; it holds a Leap Controller and records the frames the device sends. Record starts
// recording, each Update adds the device's latest frame if it is new, FinishAndSaveRecording stops
// and writes the frames (one line each) to a new file under persistentDataPath/Recordings and
// returns its path, ResetRecording stops and forgets them.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class HandController : MonoBehaviour
{
    Leap.Controller leapController;
    readonly List<string> recorded = new List<string>();
    bool recording;
    long lastFrameId;

    void Awake() { leapController = new Leap.Controller(); }
    void OnDestroy() { leapController.Dispose(); }

    void Update()
    {
        var frame = leapController.Frame();
        if (!recording || !frame.IsValid || frame.Id == lastFrameId) return;
        lastFrameId = frame.Id;
        recorded.Add(frame.ToString());
    }

    public void Record() { recording = true; }

    public string FinishAndSaveRecording()
    {
        recording = false;
        var folder = Path.Combine(Application.persistentDataPath, "Recordings");
        Directory.CreateDirectory(folder);
        var n = 1;
        while (File.Exists(Path.Combine(folder, "Recording" + n + ".txt"))) n++;
        var path = Path.Combine(folder, "Recording" + n + ".txt");
        File.WriteAllLines(path, recorded);
        return path;
    }

    public void ResetRecording()
    {
        recording = false;
        recorded.Clear();
    }
}
