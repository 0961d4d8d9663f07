/*
 * Declares, as abstract members only, the operations a subclass of Tracker must supply; no
 * behaviour lives here. Each initialization-target setter has cylinder, image and multi-target
 * forms, each optionally taking an offset and rotation to the occluder origin, which the two
 * getter overloads return through out parameters.
 */
using UnityEngine;

public abstract class SmartTerrainTracker : Tracker
{
	/// <summary>
	/// Protected, so only subclasses can construct it; the body does nothing.
	/// </summary>
	protected SmartTerrainTracker()
	{
	}
	
	public abstract Trackable GetInitializationTarget(out Vector3 occluderMin, out Vector3 occluderMax, out float scaleToMillimenters);
	
	public abstract Trackable GetInitializationTarget(out Vector3 occluderMin, out Vector3 occluderMax, out float scaleToMillimenters, out Vector3 offsetToOccluderOrigin, out Quaternion rotationToOccluderOrigin);
	
	/// <summary>
	/// The bool result signals success, but any C# implementation must still assign rect before
	/// returning.
	/// </summary>
	public abstract bool GetMaximumArea(out Rect rect);
	
	public abstract bool IsMeshUpdating();
	
	public abstract bool IsNavMeshUpdating();
	
	public abstract bool Reset();
	
	public abstract bool SetInitializationTarget(CylinderTarget cylinderTarget, Vector3 occluderMin, Vector3 occluderMax, float scaleToMillimenters);
	
	public abstract bool SetInitializationTarget(ImageTarget imageTarget, Vector3 occluderMin, Vector3 occluderMax, float scaleToMillimenters);
	
	public abstract bool SetInitializationTarget(MultiTarget multiTarget, Vector3 occluderMin, Vector3 occluderMax, float scaleToMillimenters);
	
	public abstract bool SetInitializationTarget(CylinderTarget cylinderTarget, Vector3 occluderMin, Vector3 occluderMax, float scaleToMillimenters, Vector3 offsetToOccluderOrigin, Quaternion rotationToOccluderOrigin);
	
	public abstract bool SetInitializationTarget(ImageTarget imageTarget, Vector3 occluderMin, Vector3 occluderMax, float scaleToMillimenters, Vector3 offsetToOccluderOrigin, Quaternion rotationToOccluderOrigin);
	
	public abstract bool SetInitializationTarget(MultiTarget multiTarget, Vector3 occluderMin, Vector3 occluderMax, float scaleToMillimenters, Vector3 offsetToOccluderOrigin, Quaternion rotationToOccluderOrigin);
	
	public abstract bool SetMaximumArea(Rect maximumArea);
	
	public abstract void SetNavMeshPadding(float padding);
	
	/// <summary>
	/// Mesh start and stop return bool, while the nav-mesh counterparts return void and report no
	/// outcome.
	/// </summary>
	public abstract bool StartMeshUpdates();
	
	public abstract void StartNavMeshUpdates();
	
	public abstract bool StopMeshUpdates();
	
	public abstract void StopNavMeshUpdates();

	/// <summary>
	/// Read-only here, so padding changes only through SetNavMeshPadding.
	/// </summary>
	public abstract float NavMeshPadding
	{
		get;
	}
}
