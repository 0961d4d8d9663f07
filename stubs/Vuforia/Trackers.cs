// Stand-in for Vuforia's trackers: TrackerManager, the ImageTracker with its datasets, the trackables
// a dataset file declares, and the TrackableBehaviour objects that show where a target is. The
// camera is plain: it sees what the host tells it through VuforiaCamera ("target N found at this
// pose", "lost"), and the running tracker reports that for the targets of its active datasets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public class TrackerManager
{
    static TrackerManager instance;

    readonly ImageTracker imageTracker = new ImageTracker();
    readonly StateManagerImpl stateManager = new StateManagerImpl();

    public static TrackerManager Instance
    {
        get { return instance ?? (instance = new TrackerManager()); }
    }

    internal static bool Initialized { get; set; }

    /// QCAR shuts down: its trackers, datasets and target objects go.
    internal static void Deinit()
    {
        Initialized = false;
        if (instance == null) return;
        foreach (TrackableBehaviour behaviour in instance.stateManager.GetTrackableBehaviours())
            UnityEngine.Object.Destroy(behaviour.gameObject);
        instance = null;
    }

    public T GetTracker<T>() where T : Tracker
    {
        return imageTracker as T;
    }

    public StateManagerImpl GetStateManager()
    {
        return stateManager;
    }
}

public abstract class Tracker
{
    public bool IsActive { get; protected set; }

    public abstract bool Start();

    public abstract void Stop();
}

public class ImageTracker : Tracker
{
    readonly List<DataSet> dataSets = new List<DataSet>();
    readonly List<DataSet> activeDataSets = new List<DataSet>();
    readonly Dictionary<int, KeyValuePair<Vector3, Quaternion>> seen = new Dictionary<int, KeyValuePair<Vector3, Quaternion>>();
    int nextId;

    public DataSet CreateDataSet()
    {
        DataSet dataSet = new DataSet(this);
        dataSets.Add(dataSet);
        return dataSet;
    }

    public bool ActivateDataSet(DataSet dataSet)
    {
        if (!dataSets.Contains(dataSet) || activeDataSets.Contains(dataSet)) return false;
        activeDataSets.Add(dataSet);
        foreach (Trackable trackable in dataSet.GetTrackables())
            TrackerManager.Instance.GetStateManager().BehaviourFor(trackable);
        Refresh();
        return true;
    }

    public override bool Start()
    {
        IsActive = true;
        Refresh();
        return true;
    }

    public override void Stop()
    {
        IsActive = false;
        Refresh();
    }

    internal int NextTrackableId()
    {
        return nextId++;
    }

    internal void See(int id, Vector3 position, Quaternion rotation)
    {
        seen[id] = new KeyValuePair<Vector3, Quaternion>(position, rotation);
        Refresh();
    }

    internal void Lose(int id)
    {
        seen.Remove(id);
        Refresh();
    }

    // Each target of an active dataset is tracked at the pose the camera sees it while the tracker
    // runs, and not found otherwise; a lost target keeps its last pose.
    void Refresh()
    {
        foreach (TrackableBehaviour behaviour in TrackerManager.Instance.GetStateManager().GetTrackableBehaviours())
        {
            KeyValuePair<Vector3, Quaternion> pose;
            if (IsActive && seen.TryGetValue(behaviour.Trackable.ID, out pose))
            {
                behaviour.transform.position = pose.Key;
                behaviour.transform.rotation = pose.Value;
                behaviour.CurrentStatus = TrackableBehaviour.Status.TRACKED;
            }
            else behaviour.CurrentStatus = TrackableBehaviour.Status.NOT_FOUND;
        }
    }
}

/// A dataset file as Vuforia writes it: <QCARConfig><Tracking> with an ImageTarget, MultiTarget or
/// CylinderTarget element (attribute name) for each target. Its targets get IDs from the tracker in
/// load order, from 0.
public class DataSet
{
    static int handles;

    readonly ImageTracker tracker;
    readonly List<Trackable> trackables = new List<Trackable>();

    internal DataSet(ImageTracker tracker)
    {
        this.tracker = tracker;
        DataSetPtr = new IntPtr(++handles);
    }

    public IntPtr DataSetPtr { get; private set; }

    public string Path { get; private set; }

    public static bool Exists(string name)
    {
        return Exists(name, QCARUnity.StorageType.STORAGE_APPRESOURCE);
    }

    public static bool Exists(string path, QCARUnity.StorageType storageType)
    {
        return File.Exists(FilePath(path, storageType));
    }

    public bool Load(string name)
    {
        return Load(name, QCARUnity.StorageType.STORAGE_APPRESOURCE);
    }

    public bool Load(string path, QCARUnity.StorageType storageType)
    {
        string file = FilePath(path, storageType);
        if (Path != null || !File.Exists(file)) return false;
        XDocument document;
        try { document = XDocument.Load(file); }
        catch (XmlException) { return false; }
        foreach (XElement element in document.Descendants())
        {
            TrackableImpl trackable;
            switch (element.Name.LocalName)
            {
                case "ImageTarget": trackable = new ImageTargetImpl(); break;
                case "MultiTarget": trackable = new MultiTargetImpl(); break;
                case "CylinderTarget": trackable = new CylinderTargetImpl(); break;
                default: continue;
            }
            trackable.Name = (string)element.Attribute("name");
            trackable.ID = tracker.NextTrackableId();
            trackable.DataSet = this;
            trackables.Add(trackable);
        }
        Path = path;
        return true;
    }

    public IEnumerable<Trackable> GetTrackables()
    {
        return trackables;
    }

    // A name in the app package is QCAR/<name>.xml under StreamingAssets; app storage is the
    // persistent data folder; an absolute path is taken as it is.
    static string FilePath(string path, QCARUnity.StorageType storageType)
    {
        switch (storageType)
        {
            case QCARUnity.StorageType.STORAGE_APPRESOURCE: return Application.streamingAssetsPath + "/QCAR/" + path + ".xml";
            case QCARUnity.StorageType.STORAGE_APP: return System.IO.Path.Combine(Application.persistentDataPath, path);
            default: return path;
        }
    }
}

public interface Trackable
{
    string Name { get; }
    int ID { get; }
}

public interface ImageTarget : Trackable { }
public interface MultiTarget : Trackable { }
public interface CylinderTarget : Trackable { }

public abstract class TrackableImpl : Trackable
{
    public string Name { get; internal set; }
    public int ID { get; internal set; }
    public DataSet DataSet { get; internal set; }
}

public class ImageTargetImpl : TrackableImpl, ImageTarget { }
public class MultiTargetImpl : TrackableImpl, MultiTarget { }
public class CylinderTargetImpl : TrackableImpl, CylinderTarget { }

/// The object that stands for a target in the scene: the tracker moves it to the target's pose.
public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { NOT_FOUND, TRACKED }

    public Status CurrentStatus { get; internal set; }

    public Trackable Trackable { get; internal set; }
}

/// Keeps a TrackableBehaviour for each target of the active datasets, made when its dataset is
/// activated and kept across level loads, as the camera is.
public class StateManagerImpl
{
    readonly Dictionary<Trackable, TrackableBehaviour> behaviours = new Dictionary<Trackable, TrackableBehaviour>();
    readonly SmartTerrainManagerImpl smartTerrainManager = new SmartTerrainManagerImpl();

    public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
    {
        return behaviours.Values.Where(b => b != null).ToList();
    }

    public SmartTerrainManager GetSmartTerrainManager()
    {
        return smartTerrainManager;
    }

    internal TrackableBehaviour BehaviourFor(Trackable trackable)
    {
        TrackableBehaviour behaviour;
        if (behaviours.TryGetValue(trackable, out behaviour) && behaviour != null) return behaviour;
        GameObject target = new GameObject(trackable.Name);
        UnityEngine.Object.DontDestroyOnLoad(target);
        behaviour = target.AddComponent<TrackableBehaviour>();
        behaviour.Trackable = trackable;
        behaviour.CurrentStatus = TrackableBehaviour.Status.NOT_FOUND;
        behaviours[trackable] = behaviour;
        return behaviour;
    }
}

/// The host's part: what the AR camera sees. Target N is the trackable of ID N (the targets of the
/// loaded datasets, numbered from 0 in load order); its pose is given in the camera's space, which
/// is the world's in Vuforia's camera-centred mode.
public static class VuforiaCamera
{
    public static void Found(int target, Vector3 position, Quaternion rotation)
    {
        TrackerManager.Instance.GetTracker<ImageTracker>().See(target, position, rotation);
    }

    public static void Lost(int target)
    {
        TrackerManager.Instance.GetTracker<ImageTracker>().Lose(target);
    }
}
