/*
 * Each frame feeds four control points to a TubeRenderer to draw a rope. Three are fixed
 * transforms, and the last is picked from the shared Dotbind flags. The cross-section starts at 25
 * segments and grows by one per frame.
 */
using UnityEngine;

public class RopeDote : MonoBehaviour {
    [SerializeField]
    public Transform start;
    [SerializeField]
    public Transform center1;
    [SerializeField]
    public Transform center2;
    /// <summary>
    /// Static, so every RopeDote in the scene shares one lookup, done by whichever instance starts
    /// first.
    /// </summary>
    public static Dotbind obj;
    public static SnapToPoints objSnapToPoint;
    public TubeRenderer tubeRenderer;
	// Use this for initialization
    
	void Start () {
        if (obj == null)
        {
            obj = GameObject.FindObjectOfType<Dotbind>();
        }
        if (objSnapToPoint == null)
        {
            objSnapToPoint = GameObject.FindObjectOfType<SnapToPoints>();
        }
        tubeRenderer.crossSegments = 25;
        
	}
	
	// Update is called once per frame
	void Update () {
        // Assumes the TubeRenderer has at least four vertices; fewer throws
        // IndexOutOfRangeException every frame.
        tubeRenderer.vertices[0].point = start.position;
        tubeRenderer.vertices[1].point = center1.position;
        tubeRenderer.vertices[2].point = center2.position;

        //---------------------------------------------------------------------------------
        // Разные провода в разные точки.
        if (obj.goGraderBool)
        {
            // The flags are tested in order, so if several are true, the grader wins, then the
            // sledge, then the snowmobile. The finish point is used only when none is set.
            tubeRenderer.vertices[3].point = obj.lookAtPOsGrader.transform.position;
        }
        //------------------------------
        else if (obj.goSledgeBool)
        {
            tubeRenderer.vertices[3].point = obj.lookAtSledge.transform.position;
        }
        //------------------------------
        else if (obj.goSnowmobileBool)
        {
            tubeRenderer.vertices[3].point = obj.lookAtPOsSnowmobile.transform.position;
        }
        else
        {
            tubeRenderer.vertices[3].point = obj.dotFinish.transform.position;
        }
        // Rising from 25 by one per frame, this reaches the cap of 100 after 75 frames.
        if (tubeRenderer.crossSegments < 100)
        {
            tubeRenderer.crossSegments += 1;
        }
        //---------------------------------------------------------------------------------
	}
}
