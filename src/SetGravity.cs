using UnityEngine;

public class SetGravity : MonoBehaviour {
	// Use this for initialization
	void  Start () {

	}
	
	// Update is called once per frame
	void  Update () {
		Physics.gravity = gameObject.transform.up * -9.8f;
	}
}
