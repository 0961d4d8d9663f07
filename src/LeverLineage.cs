/*
 * Keeps the two LineageArrow markers of a FirstClassLever in step with the lever's shoulder
 * lengths. When the lever reports a change, each arrow is placed 0.073 units per unit of length to
 * its own side of the center arrow, and the labels are updated. Releasing an arrow makes its arm
 * the lever's current arm and also raises onArrowMoved.
 */
using UnityEngine;
using System;

public class LeverLineage : MonoBehaviour
{
    public FirstClassLever lever;

    public LineageArrow leftArrow;
    public LineageArrow rightArrow;
    public GameObject centerArrow;
    private int leftPOsCount;
    private Vector3 step;
    public TextMesh textLeft;
    public TextMesh textRight;
    public Action onArrowMoved = delegate() { };
    private bool isInit;

    void Start()
    {

        leftArrow.ArrowValue = lever.LeftShoulderLenght;
        rightArrow.ArrowValue = lever.RightShoulderLenght;
        lever.ChangeShoulderLenght += delegate { ChangeShoulderLenght(); };
        leftArrow.onMouseUp += delegate { lever.SetLeftArmAsCurrent(); };
        rightArrow.onMouseUp += delegate { lever.SetRightArmAsCurrent(); };
    }

    void Update()
    {
        if (!isInit)
            Init();
    }

    /// <summary>
    /// Runs once, on the first Update. Adding a delegate copies its current invocation list, so
    /// handlers attached to onArrowMoved before this point are forwarded and later ones are not.
    /// </summary>
    private void Init()
    {
        leftArrow.onMouseUp += onArrowMoved;
        rightArrow.onMouseUp += onArrowMoved;
        isInit = true;
    }

    void ChangeShoulderLenght()
    {
        // Length 3, for example, puts the left arrow 0.219 to the left of center, while length 0
        // places it on the center arrow.
        if (lever.leftShoulderLenght != 0)
        {
            step = new Vector3(-0.073f * lever.leftShoulderLenght, 0, 0);
            leftArrow.transform.localPosition = centerArrow.transform.localPosition + step;
        }
        else
        {
            leftArrow.transform.localPosition = centerArrow.transform.localPosition;
        }

        if (lever.rightShoulderLenght != 0)
        {
            step = new Vector3(0.073f * lever.rightShoulderLenght, 0, 0);
            rightArrow.transform.localPosition = centerArrow.transform.localPosition + step;
        }
        else
        {
            rightArrow.transform.localPosition = centerArrow.transform.localPosition;
        }

        textLeft.text = lever.leftShoulderLenght.ToString();
        textRight.text = lever.rightShoulderLenght.ToString();
        leftArrow.ArrowValue = lever.LeftShoulderLenght;
        rightArrow.ArrowValue = lever.RightShoulderLenght;
    }
}
