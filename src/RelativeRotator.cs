using UnityEngine;

public class RelativeRotator : MonoBehaviour {
    public Vector3 a;
    public float degreeAtTime;
    public bool local = false;

	// Use this for initialization
	void Start () {
    }
    void rotateAround(Vector3 ax)
    {
        transform.Rotate(ax, degreeAtTime, local ? Space.Self : Space.World);
    }
	// Update is called once per frame
	void FixedUpdate () {
        rotateAround(a);
	}
}
