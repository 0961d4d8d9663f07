using UnityEngine;

public class Demo_09_07_Earth_Rotater : MonoBehaviour {
    // Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {        
        this.transform.RotateAround(this.transform.parent.position, new Vector3(0f, 1f, 0f), 2f * Time.deltaTime);
	}
}
