/*
 * Works like the free-direction version, but projects the momentum estimate onto an axis
 * perpendicular to this object's forward and up, so the arrow only points along that axis, one way
 * or the other by sign.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class D08_DrawImpulsFixedDirection : MonoBehaviour {
    public ArrowSetPosition ImpulseArrow;

    private Rigidbody rb;
    private Vector3 lastPos;
    private Vector3 speedDirection;
    private ArrowSetPosition localArrow;
    private float Epsilon = 0.05f;

    void Start ()
    {
        GameObject localArrowObject = GameObject.Instantiate(ImpulseArrow.gameObject) as GameObject;
        localArrow = localArrowObject.GetComponent<ArrowSetPosition>();
        localArrow.SetNewPosition(Vector3.zero, Vector3.up);        //Arrow elongation
        localArrow.transform.parent = transform;
    }

    void Update ()
    {
        // The displacement is taken between local positions and then turned into world space by
        // TransformDirection before it is projected.
        Vector3 speed = (transform.localPosition - lastPos)*rigidbody.mass / Time.deltaTime;
        Vector3 planeDiraction = Vector3.Cross(transform.forward, transform.up);
        float velocity = Vector3.Dot(transform.TransformDirection(speed),planeDiraction);
        // The signed projection is compared by absolute value, so motion lying almost entirely
        // along forward or up hides the arrow.
        if (Mathf.Abs(velocity) < Epsilon)
        {
            localArrow.gameObject.SetActive(false);
        }
        else
        {
            localArrow.gameObject.SetActive(true);
            localArrow.SetNewPosition(transform.position, transform.position + planeDiraction * velocity);
        }
        lastPos = this.transform.localPosition;
	}

  
}
