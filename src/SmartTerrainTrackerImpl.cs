using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Implementation of the Smart Terrain tracker.
/// </summary>
internal class SmartTerrainTrackerImpl : SmartTerrainTracker
{

    #region PUBLIC_MEMBER_PROPERTIES

    public override float NavMeshPadding
    {
        get
        {
            return mNavMeshPadding;
        }
    }

    #endregion PUBLIC_MEMBER_PROPERTIES


    #region PUBLIC_MEMBER_METHODS

    public override Trackable GetInitializationTarget(out Vector3 occluderMin, out Vector3 occluderMax,
                                                      out float scaleToMillimenters)
    {
        occluderMin = mOccluderMin;
        occluderMax = mOccluderMax;
        scaleToMillimenters = mScaleToMillimenters;
        return mInitializationTarget;
    }


    public override Trackable GetInitializationTarget(out Vector3 occluderMin, out Vector3 occluderMax,
                                                      out float scaleToMillimenters,
                                                      out Vector3 offsetToOccluderOrigin,
                                                      out Quaternion rotationToOccluderOrigin)
    {
        offsetToOccluderOrigin = mOccluderOffset;
        rotationToOccluderOrigin = mOccluderRotation;
        return GetInitializationTarget(out occluderMin, out occluderMax, out scaleToMillimenters);
    }


    public override bool GetMaximumArea(out Rect rect)
    {
        rect = mMaximumArea;
        return mMaximumAreaIsSet;
    }


    public override bool IsMeshUpdating()
    {
        return QCARWrapper.Instance.SmartTerrainTrackerIsMeshUpdating();
    }


    public override bool IsNavMeshUpdating()
    {
        var result = false;
        var mgr =
            (SmartTerrainManagerImpl)TrackerManager.Instance.GetStateManager().GetSmartTerrainManager();
        if (mgr != null)
            result = mgr.NavMeshUpdatesEnabled;
        return result;
    }
    

    public override bool Reset()
    {
        if (IsActive)
        {
            Debug.LogError("Tracker should be stopped prior to calling Reset()");
            return false;
        }

        var result = QCARWrapper.Instance.SmartTerrainTrackerReset();
        if (result)
        {
            // Re-enable the ability to automatically set an initialization target
            // because the SmartTerrainBuilder has been reset because
            // SmartTerrainTracker has been reset.
            mCanAutoSetInitializationTarget = true;
            ((SmartTerrainManagerImpl)TrackerManager.Instance.GetStateManager().GetSmartTerrainManager()).
                ClearOnReset();
        }

        return result;
    }


    public override bool SetInitializationTarget(CylinderTarget cylinderTarget, Vector3 occluderMin, 
                                                 Vector3 occluderMax, float scaleToMillimenters)
    {
        return SetInitializationTarget(cylinderTarget, occluderMin, occluderMax,
                                       scaleToMillimenters, Vector3.zero, Quaternion.identity);
    }


    public override bool SetInitializationTarget(ImageTarget imageTarget, Vector3 occluderMin, Vector3 occluderMax,
                                                 float scaleToMillimenters)
    {
        return SetInitializationTarget(imageTarget, occluderMin, occluderMax,
                                scaleToMillimenters, Vector3.zero, Quaternion.identity);
    }


    public override bool SetInitializationTarget(MultiTarget multiTarget, Vector3 occluderMin, Vector3 occluderMax,
                                                 float scaleToMillimenters)
    {
        return SetInitializationTarget(multiTarget, occluderMin, occluderMax,
                                       scaleToMillimenters, Vector3.zero, Quaternion.identity);
    }


    public override bool SetInitializationTarget(CylinderTarget cylinderTarget, Vector3 occluderMin,
                                                 Vector3 occluderMax, float scaleToMillimenters,
                                                 Vector3 offsetToOccluderOrigin, Quaternion rotationToOccluderOrigin)
    {
        return SetInitializationTarget(((CylinderTargetImpl) cylinderTarget).DataSet.DataSetPtr,
                                       cylinderTarget, occluderMin, occluderMax, scaleToMillimenters,
                                       offsetToOccluderOrigin, rotationToOccluderOrigin);
    }


    public override bool SetInitializationTarget(ImageTarget imageTarget, Vector3 occluderMin, Vector3 occluderMax,
                                                 float scaleToMillimenters, Vector3 offsetToOccluderOrigin,
                                                 Quaternion rotationToOccluderOrigin)
    {
        IntPtr datasetPtr = IntPtr.Zero;
        if (imageTarget is ImageTargetImpl)
        {
            datasetPtr =  ((ImageTargetImpl) imageTarget).DataSet.DataSetPtr;
        }
        return SetInitializationTarget(datasetPtr, imageTarget, occluderMin, occluderMax, scaleToMillimenters,
                                       offsetToOccluderOrigin, rotationToOccluderOrigin);
    }


    public override bool SetInitializationTarget(MultiTarget multiTarget, Vector3 occluderMin, Vector3 occluderMax,
                                                 float scaleToMillimenters, Vector3 offsetToOccluderOrigin,
                                                 Quaternion rotationToOccluderOrigin)
    {
        return SetInitializationTarget(((MultiTargetImpl) multiTarget).DataSet.DataSetPtr, multiTarget, occluderMin,
                                       occluderMax, scaleToMillimenters, offsetToOccluderOrigin,
                                       rotationToOccluderOrigin);
    }


    public override bool SetMaximumArea(Rect maximumArea)
    {
        // Convert to Rect Data
        var rectangle = new RectangleData();
        rectangle.leftTopX = maximumArea.xMin;
        rectangle.leftTopY = maximumArea.yMin;
        rectangle.rightBottomX = maximumArea.xMax;
        rectangle.rightBottomY = maximumArea.yMax;

        // Convert to unmanaged memory
        var rectanglePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (RectangleData)));
        Marshal.StructureToPtr(rectangle, rectanglePtr, false);

        var result = QCARWrapper.Instance.SmartTerrainTrackerSetMaximumArea(rectanglePtr);

        // Free the unmanaged memory
        Marshal.FreeHGlobal(rectanglePtr);

        if (result)
        {
            mMaximumAreaIsSet = true;
            mMaximumArea = maximumArea;
        }

        return result;
    }


	public override void SetNavMeshPadding(float padding)
    {
        QCARWrapper.Instance.SmartTerrainTrackerSetNavMeshPadding(padding);
        mNavMeshPadding = padding;
    }


	public override bool Start()
    {
        if (QCARWrapper.Instance.SmartTerrainTrackerStart() == 0)
        {
            IsActive = false;
            Debug.LogError("Could not start tracker.");
            return false;
        }
        
        // If the below is not done dependent on how scanning is then performed,
        // the existing SmartTerrainInitializationBehaviour will be moved upon
        // the first evaluation where plane detection is finished below.
        mCanAutoSetInitializationTarget = false;
        
        IsActive = true;
        return true;
    }


	public override bool StartMeshUpdates()
    {
        return QCARWrapper.Instance.SmartTerrainTrackerStartMeshUpdates();
    }
 

	public override void StartNavMeshUpdates()
    {
        var mgr =
            (SmartTerrainManagerImpl)TrackerManager.Instance.GetStateManager().GetSmartTerrainManager();
        if (mgr != null)
            mgr.NavMeshUpdatesEnabled = true;
    }


    public override void Stop()
    {
        QCARWrapper.Instance.SmartTerrainTrackerStop();
        IsActive = false;

        ((SmartTerrainManagerImpl) TrackerManager.Instance.GetStateManager().GetSmartTerrainManager()).
            SetBehavioursToNotFound();
    }


	public override bool StopMeshUpdates()
    {
        return QCARWrapper.Instance.SmartTerrainTrackerStopMeshUpdates();
    }


	public override void StopNavMeshUpdates()
    {
        var mgr =
            (SmartTerrainManagerImpl)TrackerManager.Instance.GetStateManager().GetSmartTerrainManager();
        if (mgr != null)
            mgr.NavMeshUpdatesEnabled = false;
    }


    #endregion PUBLIC_MEMBER_METHODS

    internal bool CanAutoSetInitializationTarget
    {
        get
        {
            return mCanAutoSetInitializationTarget;
        }
    }


    #region PRIVATE_MEMBER_METHODS

    /// <summary>
    /// Sets a Trackable as the initialization target for the Smart Terrain tracker.
    /// </summary>
    /// <param name="datasetPtr">The Trackable's database pointer.</param>
    /// <param name="trackable">The Trackable which will become the initialization target.</param>
    /// <param name="occluderMin">The bounding box corner with minimum X, Y and Z within the Trackable coordinate space.</param>
    /// <param name="occluderMax">The bounding box corner with maximum X, Y and Z within the Trackable coordinate space.</param>
    /// <param name="scaleToMillimeters">The ratio: Vuforia Unity units / measurement in millimeters; assumes right-handed coordinate system such that Unity forward value of 1 equals 1 meter; e.g. scaleToMillimeters == 0.5 assumes Vuforia Unity units are set to half units. VuforiaConfiguration.World Center Mode is SPECIFIC_TARGET. VuforiaConfiguration.World Center is set to an image target with width of 247 mm.</param>
    /// <param name="offsetToOccluderOrigin">The offset of the center of Trackable relative to the world center which is defined to be the center of the occluder bounding box and the bottom of this box (assuming the mesh has nonzero height). Think of picking up an object, exporting it from 3D software and importing it into Unity.  The import gives the exact offset to center the object at the world center.</param>
    /// <param name="rotationToOccluderOrigin">The rotational offset of Trackable relative to the world center.  For example:  Assume the camera is looking down at a box.  If the box is aligned with the world coordinate system such that forward on the box is opposite forward in the world i.e. forward on the box is toward the camera, then pass the generated Quaternion toOccluder into this method to aligned the world properly with the box.  In other words, this method orients the world center as though it came from the center of the box rather than Vuforia's center world coordinate system defined by the "World Center" image target.</param>
    /// <returns>True or false depending on whether the method succeeds.</returns>
    private bool SetInitializationTarget(IntPtr datasetPtr, Trackable trackable,
                                         Vector3 occluderMin, Vector3 occluderMax,
                                         float scaleToMillimeters,
                                         Vector3 offsetToOccluderOrigin, Quaternion rotationToOccluderOrigin)
    {
        // Convert rotation from Quaternion to axis angle for passing to native code
        Vector3 axis;
        float angle;
        rotationToOccluderOrigin.ToAngleAxis(out angle, out axis);

        // Prepare Vectors
        var nativeOccluderMin =
            Marshal.AllocHGlobal(Marshal.SizeOf(typeof (Vector3)));
        Marshal.StructureToPtr(occluderMin, nativeOccluderMin, false);

        var nativeOccluderMax =
            Marshal.AllocHGlobal(Marshal.SizeOf(typeof (Vector3)));
        Marshal.StructureToPtr(occluderMax, nativeOccluderMax, false);

        var nativeOffset =
            Marshal.AllocHGlobal(Marshal.SizeOf(typeof (Vector3)));
        Marshal.StructureToPtr(offsetToOccluderOrigin, nativeOffset, false);

        var nativeAxis = 
            Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Vector3)));
        Marshal.StructureToPtr(axis, nativeAxis, false);

        // Set Pose
        var result = QCARWrapper.Instance.SmartTerrainTrackerSetInitializationTarget(datasetPtr,
                                                                                     trackable.ID,
                                                                                     nativeOccluderMin,
                                                                                     nativeOccluderMax,
                                                                                     scaleToMillimeters,
                                                                                     nativeOffset,
                                                                                     nativeAxis,
                                                                                     360 - angle);
        if (result)
        {
            mInitializationTarget = trackable;
            mOccluderMin = occluderMin;
            mOccluderMax = occluderMax;
            mScaleToMillimenters = scaleToMillimeters;
            mOccluderOffset = offsetToOccluderOrigin;
            mOccluderRotation = rotationToOccluderOrigin;
            Debug.Log(trackable.Name + " set as Smart Terrain initialization target.");
        }
        else
        {
            Debug.LogError(trackable.Name + " could not be set as Smart Terrain initialization target.");
        }

        // Free unmanaged memory
        Marshal.FreeHGlobal(nativeOccluderMin);
        Marshal.FreeHGlobal(nativeOccluderMax);
        Marshal.FreeHGlobal(nativeOffset);
        Marshal.FreeHGlobal(nativeAxis);

        return result;
    }

    #endregion PRIVATE_MEMBER_METHODS
    

    #region PRIVATE_MEMBER_VARIABLES

    private Trackable mInitializationTarget;
    private bool mCanAutoSetInitializationTarget = true;
    private bool mMaximumAreaIsSet;
    private Rect mMaximumArea;
    private Vector3 mOccluderMax = Vector3.zero;
    private Vector3 mOccluderMin = Vector3.zero;
    private Vector3 mOccluderOffset = Vector3.zero;
    private Quaternion mOccluderRotation = Quaternion.identity;
    private float mNavMeshPadding;
    private float mScaleToMillimenters;

    #endregion PRIVATE_MEMBER_VARIABLES
}
