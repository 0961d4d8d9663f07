/*
 * Turns a dragged marker into a hole number on a FirstClassLever arm. Dragging moves the marker
 * only along its parent's x axis. On release, its distance from the center is sorted into holes 1
 * to 6 before onMouseUp is raised.
 */
using UnityEngine;
using System;

public class LineageArrow : MonoBehaviour {

    public FirstClassLever lever;
    public int ArrowValue;
    private float distance;
    private float min;
    private float max;
    private float[] arrayDotHole;
    private Vector3 tmp;
    public Action onMouseUp = delegate() { };

    void Start()
    {
        // Hole boundaries are spaced by 0.073, the same step LeverLineage uses to place the
        // arrows.
        this.arrayDotHole = new float[] { 0.073f, 0.146f, 0.219f, 0.292f, 0.365f, 0.435f };
    }

    void Update()
    {
    }

    void OnMouseDrag()
    {
        if (!lever.IsEnable) return;
        RaycastHit hit = new RaycastHit();
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {

            // Only x follows the pointer; y and z keep their values.
            this.transform.localPosition = new Vector3(transform.parent.InverseTransformPoint(hit.point).x, this.transform.localPosition.y, this.transform.localPosition.z);
        }
    }


    void OnMouseUp()
    {
        if (!lever.IsEnable) return;
        // Side is ignored through Mathf.Abs. Hole n spans from the boundary before it (excluded) up
        // to 0.073 * n, where LeverLineage puts the ruler, so a ruler released there keeps its hole.
        this.ArrowValue = 0;
        if (Mathf.Abs(this.transform.localPosition.x) >= 0f)
        {
            if (Mathf.Abs(this.transform.localPosition.x) <= this.arrayDotHole[0])
            {
                this.ArrowValue = 1;
            }
        }
        if (Mathf.Abs(this.transform.localPosition.x) > arrayDotHole[0])
        {
            if (Mathf.Abs(this.transform.localPosition.x) <= this.arrayDotHole[1])
            {
                this.ArrowValue = 2;
            }
        }
        if (Mathf.Abs(this.transform.localPosition.x) > this.arrayDotHole[1])
        {
            if (Mathf.Abs(this.transform.localPosition.x) <= this.arrayDotHole[2])
            {
                this.ArrowValue = 3;
            }
        }
        if (Mathf.Abs(this.transform.localPosition.x) > this.arrayDotHole[2])
        {
            if (Mathf.Abs(this.transform.localPosition.x) <= this.arrayDotHole[3])
            {
                this.ArrowValue = 4;
            }
        }
        if (Mathf.Abs(this.transform.localPosition.x) > this.arrayDotHole[3])
        {
            if (Mathf.Abs(this.transform.localPosition.x) <= this.arrayDotHole[4])
            {
                this.ArrowValue = 5;
            }
        }
        // Anything past 0.365 and up to 10 counts as hole 6. Beyond 10, the value stays 0.
        if (Mathf.Abs(this.transform.localPosition.x) > this.arrayDotHole[4])
        {
            if (Mathf.Abs(this.transform.localPosition.x) <= 10f)
            {
                this.ArrowValue = 6;
            }
        }

        // Fires after ArrowValue is settled, so listeners read the new hole.
        onMouseUp();
    }
}
