using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class TwoPointsLineRenderer : MonoBehaviour {

    public Transform pointA;
    public Transform pointB;
    private LineRenderer lineRenderer;
	// Use this for initialization
	void Start () {
        lineRenderer = GetComponent<LineRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        lineRenderer.SetPosition(0, pointA.position);
        lineRenderer.SetPosition(1, pointB.position);
    }
}
