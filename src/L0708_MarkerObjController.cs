/*
 * Each frame, pulls the assigned object toward this marker across the horizontal plane only.
 */
using UnityEngine;

public class L0708_MarkerObjController : MonoBehaviour
{
    public L0708_ObjectController obj;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (!obj)
        {
            return;
        }
        Vector3 lineDir = transform.position - obj.transform.position;
        Vector3 gravityDir = Physics.gravity.normalized;
        float val = Vector3.Dot(lineDir, gravityDir);
        // Removes the part of the offset along gravity. For example, offset (3,5,0) with gravity
        // straight down becomes (3,0,0), giving a force of (30,0,0).
        lineDir -= gravityDir * val;
        obj.rigidbody.AddForce(lineDir * 10);
	}
    void OnGUI()
    {
    }
}
