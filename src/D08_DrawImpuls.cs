/*
 * Each frame shows a child arrow from this object along its momentum, estimated as world
 * displacement since the last frame times mass over frame time, and hides the arrow when that
 * value is tiny.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class D08_DrawImpuls : MonoBehaviour {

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
        // Seeding lastPos here makes the first frame's displacement zero.
        lastPos = transform.position;
    }

    void Update ()
    {

        // For example, mass 2 moving 0.01 units in a 0.02 s frame gives an arrow of length 1.
        Vector3 velocity = (transform.position - lastPos) * rigidbody.mass / Time.deltaTime;

        if (Mathf.Abs(velocity.magnitude) < Epsilon)
        {
            localArrow.gameObject.SetActive(false);
        }
        else
        {
            localArrow.gameObject.SetActive(true);
            localArrow.SetNewPosition(transform.position, transform.position + velocity);
        }
        lastPos = this.transform.position;
	}


}
