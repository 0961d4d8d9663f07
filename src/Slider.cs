/*
 * A 3D slider: its object is the track, running along its local X axis from -0.5 to 0.5 (a
 * stretched cube). While it is enabled and the left mouse button is held over its collider, the
 * pointer's point on the track moves slideObject along the track (keeping its offset across it)
 * and sets value between minValue and maxValue. It works from Update rather than OnMouseDrag,
 * because a drag may start on another object (MultiplySliderController enables the slider when
 * its own object is pressed).
 */
using UnityEngine;

public class Slider : MonoBehaviour {
	public Transform slideObject;
	public float minValue = 0f;
	public float maxValue = 1f;
	public float value;

	void Update () {
		if (!Input.GetMouseButton(0))
			return;
		RaycastHit hit;
		if (!collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
			return;
		float t = Mathf.Clamp01(transform.InverseTransformPoint(hit.point).x + 0.5f);
		value = Mathf.Lerp(minValue, maxValue, t);
		if (slideObject != null) {
			Vector3 local = transform.InverseTransformPoint(slideObject.position);
			local.x = t - 0.5f;
			slideObject.position = transform.TransformPoint(local);
		}
	}
}
