using UnityEngine;

public class LookaAtCamera : MonoBehaviour {
	

	public Vector3 additionalRotation;

	// Update is called once per frame
	void Update () {
		gameObject.transform.LookAt(2 * transform.position - Camera.main.transform.position);
		gameObject.transform.Rotate(additionalRotation);
	}
}
