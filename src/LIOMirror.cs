using UnityEngine;
using System.Collections.Generic;

public class LIOMirror : LightInteractObject
{
    // Set bool, if you want to draw normal to mirror and length
    public bool DrawNormal = true;
    
    // Draw arrow for normal
    public ArrowSetPosition arrowOrigin;

    public override List<LightSource> GetRays(LightSource lightSource, RaycastHit hit)
    {
        // create additional ray for reflection

        var resultLightSourceList = new List<LightSource>();

		var _lightSource = ((GameObject)Instantiate(lightSource.gameObject)).GetComponent<LightSource>();
        
        _lightSource.StartPos.position = hit.point;
        
        resultLightSourceList.Add(_lightSource);

        UpdateDirection(lightSource, resultLightSourceList, hit);

        return resultLightSourceList;
    }
    
    // Calculation of line direction depending on the angle of incidence(Отражение)
    public override void UpdateDirection(LightSource lightSource, List<LightSource> list, RaycastHit hit)
    {
        foreach (var _source in list)
        {
            _source.DirectionPos.position =
                _source.StartPos.position + Vector3.Reflect((hit.point - lightSource.StartPos.position).normalized,
                    hit.normal);

        }

        if (DrawNormal && arrowOrigin != null)
        {
            arrowOrigin.SetNewPosition(hit.point, hit.point + hit.normal); // отрисовка стрелочки
        }

        
    }


  
}
