/*
 * Logs the rigidbody's velocity and angular velocity once in Start, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestD : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		Debug.Log ( rigidbody.velocity);
		
		Debug.Log ( rigidbody.angularVelocity);
	
	}
	
	void Update () {
	
	}
}
