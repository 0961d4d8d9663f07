/*
 * Each frame, sets the two ends of the LineRenderer on this object to the world positions of p1
 * and p2, and does nothing while either one is unassigned.
 */
using UnityEngine;

public class BindDotLineRenderer : MonoBehaviour {
    public Transform p1;
    public Transform p2;
    
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        if ( (p1 == null) || (p2 == null) )
            return;

        GetComponent<LineRenderer>().SetPosition( 0, p1.transform.position );
        GetComponent<LineRenderer>().SetPosition( 1, p2.transform.position );
	}
}
