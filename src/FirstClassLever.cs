/*
 * A lever with two arms on either side of its axis. The shoulder length of each arm (in holes,
 * 1 to 6, or 0 when unset) is set by its LineageArrow ruler: releasing a ruler makes its arm the
 * current one and gives the arm the ruler's hole number, and ChangeShoulderLenght is raised so
 * that the rulers and labels follow. Weights hang on a chain at the current arm's ruler.
 */
using UnityEngine;
using System;

public class FirstClassLever : Lever
{
    public LineageArrow leftArrow;
    public LineageArrow rightArrow;
    public int leftShoulderLenght;
    public int rightShoulderLenght;
    public Action ChangeShoulderLenght = delegate() { };

    private LineageArrow currentArrow;
    private bool isEnable = true;

    public int LeftShoulderLenght
    {
        get { return leftShoulderLenght; }
    }

    public int RightShoulderLenght
    {
        get { return rightShoulderLenght; }
    }

    public bool IsEnable
    {
        get { return isEnable; }
        set { isEnable = value; }
    }

    /// <summary>
    /// Called when the ruler is released. ChangeShoulderLenght is raised even for the same hole, so
    /// that the moved ruler is put back on it.
    /// </summary>
    public void SetLeftArmAsCurrent()
    {
        currentArrow = leftArrow;
        leftShoulderLenght = leftArrow.ArrowValue;
        ChangeShoulderLenght();
    }

    public void SetRightArmAsCurrent()
    {
        currentArrow = rightArrow;
        rightShoulderLenght = rightArrow.ArrowValue;
        ChangeShoulderLenght();
    }

    /// <summary>
    /// Weights go under the last weight on the current arm, or to its ruler; none before an arm is
    /// chosen.
    /// </summary>
    public override Transform NearestOrienteer()
    {
        if (currentArrow == null)
            return null;
        LeverChain chain = currentArrow.GetComponentInChildren<LeverChain>();
        if (chain != null)
            return chain.GetLinkagePoint();
        return currentArrow.transform;
    }
}
