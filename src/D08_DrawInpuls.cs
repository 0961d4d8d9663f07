/*
 * Each frame stretches a child arrow from this object along mass times local-position displacement
 * over frame time, turned into world space by this object's rotation.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class D08_DrawInpuls : MonoBehaviour {

    public ArrowSetPosition ImpulseArrow;

    private Rigidbody rb;
    private Vector3 lastPos;
    private Vector3 speedDirection;
    private ArrowSetPosition localArrow;
    

    void Start ()
    {
        GameObject localArrowObject = GameObject.Instantiate(ImpulseArrow.gameObject) as GameObject;
        localArrow = localArrowObject.GetComponent<ArrowSetPosition>();
        localArrow.SetNewPosition(Vector3.zero, Vector3.up);        //Arrow elongation
        localArrow.transform.parent = transform;
    }

    void Update ()
    {

        Vector3 velocity = (transform.localPosition - lastPos) * rigidbody.mass / Time.deltaTime;
       

        // There is no threshold here, so the arrow is never hidden and shrinks to zero length when
        // the object is still.
        localArrow.SetNewPosition(transform.position, transform.position + transform.TransformDirection(velocity));        
        lastPos = this.transform.localPosition;
	}

  
}
