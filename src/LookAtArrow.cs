/*
 * Each frame, places this object at CentrDot, turns it to face ViewDot with world up, applies a
 * fixed rotation offset, and moves EndArrow onto ViewDot.
 */
using UnityEngine;

public class LookAtArrow : MonoBehaviour {
    public GameObject ViewDot;
    public GameObject CentrDot;
    public GameObject EndArrow;
    public Vector3 AditionalRotation;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        transform.position = CentrDot.transform.position;        
        
        transform.LookAt(ViewDot.transform, Vector3.up);
        // Multiplying on the right applies the offset in the object's local axes after LookAt.
        transform.rotation *= Quaternion.Euler(AditionalRotation);

    
        EndArrow.transform.position = ViewDot.transform.position; 
    }
}
