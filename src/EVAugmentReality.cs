/*
 * The bridge to the native marker tracker (EVARWrapperNative), the AR system other than Vuforia.
 * StartAR hands the tracker the markers of MarkerConfigContainer and the marker type chosen, opens
 * the camera and starts the tracker; from then on each camera frame goes to the tracker. ResetCam
 * picks the camera and its mode (reopened at once when it runs), Release stops the camera and the
 * tracker. CreteMarkerPositionSource gives ARManager the pose and found state of marker i, its
 * position scaled by ARManager.DepthScale.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

public class EVAugmentReality : MonoSingleton<EVAugmentReality>
{
    public enum MarkerDetectorType
    {
        Aruco,
        Natural
    }

    private static MarkerDetectorType markerDetector = MarkerDetectorType.Aruco;
    private static bool running;

    private WebCamTexture cam;
    private string camDevice = "";
    private int camWidth, camHeight, camRefreshRate;
    private Color32[] frame;

    /// <summary>
    /// Тип маркеров, которые ищет трекер
    /// </summary>
    public static MarkerDetectorType MarkerDetector
    {
        get { return markerDetector; }
        set
        {
            markerDetector = value;
            if (running)
            {
                EVARWrapperNative.SetMarkerType((int)value);
            }
        }
    }

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void StartAR()
    {
        var config = Resources.Load<GameObject>("MarkerConfigContainer").GetComponent<MarkersConfig>();

        EVARWrapperNative.ClearArucoMarkers();
        EVARWrapperNative.ClearNaturalMarkers();
        foreach (TextAsset marker in config.ArucoMarkers)
        {
            byte[] yaml = marker.bytes;
            Pinned(yaml, ptr => EVARWrapperNative.AddArucoMarker(ptr, yaml.Length));
        }
        foreach (Texture2D marker in config.NaturalMarkers)
        {
            Pinned(marker.GetPixels().Select(c => (Color32)c).ToArray(), ptr => EVARWrapperNative.AddNaturalMarker(marker.width, marker.height, ptr));
        }
        EVARWrapperNative.SetMarkerType((int)markerDetector);

        OpenCam();
        EVARWrapperNative.StartThread();
        running = true;
    }

    public void Release()
    {
        if (cam != null)
        {
            cam.Stop();
        }
        EVARWrapperNative.Release();
        running = false;
    }

    public void ResetCam(string device, int width, int height, int refreshRate)
    {
        camDevice = device;
        camWidth = width;
        camHeight = height;
        camRefreshRate = refreshRate;
        if (running)
        {
            OpenCam();
        }
    }

    void Update()
    {
        if (!running || cam == null || !cam.isPlaying)
        {
            return;
        }
        frame = cam.GetPixels32(frame);
        Pinned(frame, ptr => EVARWrapperNative.UpdateTexture(cam.width, cam.height, ptr));
    }

    public static ARManager.MarkerPosition CreteMarkerPositionSource(int i)
    {
        return new ARManager.MarkerPosition(
            () => new Vector3((float)EVARWrapperNative.GetXPos(i), (float)EVARWrapperNative.GetYPos(i), (float)EVARWrapperNative.GetZPos(i)) * ARManager.DepthScale,
            () => new Quaternion((float)EVARWrapperNative.GetXRot(i), (float)EVARWrapperNative.GetYRot(i), (float)EVARWrapperNative.GetZRot(i), (float)EVARWrapperNative.GetWRot(i)),
            () => EVARWrapperNative.IsBoardDetected(i));
    }

    private void OpenCam()
    {
        if (cam != null)
        {
            cam.Stop();
        }
        cam = new WebCamTexture(camDevice, camWidth, camHeight, camRefreshRate);
        cam.Play();
    }

    private static void Pinned(Array data, Action<IntPtr> use)
    {
        GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
        try
        {
            use(handle.AddrOfPinnedObject());
        }
        finally
        {
            handle.Free();
        }
    }
}
