/*
 * Exposes the native ARWrapper library to C#: private extern declarations bound by P/Invoke and
 * public static methods that forward to them one to one. Callers register markers, build the
 * projection matrix, and feed camera frames and time. They then read detection state and pose
 * values per marker index. Pose data comes back as separate doubles, so rebuilding one position
 * and rotation takes seven calls.
 */
using System;
using System.Runtime.InteropServices;

public class EVARWrapperNative
{

    /// <summary>
    /// The library is resolved on the first call, and the runtime throws DllNotFoundException if it
    /// cannot be loaded. The pointer must stay valid for length bytes during the call.
    /// </summary>
    [DllImport("ARWrapper")]

    private static extern void addArucoMarker(IntPtr markerYamlByteArray, int length);

    [DllImport("ARWrapper")]

    private static extern void addNaturalMarker(int width, int height, IntPtr byteArrayPt);

    [DllImport("ARWrapper")]
    private static extern void clearArucoMarkers();

    [DllImport("ARWrapper")]
    private static extern void clearNaturalMarkers();

    [DllImport("ARWrapper")]
    private static extern void release();

    /// <summary>
    /// Returns one matrix element per call, selected by i.
    /// </summary>
    [DllImport("ARWrapper")]

    private static extern double getProjectionMatrix(int i);

    [DllImport("ARWrapper")]

    private static extern void createProjectionMatrix(IntPtr CamProjSettings, int length, int screenWidht, int screenHeight, double gNear, double gFar, bool invert);

    [DllImport("ARWrapper")]

    private static extern int getMarkersCount();

    [DllImport("ARWrapper")]

    private static extern bool isBoardDetected(int i);

    /// <summary>
    /// Each call reads one position component for marker index i; GetWRot through GetZRot return
    /// the rotation quaternion the same way.
    /// </summary>
    [DllImport("ARWrapper")]

    private static extern double getXPos(int i);

    [DllImport("ARWrapper")]
    private static extern double getYPos(int i);

    [DllImport("ARWrapper")]
    private static extern double getZPos(int i);

    [DllImport("ARWrapper")]
    private static extern double getWRot(int i);

    [DllImport("ARWrapper")]
    private static extern double getXRot(int i);

    [DllImport("ARWrapper")]
    private static extern double getYRot(int i);

    [DllImport("ARWrapper")]
    private static extern double getZRot(int i);

    [DllImport("ARWrapper")]
    private static extern void setTimeFromUnity(float t);

    /// <summary>
    /// The caller owns the buffer behind byteArrayPt and must keep it valid for the duration of the
    /// call.
    /// </summary>
    [DllImport("ARWrapper")]
    private static extern void updateTexture(int widht, int height, IntPtr byteArrayPt);

    [DllImport("ARWrapper")]
    private static extern void startThread();

    [DllImport("ARWrapper")]
    private static extern void flipTexture(int flipCode, int width, int height, IntPtr byteArrayPtr);
    

    [DllImport("ARWrapper")]
    private static extern void setMarkerType(int mType);

    public static void AddArucoMarker(IntPtr markerYamlByteArray, int length)
    {
        addArucoMarker(markerYamlByteArray, length);
    }

    public static void AddNaturalMarker(int width, int height, IntPtr byteArrayPt)
    {
        addNaturalMarker(width, height, byteArrayPt);
    }

    public static void ClearArucoMarkers()
    {
        clearArucoMarkers();
    }

    public static void ClearNaturalMarkers()
    {
        clearNaturalMarkers();
    }

    public static void Release()
    {
        release();
    }

    public static double GetProjectionMatrix(int i)
    {
        return getProjectionMatrix(i);
    }

    public static void CreateProjectionMatrix(IntPtr CamProjSettings, int length, int screenWidht, int screenHeight, double gNear, double gFar, bool invert)
    {
        createProjectionMatrix(CamProjSettings, length, screenWidht, screenHeight, gNear, gFar, invert);
    }

    public static int GetMarkersCount()
    {
        return getMarkersCount();
    }

    public static bool IsBoardDetected(int i)
    {
        return isBoardDetected(i);
    }

    public static double GetXPos(int i)
    {
        return getXPos(i);
    }

    public static double GetYPos(int i)
    {
        return getYPos(i);
    }

    public static double GetZPos(int i)
    {
        return getZPos(i);
    }


    public static double GetWRot(int i)
    {
        return getWRot(i);
    }

    public static double GetXRot(int i)
    {
        return getXRot(i);
    }

    public static double GetYRot(int i)
    {
        return getYRot(i);
    }

    public static double GetZRot(int i)
    {
        return getZRot(i);
    }

    public static void SetTimeFromUnity(float t)
    {
        setTimeFromUnity(t);
    }

    public static void UpdateTexture(int widht, int height, IntPtr byteArrayPt)
    {
        updateTexture(widht, height, byteArrayPt);
    }

    public static void StartThread()
    {
        startThread();
    }

    /// <summary>
    /// Takes flipCode last but passes it first, matching the native parameter order.
    /// </summary>
    public static void FlipTexture(int width, int height, IntPtr byteArrayPtr, int flipCode)
    {
        flipTexture(flipCode, width, height, byteArrayPtr);
    }

    public static void SetMarkerType(int mType)
    {
        setMarkerType(mType);
    }
}
