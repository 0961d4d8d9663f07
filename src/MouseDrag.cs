/*
 * While the left mouse button is held, moves this object along its parent's x (the world's x
 * without a parent) to the pointer's raycast hit, and logs the hit collider's name every frame.
 */
using UnityEngine;

public class MouseDrag : MonoBehaviour
{


    private Vector3 dragPosition;
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                dragPosition = new Vector3((transform.parent != null ? transform.parent.InverseTransformPoint(hit.point) : hit.point).x, this.transform.localPosition.y, this.transform.localPosition.z);
                this.transform.localPosition = dragPosition;
                Debug.Log(hit.collider.name);
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position, dragPosition);
    }
}
