/*
 * Every frame, moves the archway, two foliage objects, the whip and the arrow-scale object to the
 * world positions of their paired dot objects. Only position is copied; rotation and scale stay as
 * they are.
 */
using UnityEngine;

public class SnapToPoints: MonoBehaviour {
    public GameObject dotArchway;
    public GameObject archway;
    //---------
    public GameObject dotFoliage03;
    public GameObject dotFoliage04;
    public GameObject foliage003;
    public GameObject foliage004;
    //---------
    public GameObject whipe;
    public GameObject dotWhipe;
    //--------------
    public GameObject arrowScale;
    public GameObject dotArrowScale;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
    void Update()
    {
        // If any pair is unassigned, a NullReferenceException is thrown here and the remaining
        // pairs are not moved that frame.
        archway.transform.position = dotArchway.transform.position;
        //----------
        foliage003.transform.position = dotFoliage03.transform.position;
        foliage004.transform.position = dotFoliage04.transform.position;
        //------------
        whipe.transform.position = dotWhipe.transform.position;
        //--------------------
        arrowScale.transform.position = dotArrowScale.transform.position;
	}
}
