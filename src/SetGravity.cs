using UnityEngine;

public class SetGravity : MonoBehaviour {
	// Use this for initialization
	void  Start () {

	}
	
	// Update is called once per frame
	void  Update () {
		Vector3 gravity = gameObject.transform.up * -9.8f;
		Physics.gravity = gravity;
	}
}
