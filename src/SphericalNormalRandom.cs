using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class SphericalNormalRandom : MonoBehaviour 
{
	Vector3 dir;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	[ExecuteInEditMode]
	void Start () 
	{
	 rigidbody.velocity = Vector3.zero;
	 	Debug.Log ( "!!!!start");
	}
	
	void LateUpdate ()
	{
		dir = (Random.onUnitSphere);
		gameObject.rigidbody.AddForce (dir, ForceMode.Force);
	}
	
	/// <summary>
	/// Spheres to cartesian.
	/// </summary>
	/// <param name="r">Radius.</param>
	/// <param name="phi">Phi.</param>
	/// <param name="theta">Theta.</param>
	Vector3 SphericalToCartesian (float r, float phi, float theta)
	{
		return new Vector3  ( r*Mathf.Sin (phi)*Mathf.Cos (theta), r*Mathf.Sin (phi)*Mathf.Sin (theta), r*Mathf.Cos (phi));
	}
}
