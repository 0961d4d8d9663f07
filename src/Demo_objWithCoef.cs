using UnityEngine;

/// <summary>
/// Объект с коэффициентом и радиусом действия.
/// </summary>
public class Demo_objWithCoef : MonoBehaviour {
	
	public float value;
	
	public float  radius = 1f;
	
	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>The value.</returns>
	public float getValue()
	{
		return value;
	}
	
	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
	void OnDrawGizmos ()
	{
		Gizmos.DrawWireSphere ( transform.position, radius);
	}
	
	/// <summary>
	/// Distances to object.
	/// </summary>
	/// <returns>The to object.</returns>
	/// <param name="other">The other object.</param>
	public float DistanceToObject ( GameObject other )
	{
		
		return Vector3.Distance ( transform.position, other.transform.position);
	}
}
