/*
 * The chain of weights hanging from a lever point. Each added weight hangs at the linkage point of
 * the one above it (the first at the chain itself). Clicking a hung weight releases it and every
 * weight below it; change is raised after each addition and release, and destroy when the chain is
 * left empty, after which the chain removes itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeverChain : MonoBehaviour
{
    public Action destroy = delegate() { };
    public Action change = delegate() { };

    private List<LeverWeight> weights = new List<LeverWeight>();

    public void AddWeight(LeverWeight weight)
    {
        weight.transform.position = GetLinkagePoint().position;
        weights.Add(weight);
        change();
    }

    /// <summary>
    /// Where the next weight hangs: under the last weight, or at the chain while it is empty.
    /// </summary>
    public Transform GetLinkagePoint()
    {
        if (weights.Count == 0)
            return transform;
        return weights[weights.Count - 1].linkagePoint;
    }

    public int GetWeightCount()
    {
        return weights.Count;
    }

    public void ReleaseAll()
    {
        if (weights.Count > 0)
            ReleaseStartWith(weights[0]);
    }

    /// <summary>
    /// Releases the weight and all hanging below it, lowest first.
    /// </summary>
    public void ReleaseStartWith(LeverWeight weight)
    {
        int index = weights.IndexOf(weight);
        if (index == -1) return;
        for (int i = weights.Count - 1; i >= index; i--)
        {
            weights[i].ReleaseFromChain();
            weights.RemoveAt(i);
        }
        change();
        if (weights.Count == 0)
        {
            destroy();
            Destroy(gameObject);
        }
    }
}
