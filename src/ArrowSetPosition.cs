/*
 * Keeps an arrow pointing from StartPos to EndPos as both markers are moved.
 */
using UnityEngine;

public class ArrowSetPosition : MonoBehaviour {

	public Transform StartPos;
	public Transform EndPos;

	Vector3 startDirection;
	Quaternion startRotation;

	void Awake() {
		startDirection = EndPos.position - StartPos.position;
		startRotation = transform.rotation;
	}

	public void SetNewPosition(Vector3 startPos, Vector3 endPos) {
		// Rotation taking the Awake span direction onto the new one, applied on top of the
		// starting rotation.
		transform.rotation = Quaternion.FromToRotation(startDirection, endPos - startPos) * startRotation;
		
		StartPos.position = startPos;
		EndPos.position = endPos;		
	}
	
}
