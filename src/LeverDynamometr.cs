/*
 * Drives the spring scale that presses on a SecondClassLever. Arrow keys and mouse dragging move
 * it in its parent's local space, and the lever writes the computed force back through ForceValue,
 * which turns the needle. Every move depends on the lever being enabled and Euquliable, on the
 * arm-angle limits, and on CheckIntervals, which keeps the scale between the lever's chain clutch
 * and its last clutch. Changes to IsMoving are broadcast through onMoved. The lever reads IsMoving
 * to decide whether to snap the scale onto the nearest clutch.
 */
using UnityEngine;
using System;

public class LeverDynamometr : MonoBehaviour
{
    public SecondClassLever lever;
    public Transform arrow;
    /// <summary>
    /// Starts as an empty delegate, so calling it needs no null check. It fires on every IsMoving
    /// assignment, whether true or false.
    /// </summary>
    public Action<bool> onMoved = delegate(bool isMove) { };
    private float forceValue;
    private bool isMoving;
    /// <summary>
    /// Open bounds for ForceValue: only values strictly between -10 and 10 are accepted.
    /// </summary>
    private float MIN = -10;
    private float MAX = 10;
    public float ForceValue
    {
        get { return forceValue; }
        set
        {
            // Values at or beyond MIN or MAX are ignored, so both the stored value and the needle
            // keep their previous reading.
            if (value < MAX && value > MIN)
            {
                forceValue = value;
                // The needle angle is 270 plus 18 degrees per unit: 0 gives 270 and 5 gives 360,
                // so the accepted range spans 90 to 450, exclusive.
                arrow.transform.localRotation = Quaternion.Euler(0, 0, 270 + 18 * forceValue);
            }
        }
    }

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
        set
        {
            isMoving = value;
            onMoved(isMoving);
        }
    }
    void Start()
    {
        // Requires a GameObject named GUI that carries a KeyHandler. Up and Down have no
        // work-state check, while Left and Right act only in Dynamo state.
        KeyHandler keyHandler = GameObject.Find("GUI").GetComponent<KeyHandler>();
        keyHandler.UpArrowKey += Up;
        keyHandler.DownArrowKey += Down;
        keyHandler.LeftArrowKey += Left;
        keyHandler.RightArrowKey += Right;

        // Left and Right leave IsMoving true while the key is held. These key-up handlers clear
        // it, but only in Dynamo state.
        keyHandler.LeftArrowKeyUp += delegate
        {
            if (lever.workState == SecondClassLever.WorkState.Dynamo)
            {
                IsMoving = false;
            }
        };
        keyHandler.RightArrowKeyUp += delegate
        {
            if (lever.workState == SecondClassLever.WorkState.Dynamo)
            {
                IsMoving = false;
            }
        };
    }

    void Update()
    {
    }

    void Up()
    {
        if (!lever.IsEnable) return;
        if (!lever.Euquliable) return;
        // Raising the scale is refused once the arm is past its maximum angle.
        if (lever.CurrentAngle > lever.MAX_ARM_ROTATE_ANGLE) return;
        // CheckIntervals tests the current position before the step, not the position the step
        // leads to.
        if (!CheckIntervals()) return;
        // IsMoving is set and cleared around a single 0.05 step, so onMoved fires true and then
        // false within this one call.
        IsMoving = true;
        transform.localPosition += new Vector3(0, 0.05f, 0);
        IsMoving = false;
    }

    void Down()
    {
        if (!lever.IsEnable) return;
        if (!lever.Euquliable) return;
        if (lever.CurrentAngle < lever.MIN_ARM_ROTATE_ANGLE) return;
        if (!CheckIntervals()) return;
        IsMoving = true;
        transform.localPosition += new Vector3(0, -0.05f, 0);
        IsMoving = false;
    }

    void Left()
    {
        if (!lever.IsEnable) return;
        if (!lever.Euquliable) return;
        if (lever.workState != SecondClassLever.WorkState.Dynamo) return;
        // Sliding along the arm is allowed only while the angle is inside both limits.
        if (lever.CurrentAngle < lever.MIN_ARM_ROTATE_ANGLE || lever.CurrentAngle > lever.MAX_ARM_ROTATE_ANGLE) return;
        if (!CheckIntervals()) return;
        // IsMoving stays true after the step, and the key-up handlers in Start reset it.
        IsMoving = true;

        transform.localPosition += new Vector3(0, 0, 0.05f);
    }

    void Right()
    {
        if (!lever.IsEnable) return;
        if (!lever.Euquliable) return;
        if (lever.workState != SecondClassLever.WorkState.Dynamo) return;
        if (lever.CurrentAngle < lever.MIN_ARM_ROTATE_ANGLE || lever.CurrentAngle > lever.MAX_ARM_ROTATE_ANGLE) return;
        if (!CheckIntervals()) return;
        IsMoving = true;
        transform.localPosition += new Vector3(0, 0, -0.05f);
    }

    void OnMouseDrag()
    {
        if (!lever.IsEnable) return;
        if (!lever.Euquliable) return;
        RaycastHit hit = new RaycastHit();
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            // The hit point is expressed in the parent's space, so its y and z compare directly
            // with localPosition.
            Vector3 hitPoint = transform.parent.InverseTransformPoint(hit.point);
            float y = hitPoint.y - 0.69f;//Climb dynamo
            float z = hitPoint.z;    // Movee dynamo in interwals

            // Outside the angle limits, horizontal dragging is frozen. Vertical dragging is then
            // refused only upward past the maximum and downward past the minimum.
            if (lever.CurrentAngle > lever.MAX_ARM_ROTATE_ANGLE || lever.CurrentAngle < lever.MIN_ARM_ROTATE_ANGLE)
                z = transform.localPosition.z;

            if (y > transform.localPosition.y)
            {
                if (lever.CurrentAngle > lever.MAX_ARM_ROTATE_ANGLE)
                {
                    y = transform.localPosition.y;
                }
            }
            else
            {
                if (lever.CurrentAngle < lever.MIN_ARM_ROTATE_ANGLE)
                {
                    y = transform.localPosition.y;
                }
            }

            // When the scale sits outside the clutch range, the drag changes nothing at all.
            if (!CheckIntervals())
            {
                y = transform.localPosition.y;
                z = transform.localPosition.z;
            }

            transform.localPosition = new Vector3(transform.localPosition.x, y, z);
        }
    }

    /// <summary>
    /// Press and release bracket the drag, so the lever stops snapping the scale to a clutch while
    /// it is being dragged.
    /// </summary>
    void OnMouseDown()
    {
        IsMoving = true;
    }
    void OnMouseUp()
    {
        IsMoving = false;
    }

    /// <summary>
    /// The chain clutch is expected to have a larger local z than the last clutch. The scale is
    /// valid while its z lies within 0.01 beyond either one; for example, a start of 0.5 and an end
    /// of 0.1 accept z from 0.09 to 0.51, exclusive.
    /// </summary>
    bool CheckIntervals()
    {
        Transform startTrans = lever.ChainPosition();
        Transform endTrans = lever.GetEndPoint();
        Vector3 start = transform.parent.InverseTransformPoint(startTrans.position);
        Vector3 end = transform.parent.InverseTransformPoint(endTrans.position);
        return start.z + 0.01f > transform.localPosition.z && end.z - 0.01f < transform.localPosition.z;
    }
}
