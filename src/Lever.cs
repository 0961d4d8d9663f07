/*
 * Base of the lab levers. A weight clicked onto a lever glides to NearestOrienteer and is handed to
 * AddWeight, which hangs it on a LeverChain under that point; released weights rest under dumbbels.
 * The dynamometer may turn the arm only between MIN_ARM_ROTATE_ANGLE and MAX_ARM_ROTATE_ANGLE
 * (the loaded arm falls to -40 degrees, the lower stop). One weight weighs FORCE_OF_ONE_WEIGHT
 * newtons (100 g), and the arm's points are LENGH_OF_ONE_SEGMENT metres apart.
 */
using UnityEngine;

public abstract class Lever : MonoBehaviour
{
    public const float FORCE_OF_ONE_WEIGHT = 1f;
    public const float LENGH_OF_ONE_SEGMENT = 0.05f;

    public float MIN_ARM_ROTATE_ANGLE = -40;
    public float MAX_ARM_ROTATE_ANGLE = 40;

    /// <summary>
    /// The free weights lie under this object.
    /// </summary>
    public GameObject dumbbels;

    /// <summary>
    /// A weight can be hung only while the lever has an arm point to take it.
    /// </summary>
    public bool CurrentArmExist()
    {
        return NearestOrienteer() != null;
    }

    /// <summary>
    /// The point a clicked weight glides to; none by default.
    /// </summary>
    public virtual Transform NearestOrienteer()
    {
        return null;
    }

    /// <summary>
    /// Hangs the weight on the chain under NearestOrienteer, starting one there if there is none.
    /// </summary>
    public virtual void AddWeight(LeverWeight weight)
    {
        Transform point = NearestOrienteer();
        LeverChain chain = point.GetComponentInParent<LeverChain>();
        if (chain == null)
        {
            chain = new GameObject("chain").AddComponent<LeverChain>();
            chain.transform.parent = point;
            chain.transform.localPosition = Vector3.zero;
        }
        chain.AddWeight(weight);
        weight.SetChain(chain);
    }
}
