/*
 * Every physics step, moves this object along its parent's local X axis to the current
 * marker-to-parent distance.
 */
using UnityEngine;

public class L0912_SetLocalPositionOfTarget : MonoBehaviour
{

	public Transform MarkerToDistance;
	private Transform parent;
	
	void Start ()
	{
		parent = transform.parent;
	}
	
	void FixedUpdate ()
	{
		float distance = Vector3.Distance (MarkerToDistance.position, parent.position);
		transform.localPosition = new Vector3 (distance, 0, 0);
	}
}
