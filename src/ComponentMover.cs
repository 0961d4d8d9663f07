/*
 * Lets the player drag a component with the mouse between its home position and the playground,
 * then animates it into place on release. A press records the mouse position, and dragging past a
 * small threshold makes the object follow a raycast and may leave a clone behind. On release, two
 * checks decide whether the component is snapped, added, removed or sent home: was it already on
 * the playground, and is it over the plane? A click without a drag in work mode runs the
 * component's special action instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComponentMover : MonoBehaviour
{
    /// <summary>
    /// Compared with the distance between two Input.mousePosition values, so it is measured in
    /// screen pixels.
    /// </summary>
    public const float MIN_DRAG_DISTANCE = 0.5f;

    public float moveSpeed = 1f;

    private ElecticComponent eComponent;
    private bool wasDrag;
    private Vector3 startPosition;
    private Vector3 positionBeforeDrag = Vector3.zero;

    /// <summary>
    /// Static and shared by every mover, so a drag can leave at most one clone until a component is
    /// dropped onto the playground.
    /// </summary>
    static ElecticComponent currentClone;

    // Use this for initialization
    void Start()
    {
        eComponent = GetComponent<ElecticComponent>();

        SetCurrentPositionAsStart();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This is where a drop that is not accepted sends the component back.
    /// </summary>
    public void SetCurrentPositionAsStart()
    {
        startPosition = transform.position;
    }

    #region Events Methods
    void OnMouseDown()
    {
        positionBeforeDrag = Input.mousePosition;
    }

    void OnMouseUp()
    {
        //Была перемещеяние
        if (wasDrag)
        {
            bool isPointOnPlane = eComponent.playground.IsPointOnPlane(transform.position);
            //был на поле? 
            if (eComponent.IsOnPlaygroud)
            {
                if (isPointOnPlane)
                {
                    //перемещаем ЕЩЕ раз
                    Vector3 point = eComponent.MovementComponent();
                    MoveToPoint(point);
                }
                else
                {
                    bool removed = eComponent.DeleteComponentFromMatrix();
                    Debug.Log("Was drag, it is on playground, it is NOT on plane; REMOVE RESULT IS : " + removed);
                    MoveToStartPosition();
                }
            }
            //не был
            else
            {
                //Если на поле
                if (isPointOnPlane)
                {
                    //добавили компонент в матрицу и перемещаем
                    Vector3 point = eComponent.AddComponentToMatrix();
                    MoveToPoint(point);

                    // Clearing the shared clone lets a later drag produce a new one.
                    currentClone = null;
                }
                //не на поле
                else
                {
                    MoveToStartPosition();
                }
            }
        }
        else
        {
            if (eComponent.IsOnPlaygroud)
            {
                if (CircuitExtensions.IsWork(eComponent.playground.GeneralWorkMode))
                {
                    eComponent.SpecialAction();
                }
            }
        }
        wasDrag = false;
        positionBeforeDrag = Vector3.zero;
    }

    void OnMouseDrag()
    {
        // In work mode components stay put; the release still reaches OnMouseUp, where a click
        // without a drag runs the special action.
        if (CircuitExtensions.IsWork(eComponent.playground.GeneralWorkMode))
        {
            return;
        }
        if (!wasDrag && Vector3.Distance(positionBeforeDrag, Input.mousePosition) > MIN_DRAG_DISTANCE)
        {
            wasDrag = true;
        }

        if (!wasDrag)
        {
            return;
        }

        if (currentClone == null)
        {
            bool canClone = ElecticComponent.CloneMan.CanBeCloneBy(eComponent);
            if (canClone)
            {
                currentClone = eComponent.Clone();
            }
        }

        RaycastHit hit = new RaycastHit();
        Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {
            // Only x and z follow the hit point, converted into the parent's local space, while
            // the local height stays fixed.
            transform.localPosition = new Vector3(transform.parent.InverseTransformPoint(hit.point).x,
                transform.localPosition.y,
                transform.parent.InverseTransformPoint(hit.point).z);
        }

    }
    #endregion

    #region Movement
    public void MoveToPoint(Vector3 moveTo)
    {
        // A running move is stopped first so two animations never compete for the position.
        StopAllCoroutines();
        StartCoroutine(MoveToPointAnimation(moveTo));
    }

    void MoveToStartPosition()
    {
        StopAllCoroutines();
        StartCoroutine("MoveToStartAnimation");
    }

    IEnumerator MoveToStartAnimation()
    {
        return MoveToPointAnimation(startPosition);
    }

    /// <summary>
    /// One step per unit of distance, rounded: a distance of 3.4 gives 3 steps at fractions 0, 1/3
    /// and 2/3, each after a short wait, and then a snap to the target. Below 0.5 there are no
    /// steps and it snaps at once.
    /// </summary>
    IEnumerator MoveToPointAnimation(Vector3 globalPos)
    {
        // Setting up some variables
        Vector3 currentTransformPosition = transform.position;
        // Calculating the distance between the two vectors
        float distance = Vector3.Distance(globalPos, currentTransformPosition);
        // Calculating the number of steps it will take for the transformation to complete
        int numberOfStep = (int)Math.Round(distance);
        // Setting up the entry conditions
        int t = 0;
        while (t < numberOfStep)
        {
            // On each step we will increment our position closer to the point from which we
            // started, we will be using Vector3.Lerp to do this.
            transform.position = Vector3.Lerp(currentTransformPosition, globalPos, (float)t / numberOfStep);

            // Waiting the appropriate amount of time
            yield return new WaitForSeconds(0.001f);
            // Iterating the value of t
            t++;
        }
        transform.position = globalPos;
    }
    #endregion

    #region Pads
    /// <summary>
    /// Pad clicks count only once the component is on the playground; the component and pad go
    /// together to the playground for checking.
    /// </summary>
    public void ClickOnContactPad(ContactPad pad)
    {
        if (eComponent.IsOnPlaygroud)
        {
            PlayGround.PossibleElement possibleElement = new PlayGround.PossibleElement();
            possibleElement.EComponent = eComponent;
            possibleElement.ContactPad = pad;

            eComponent.playground.CheckClickedContactPad(possibleElement);
        }
    }

    #endregion
}
