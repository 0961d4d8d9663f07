/*
 * When rotable is set and an object is bound, the move methods orbit that object instead of
 * sliding the camera.
 */
using UnityEngine;

public class RotableZoomCamera : ZoomCamera {
	public bool rotable = false;
	public GameObject bindedObject = null;
	public override void MoveLeft() {
		if (bindedObject == null || !rotable) {
			base.MoveLeft();
		} else {
			// Each call turns 5 degrees about a world axis through the object's position, and
			// opposite directions use opposite axes, so they cancel out.
			transform.RotateAround(bindedObject.transform.position, Vector3.up, 5);
		}
	}
	public override void MoveRight() {
		if (bindedObject == null || !rotable) {
			base.MoveRight();
		} else {
			transform.RotateAround(bindedObject.transform.position, Vector3.down, 5);
		}

	}
	public override void MoveDown() {
		if (bindedObject == null || !rotable) {
			base.MoveDown();
		} else {
			transform.RotateAround(bindedObject.transform.position, Vector3.left, 5);
		}

	}
	public override void MoveUp() {
		if (bindedObject == null || !rotable) {
			base.MoveUp();
		} else {
			transform.RotateAround(bindedObject.transform.position, Vector3.right, 5);
		}

	}

}
