/*
 * Scrolling changes the bound camera's field of view within limits, and four virtual methods shift
 * this object's local position.
 */
using UnityEngine;

public class ZoomCamera : MonoBehaviour {
	public float MIN_FIELD_VIEW = 5;
	public float MAX_FIELD_VIEW = 150;
	public Camera bindedCamera;
	public float MOVE_STEP = 0.5f;
	// Use this for initialization
	void Start () {
		CustomStart();
	}
	public virtual void CustomStart() { }
	// Update is called once per frame
	void Update () {
		CustomUpdate();
	}
	public virtual void CustomUpdate() { }
	public virtual void Scroll(float delta) {
		if (bindedCamera == null)
			return;
		// A change that would leave the range is dropped, not clamped: at 148 with delta 0.5, 153
		// exceeds 150 and nothing changes.
		var scrollStep = delta*10;
		var field = bindedCamera.fieldOfView+scrollStep;
		if( field >=MIN_FIELD_VIEW && field <=MAX_FIELD_VIEW )
			bindedCamera.fieldOfView = field;
	}

	public virtual void MoveUp() {
		// Each step subtracts the named direction, so MoveUp lowers local y by MOVE_STEP.
		transform.localPosition -= Vector3.up * MOVE_STEP;
	}
	public virtual void MoveDown() {
		transform.localPosition -= Vector3.down * MOVE_STEP;
	}
	public virtual void MoveLeft() {
		transform.localPosition -= Vector3.left* MOVE_STEP;
	}
	public virtual void MoveRight() {
		transform.localPosition -= Vector3.right* MOVE_STEP;
	}
}
