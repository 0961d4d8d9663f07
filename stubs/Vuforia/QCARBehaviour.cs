// Stand-in for Vuforia's AR camera components. QCARBehaviour initializes QCAR when it awakes and
// runs the image tracker while it is enabled; destroying it shuts QCAR down. WebCamBehaviour and
// DefaultInitializationErrorHandler are the play-mode webcam and the init error box: here the
// camera's view comes from the host (VuforiaCamera) and initialization can't fail, so they only
// sit on the camera for ARManager to enable.
using UnityEngine;

public static class QCARUnity
{
    public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
}

public static class QCARRuntimeUtilities
{
    /// True once an AR camera's QCARBehaviour has initialized QCAR.
    public static bool IsQCAREnabled()
    {
        return TrackerManager.Initialized;
    }
}

public abstract class QCARAbstractBehaviour : MonoBehaviour
{
    // The camera that initialized QCAR runs it; a second AR camera leaves it alone.
    private bool owner;

    public bool IsInitialized { get; private set; }

    void Awake()
    {
        owner = !TrackerManager.Initialized;
        TrackerManager.Initialized = true;
        IsInitialized = true;
    }

    void OnEnable()
    {
        if (owner) TrackerManager.Instance.GetTracker<ImageTracker>().Start();
    }

    void OnDisable()
    {
        if (owner) TrackerManager.Instance.GetTracker<ImageTracker>().Stop();
    }

    void OnDestroy()
    {
        IsInitialized = false;
        if (owner) TrackerManager.Deinit();
    }
}

public class QCARBehaviour : QCARAbstractBehaviour
{
}

public class WebCamBehaviour : MonoBehaviour
{
}

public class DefaultInitializationErrorHandler : MonoBehaviour
{
}
