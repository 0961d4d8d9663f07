// The host's part of the native ARWrapper stand-in (ARWrapper.c, built into libARWrapper beside
// the program): what the tracker's camera sees. Marker i is seen at a pose (in the camera's space)
// or lost; the tracker reports it to EVARWrapperNative while it runs on camera frames.
using System.Runtime.InteropServices;
using UnityEngine;

public static class ARWrapperCamera
{
    [DllImport("ARWrapper")]
    static extern void hostMarkerFound(int i, double x, double y, double z, double qw, double qx, double qy, double qz);

    [DllImport("ARWrapper")]
    static extern void hostMarkerLost(int i);

    public static void Found(int marker, Vector3 position, Quaternion rotation)
    {
        hostMarkerFound(marker, position.x, position.y, position.z, rotation.w, rotation.x, rotation.y, rotation.z);
    }

    public static void Lost(int marker)
    {
        hostMarkerLost(marker);
    }
}
