/*
 * Flips the compass over on click and turns its arrow to fixed angles on request. arrowPos records
 * the arrow's target: -1 for the rest angle, 0 for north and 1 for south. A click while the arrow
 * is at north or south also reverses it. isDown flips each time a flip animation ends.
 */
using UnityEngine;
using System.Collections;

public class OerstedMachine3Compass : MonoBehaviour {

    public Transform rotationPoint;
    public Transform arrow;
    private bool isAnimating = false;

    private bool isDown = true;
    public bool IsDown
    {
        get { return isDown; }
    }

    private int arrowPos = -1;

    // Use this for initialization
    void Start () {  }

    // Update is called once per frame
    void Update () {  }

    /// <summary>
    /// При нажатии начинается анимация переворачивания магнита
    /// </summary>
    void OnMouseUp()
    {
        // The flag blocks a second flip until the running one ends.
        if (!isAnimating)
        {
            base.StartCoroutine("Rotation");
            if (arrowPos != -1)
            {
                ArrowRevers();
            }
        }
    }

    IEnumerator Rotation()
    {
        isAnimating = true;
        for (int i = 0; i < 18; i++)
        {
            // Eighteen steps of 10 degrees move the compass along a half circle around
            // rotationPoint. Each step resets its local rotation to the same angles, so it moves
            // without changing orientation.
            transform.RotateAround(rotationPoint.position, Vector3.left, -10);
            transform.localRotation = Quaternion.Euler(270, 180, 0);
            yield return new WaitForSeconds(0.01f);

        }
        isAnimating = false;
        
        isDown = !isDown;

    }

    public void ArrowToStandart()
    {
        Debug.Log("ArrowToStandart");
        StartCoroutine(RotateArrowTo(-90f));
        arrowPos = -1;
    }

    public void ArrowToNorth()
    {
        Debug.Log("ArrowToNorth");
        StartCoroutine(RotateArrowTo(0));
        arrowPos = 0;
    }

    public void ArrowToSouth()
    {
        Debug.Log("ArrowToSouth");
        StartCoroutine(RotateArrowTo(-180));
        arrowPos = 1;

    }
    public void ArrowRevers()
    {
        if (arrowPos != -1)
        {
            if (arrowPos == 0)
            {
                ArrowToSouth();
            }
            else if(arrowPos == 1)
            {
                ArrowToNorth();
            }
        }
    }


    private IEnumerator RotateArrowTo(float angle)
    {
        float current = arrow.transform.localRotation.eulerAngles.z;
        int count = 10;

        for (int i = 0; i < count; i++)
        {
            // Ten steps take the z angle along the shortest way from its start value, with t
            // running from 0 to 0.9; the line after the loop sets the exact target.
            float result = Mathf.LerpAngle(current, angle, (float) i/count);

            arrow.transform.localRotation = Quaternion.Euler(0, 0, result);
            Debug.Log(result.ToString());
            yield return new WaitForSeconds(0.01f);
        }

        arrow.transform.localRotation = Quaternion.Euler(0, 0, angle);
    }
}
