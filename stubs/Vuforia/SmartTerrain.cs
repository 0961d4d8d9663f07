// Stand-in for the parts of Vuforia that the package's own Smart Terrain and state manager scripts
// (SmartTerrainTracker, SmartTerrainTrackerImpl, StateManager in src) name: the Smart Terrain
// manager, the word manager, the native wrapper's Smart Terrain calls and the rectangle they pass.
// The plain camera finds no terrain: the wrapper keeps the tracker's flags and values, and there
// are no props or surfaces to clear or to mark not found.
using System;
using System.Runtime.InteropServices;

public abstract class SmartTerrainManager
{
}

public class SmartTerrainManagerImpl : SmartTerrainManager
{
    public bool NavMeshUpdatesEnabled { get; set; }

    public void ClearOnReset()
    {
    }

    public void SetBehavioursToNotFound()
    {
    }
}

public abstract class WordManager
{
}

[StructLayout(LayoutKind.Sequential)]
public struct RectangleData
{
    public float leftTopX;
    public float leftTopY;
    public float rightBottomX;
    public float rightBottomY;
}

public class QCARWrapper
{
    public static readonly QCARWrapper Instance = new QCARWrapper();

    bool running;
    bool meshUpdating;

    public int SmartTerrainTrackerStart()
    {
        running = true;
        return 1;
    }

    public void SmartTerrainTrackerStop()
    {
        running = false;
        meshUpdating = false;
    }

    public bool SmartTerrainTrackerReset()
    {
        if (running) return false;
        meshUpdating = false;
        return true;
    }

    public bool SmartTerrainTrackerStartMeshUpdates()
    {
        meshUpdating = running;
        return running;
    }

    public bool SmartTerrainTrackerStopMeshUpdates()
    {
        meshUpdating = false;
        return true;
    }

    public bool SmartTerrainTrackerIsMeshUpdating()
    {
        return meshUpdating;
    }

    public bool SmartTerrainTrackerSetMaximumArea(IntPtr rectangle)
    {
        RectangleData area = (RectangleData)Marshal.PtrToStructure(rectangle, typeof(RectangleData));
        return area.rightBottomX >= area.leftTopX && area.rightBottomY >= area.leftTopY;
    }

    public void SmartTerrainTrackerSetNavMeshPadding(float padding)
    {
    }

    public bool SmartTerrainTrackerSetInitializationTarget(IntPtr dataSet, int trackableId, IntPtr occluderMin,
        IntPtr occluderMax, float scaleToMillimeters, IntPtr offsetToOccluderOrigin, IntPtr rotationAxis, float rotationAngle)
    {
        return trackableId >= 0 && scaleToMillimeters > 0;
    }
}
