using UnityEngine;


 [ExecuteInEditMode] 
public class LocateNearArrow : MonoBehaviour {
	public ArrowSetPosition arrow;
	
	[Range(0.0f,1.0f)] public float RateAtEndPos;
	public Vector3 additionalOffset;
	// Use this for initialization
	void  Start () {
	}
	
    // Update is called once per frame
    void  Update () {
		gameObject.transform.position = (1-RateAtEndPos)*(arrow.StartPos.transform.position) + (RateAtEndPos)*(arrow.EndPos.transform.position) + additionalOffset;
	}
}
