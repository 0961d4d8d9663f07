/*
 * A draggable, scalable info panel that forwards scroll and move input to its ZoomCamera and
 * ignores that input while hidden or unlinked. Default frees the anchor, unlinks the camera and
 * hides the panel.
 */
using UnityEngine;

//конкретная зона инфы, содержит прокручиваемую камеру
public class ZoomZone : MonoBehaviour, GUIManager.IGUIComponent {
	public ZoomCamera zoomCamera;
	public ZoomCamera ZoomCamera {
		get { return zoomCamera; }
		set {
			zoomCamera = value;
			// The setter reads the new camera at once, so assigning null throws; ResetCamera
			// writes the field instead.
			zoomCamera.GetComponent<Camera>().active = false;
			zoomCamera.GetComponent<Camera>().active = true;
		}
	}
	// Use this for initialization
	void Start () {
	}

	public UIAnchor anchor;
	//Перетаскивание окна источника
	void OnDrag(Vector2 delta) {		
		// The drag delta is added unscaled to the local x and y.
		gameObject.transform.localPosition += new Vector3(delta.x, delta.y, 0);
	}

	void OnScroll(float delta) {
		if( zoomCamera != null )
			zoomCamera.Scroll(delta);
	}

	public bool Visible {
		get { return gameObject.active; }
		set { gameObject.SetActive(value); }
	}

	public void UpScale() {
		// The factors are not inverse: one UpScale followed by one DownScale leaves 1.1 × 0.9 =
		// 0.99 of the size.
		if (Visible) { gameObject.transform.localScale *= 1.1f; }
	}
	public void DownScale() {
		if (Visible) { gameObject.transform.localScale *= 0.9f; }
	}

	public void MoveUp() {
		if (!Visible || zoomCamera == null) return;
		zoomCamera.MoveUp();
	}
	public void MoveDown() {
		if (!Visible || zoomCamera == null) return;
		zoomCamera.MoveDown();
	}
	public void MoveLeft() {
		if (!Visible || zoomCamera == null) return;
		zoomCamera.MoveLeft();
	}
	public void MoveRight() {
		if (!Visible || zoomCamera == null) return;
		zoomCamera.MoveRight();
	}

	/// <summary>
	/// Converting a Vector2 sets z to 0, both here and in Scale.
	/// </summary>
	public Vector2 Position {
		set { gameObject.transform.localPosition = value; }
	}
	public Vector2 Scale {
		set { gameObject.transform.localScale = value; }
	}

	public void ResetCamera() {
		zoomCamera = null;
		Visible = false;
	}

	public void SetAnchor( UIAnchor.Side anchorSide, Vector2 offset ) {
		anchor.enabled=true;
		anchor.side = anchorSide;
		anchor.pixelOffset = offset;
	}
	public void ResetAnchor() {
		anchor.enabled = false;
	}
	public void Default() {
		ResetAnchor();
		ResetCamera();
	}
}
