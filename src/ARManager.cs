/*
 * Selects an AR tracking backend, starts it once per app through a persistent singleton, and
 * exposes one pose source per configured marker index. Awake keeps the first instance alive across
 * scene loads and destroys later copies, then either starts EVAugmentReality or enables the
 * Vuforia components on this object. MarkersPositions builds its list on first access from the
 * MarkerConfigContainer resource and caches it in a static field, so every caller shares the same
 * MarkerPosition objects and their smoothing state. Each MarkerPosition pulls raw pose data
 * through delegates and smooths it with the Stabilization classes, and InterpolateMarkerPosition
 * blends two pose sources over time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ARManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later ARManager components destroy their own GameObject instead of
    /// replacing it.
    /// </summary>
    public static ARManager instance;

    /// <summary>
    /// Filled once by MarkersPositions and not rebuilt afterwards, so the backend choice and marker
    /// count are fixed at first access.
    /// </summary>
    private static List<MarkerPosition> markers;

    /// <summary>
    /// Read by the Vuforia position delegates at every query, so a change affects markers that
    /// already exist.
    /// </summary>
    public static float DepthScale = 1.0f;

    /// <summary>
    /// Set to true in Awake, and only on the Vuforia path.
    /// </summary>
    public static bool IsCameraReadeable
    { get; set; }

    public enum ARSystemType
    {
        Torravo,
        Vuforia
    }

    /// <summary>
    /// While true, ARSystem reports Vuforia on every platform; nothing in this class changes it.
    /// </summary>
    private static bool ForceVuforia = true;

    public static ARSystemType ARSystem
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || ForceVuforia)
            {
                return ARSystemType.Vuforia;
            }
            return ARSystemType.Torravo;
        }
    }

    /// <summary>
    /// The early return after Destroy keeps a duplicate manager from starting the backend a second
    /// time.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            lock (typeof (ARManager))
            {
                instance = this;
                // Keeps this GameObject, with its camera and Vuforia components, alive across
                // scene loads.
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        switch (ARSystem)
        {
            case ARSystemType.Torravo:
                Debug.Log(MonoSingleton<EVAugmentReality>.instance);
                MonoSingleton<EVAugmentReality>.instance.StartAR();
                // Reading Count here forces the marker list to be built right after the backend
                // starts.
                Debug.Log(MarkersPositions.Count);
                break;
            case ARSystemType.Vuforia:
                // All four components must be on this GameObject: GetComponent returns null for a
                // missing one, and the enabled assignment below would then throw.
                var qc = GetComponent<QCARBehaviour>();
                var dec = GetComponent<DefaultInitializationErrorHandler>();
                var dlb = GetComponent<DataSetLoadBehaviour>();
                var wc = GetComponent<WebCamBehaviour>();

                wc.enabled = true;
                dlb.enabled = true;
                dec.enabled = true;
                qc.enabled = true;

                IsCameraReadeable = true;

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Releases the EVAugmentReality backend; being virtual, subclasses can override the cleanup.
    /// </summary>
    protected virtual void ReleaseResources()
    {
        MonoSingleton<EVAugmentReality>.instance.Release();
    }

    public static List<MarkerPosition> MarkersPositions
    {
        get
        {
            if (markers == null)
            {
                var gameObject = Resources.Load<GameObject>("MarkerConfigContainer");
                var markerConfig = gameObject.GetComponent<MarkersConfig>();
                // There is one entry per index up to the longer of the two marker arrays; for
                // example, 3 Aruco and 5 natural markers give 5 entries, indices 0 to 4.
                var maxCount = Math.Max(markerConfig.ArucoMarkers.Length, markerConfig.NaturalMarkers.Length);

                switch (ARSystem)
                {
                    case ARSystemType.Torravo:
                        markers = new List<MarkerPosition>(maxCount);
                        for (int i = 0; i < maxCount; i++)
                        {
                            // Each entry takes its pose from EVAugmentReality for marker index i.
                            markers.Add(EVAugmentReality.CreteMarkerPositionSource( i));
                        }

                        break;
                    case ARSystemType.Vuforia:
                        markers = new List<MarkerPosition>(maxCount);
                        for (int i = 0; i < maxCount; i++)
                        {
                            // Copying i gives each closure its own index; capturing the loop
                            // variable directly would make every entry read the final value of i.
                            int n = i;
                            // Each delegate looks the target up again on every call, so targets
                            // that appear or vanish later are picked up. An absent target reads as
                            // zero position, identity rotation and not detected, and positions are
                            // scaled by DepthScale.
                            markers.Add(new MarkerPosition(() => VuforiaTarget(n) != null ? VuforiaTarget(n).transform.position * DepthScale : Vector3.zero,
                                () => VuforiaTarget(n) != null ? VuforiaTarget(n).transform.rotation : Quaternion.identity,
                                () => VuforiaTarget(n) != null && VuforiaTarget(n).CurrentStatus == TrackableBehaviour.Status.TRACKED));
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }
            return markers;
        }
    }

    // The tracked target of number n: the Vuforia target of that ID.
    private static TrackableBehaviour VuforiaTarget(int n)
    {
        // FirstOrDefault yields null when no trackable has ID n, which the marker delegates treat
        // as not tracked; the search is linear over all trackables on each call.
        return TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().FirstOrDefault(t => t.Trackable.ID == n);
    }

    #region inner classes

    /// <summary>
    /// A pose source built from three delegates, with position and rotation passed through
    /// per-instance stabilizers. Missing delegates default to zero position, identity rotation and
    /// never detected.
    /// </summary>
    public class MarkerPosition : IMarkerObjectPosistion
    {

        private Func<Vector3> posDelegate;
        private Func<Quaternion> rotDelegate;
        private Func<bool> detectedDelegate;

        private  StabilizationVector3 stabilVector3;
        private  StabilizationQuaternion stabilQuat;

        public MarkerPosition(Func<Vector3> posDelegate = null,
            Func<Quaternion> rotDelegate = null,
            Func<bool> detectedDelegate = null)
        {
            this.posDelegate = posDelegate != null ?
                posDelegate : () => { return Vector3.zero; };

            this.rotDelegate = rotDelegate != null ?
                rotDelegate : () => { return Quaternion.identity; };
            this.detectedDelegate = detectedDelegate != null ?
                 detectedDelegate : () => { return false; };

            // Position moves 4% of the way toward each new sample per frame, and jumps of 0.01
            // units or more bypass the smoothing. Rotation uses the same rate with a 0.8 degree
            // threshold.
            stabilVector3 = new StabilizationVector3(0.04f, 0.01f, Vector3.zero);
            stabilQuat = new StabilizationQuaternion(0.04f, 0.8f, Quaternion.identity); 
        }

        public Vector3 Position
        {
            get
            {
                // Each read feeds a new sample, but AddFrame ignores further samples in the same
                // frame, so several reads per frame do not speed up the smoothing.
                stabilVector3.AddFrame(posDelegate());
                return stabilVector3.Stabilized;
            }
        }

        public Quaternion Rotation
        {
            get
            {
                stabilQuat.AddFrame(rotDelegate());
                return stabilQuat.Stabilized;
            }
        }

        public bool IsDetected
        {
            // Detection is not smoothed and gives the delegate's current answer.
            get { return detectedDelegate(); }

        }

        /// <summary>
        /// Wraps the current detection delegate so the extra check runs first and the previous
        /// delegate runs only if it passes; repeated calls chain the checks so all must pass.
        /// </summary>
        private void AddAdditionalCheckForDetected(Func<IMarkerObjectPosistion, bool> addDetectedDelegate)
        {
            var oldDel = detectedDelegate;
            detectedDelegate = () =>
            {
                if (addDetectedDelegate(this))
                {
                    return oldDel();
                }
                else return false;
            };
        }
    }

    /// <summary>
    /// Exponential smoothing of a Vector3 with a jump threshold: jitter below the threshold is
    /// averaged, and larger moves are reported raw.
    /// </summary>
    public class StabilizationVector3
    {
        private float maxDeviation;
        private Vector3 stabilized;
        private Vector3 lastFrame;
        private float alpha;
        /// <summary>
        /// Starts at -1 so the first AddFrame is always accepted, since Time.frameCount is never
        /// negative.
        /// </summary>
        private int lastFrameCount;
        private bool uselastFrameAsStabilized;

        public StabilizationVector3(float alpha, float maxDeviationDistance, Vector3 val)
        {
            maxDeviation = maxDeviationDistance;
            this.alpha = alpha;
            stabilized = val;
            lastFrameCount = -1;

        }

        public void AddFrame(Vector3 t)
        {
            if (lastFrameCount != Time.frameCount)
            {
                lastFrameCount = Time.frameCount;
                // With alpha 0.04, a smoothed value of (0,0,0) and a sample of (1,0,0) give
                // (0.04,0,0).
                stabilized = Vector3.Lerp(stabilized, t, alpha);
                lastFrame = t;
            }
        }

        public Vector3 Stabilized
        {
            get
            {
                // A raw sample at least maxDeviation from the smoothed value is returned as is and
                // sets the flag. With threshold 0.01, smoothed (0.04,0,0) and raw (1,0,0) are 0.96
                // apart, so (1,0,0) is returned. Before any AddFrame, lastFrame is zero.
                if (Vector3.Distance(lastFrame, stabilized) >= maxDeviation)
                {
                    uselastFrameAsStabilized = true;
                    return lastFrame;
                }
                // After a raw pass-through, the next in-range read snaps the smoothed value to the
                // last raw sample, so smoothing resumes from there and not from the stale average.
                if (uselastFrameAsStabilized)
                {
                    stabilized = lastFrame;
                    uselastFrameAsStabilized = false;
                }
                return stabilized;
            }
        }
    }

    /// <summary>
    /// Uses the same scheme as StabilizationVector3 for rotations, with the threshold as an angle
    /// in degrees from Quaternion.Angle and blending by Quaternion.Lerp.
    /// </summary>
    public class StabilizationQuaternion
    {
        private float maxDeviation;
        private Quaternion stabilized;
        private Quaternion lastFrame;
        private float alpha;
        private int lastFrameCount;
        private bool uselastFrameAsStabilized;

        public StabilizationQuaternion(float alpha, float maxDeviationAngle, Quaternion val)
        {
            maxDeviation = maxDeviationAngle;
            this.alpha = alpha;
            stabilized = val;
            lastFrameCount = -1;

        }

        public void AddFrame(Quaternion t)
        {
            if (lastFrameCount != Time.frameCount)
            {
                lastFrameCount = Time.frameCount;
                stabilized = Quaternion.Lerp(stabilized, t, alpha);
                lastFrame = t;
            }
        }

        public Quaternion Stabilized
        {
            get
            {
                if (Quaternion.Angle(lastFrame, stabilized) >= maxDeviation)
                {
                    uselastFrameAsStabilized = true;
                    return lastFrame;
                }
                if (uselastFrameAsStabilized)
                {
                    stabilized = lastFrame;
                    uselastFrameAsStabilized = false;
                }
                return stabilized;
            }
        }
    }

    /// <summary>
    /// Blends from one pose source to another over time seconds, counted from construction, and
    /// counts as detected while either source is.
    /// </summary>
    public class InterpolateMarkerPosition : IMarkerObjectPosistion
    {
        private IMarkerObjectPosistion from;
        private IMarkerObjectPosistion to;
        private float startTime;
        private float time;
        private Action onComplete;

        public InterpolateMarkerPosition(IMarkerObjectPosistion from, IMarkerObjectPosistion to, float time, Action onComplete)
        {
            this.from = from;
            this.to = to;
            this.time = time;
            this.onComplete = onComplete;

            startTime = Time.time;
        }

        public Vector3 Position
        {
            get
            {
                CheckOnComplete();

                // Lerp clamps its factor to 0..1. With time 2 and 1 second elapsed the factor is
                // 0.5, and after 2 seconds the result stays at to.Position.
                return Vector3.Lerp(from.Position, to.Position, (Time.time - startTime) / time);
            }
        }

        private void CheckOnComplete()
        {
            // Runs on each Position read, so onComplete is invoked on every read once time has
            // passed, not just once; Rotation reads never trigger it.
            if (Time.time - startTime > time)
            {
                onComplete();
            }
        }

        public Quaternion Rotation
        {
            get
            {
                return Quaternion.Lerp(from.Rotation, to.Rotation, (Time.time - startTime) / time);
            }
        }

        public bool IsDetected { get { return from.IsDetected || to.IsDetected; } }

        #endregion

    }

    /// <summary>
    /// The common pose contract for markers and interpolations: position, rotation and whether the
    /// source currently counts as detected.
    /// </summary>
    public interface IMarkerObjectPosistion
    {
        Vector3 Position { get; }
        Quaternion Rotation { get; }

        bool IsDetected { get; }
    }
}
