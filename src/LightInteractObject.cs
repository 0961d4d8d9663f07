/*
 * Base type whose GetRays returns an empty list and whose UpdateDirection does nothing; subclasses
 * override both methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightInteractObject : MonoBehaviour 
{

    protected List<LightSource> insideLightObject = new List<LightSource>();

    public virtual List<LightSource> GetRays(LightSource lightSource, RaycastHit hit)
    {
        return new List<LightSource>();
    }

    public virtual void UpdateDirection(LightSource lightSource, List<LightSource> list, RaycastHit hit)
    {

    }
}
