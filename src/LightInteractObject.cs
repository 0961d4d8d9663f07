using UnityEngine;
using System.Collections.Generic;

public class LightInteractObject : MonoBehaviour 
{

    protected List<LightSource> insideLightObject = new List<LightSource>();

    public virtual List<LightSource> GetRays(LightSource lightSource, RaycastHit hit)
    {
        var resultLightSourceList = new List<LightSource>();
        
        return resultLightSourceList;
    }

    public virtual void UpdateDirection(LightSource lightSource, List<LightSource> list, RaycastHit hit)
    {

    }
}
