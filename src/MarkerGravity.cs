using UnityEngine;

public class MarkerGravity : MonoBehaviour {
	
	// Use this for initialization
	void  Start () {
		Physics.gravity = transform.up.normalized * -9.8f;
	}

    // Update is called once per frame
    void Update () {
		Physics.gravity = transform.up.normalized * -9.8f;
	}


}
