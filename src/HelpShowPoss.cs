/*
 * Shows in the inspector, each frame, how this transform maps the world up vector, both as a
 * direction and as a point, into and out of its local space.
 */
using UnityEngine;

public class HelpShowPoss : MonoBehaviour
{
	/// <summary>
	/// Always world up (0, 1, 0).
	/// </summary>
	public Vector3 upV;
	/// <summary>
	/// The object's up axis in world space, equal to dirUp.
	/// </summary>
	public Vector3 upLocal;
	
	// Direction up - direction of parent object 
	public Vector3 dirUp;
	// Direction invert - on NON-ZERO base :\ www.answers.unity3d.com/questions/248253/why-invtransformdirection-gives-different-results-.html
	public Vector3 invDir;
	
	// Point of parent object that need for computing direction (http://docs.unity3d.com/Documentation/ScriptReference/Transform.TransformPoint.html)
	public Vector3 pointUp;
	//Invese point of 
	public Vector3 invPUp;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update() 
	{
		upV = Vector3.up;
		upLocal = transform.up;
		
		dirUp = transform.TransformDirection(Vector3.up);
		invDir = transform.InverseTransformDirection(Vector3.up);
		
		// Points, unlike directions, include position and scale; e.g. with the object at (0, 5,
		// 0), unrotated and unscaled, pointUp is (0, 6, 0) and invPUp is (0, -4, 0).
		pointUp = transform.TransformPoint(Vector3.up);
		invPUp = transform.InverseTransformPoint(Vector3.up);
	}
}
