/*
 * Refracts a ray at a spherical surface whose center lies SphereRadius along this object's forward
 * axis. GetRays clones the incoming source, and UpdateDirection turns the clone by the difference
 * between the angles of incidence and refraction about the sphere normal at the hit point.
 */
using UnityEngine;
using System.Collections.Generic;

public class LIOLens : LightInteractObject
{
    public float N2Coeff = 1.0f;
    
    public float SphereRadius = 5.0f;
    
    public override List<LightSource> GetRays(LightSource lightSource, RaycastHit hit)
    {
        var resultLightSourceList = new List<LightSource>();

		var _lightSource = ((GameObject)Instantiate(lightSource.gameObject)).GetComponent<LightSource>();
		resultLightSourceList.Add(_lightSource);

        UpdateDirection(lightSource, resultLightSourceList, hit);

        return resultLightSourceList;
    }

    private bool IsInside(LightSource lightSource)
    {
        return insideLightObject.Contains(lightSource);
    }
    
    public override void UpdateDirection(LightSource lightSource, List<LightSource> list, RaycastHit hit)
    {
        float N1 = lightSource.N1Coeff;

   
        foreach (var _source in list)
        {
            var vectorBrekePoint = hit.point;

            var centerPoint = this.transform.position + this.transform.forward * SphereRadius;

            // Outward sphere normal at the hit point; a negative radius puts the center behind the
            // object and flips it. Example: object at origin facing +z, radius 5, hit at origin
            // gives center (0,0,5) and AB (0,0,-1).
            var AB = (vectorBrekePoint - centerPoint).normalized * (float) System.Math.Sign(SphereRadius);

            var sourceV = (lightSource.DirectionPos.position - lightSource.StartPos.position).normalized;

            var NAB = -sourceV;

            double c = Vector3.Dot(NAB, AB);

            // For a ray along +z in that example, c is 1 and sinNAB is 0, so the ray is not
            // turned.
            var sinNAB = System.Math.Sqrt(1 - c * c);

            // Rounding can push c just past 1, which makes the root NaN; that case is treated as
            // normal incidence.
            if (double.IsNaN(sinNAB))
                sinNAB = 0;

            double sinNCB;
            Quaternion rot;

            if (!IsInside(lightSource))
            {
                // Entering: with N1 1, N2Coeff 1.5 and 30° incidence, sinNCB is 0.333, refraction
                // is about 19.47°, so the ray turns about 10.53°.
                sinNCB = sinNAB * N1 / N2Coeff;
                var betta = System.Math.Asin(sinNAB) * 180 / System.Math.PI; // угол падения
                var positiveAlfa = System.Math.Asin(sinNCB) * 180 / System.Math.PI; // угол преломления
                var alfa = (float) System.Math.Abs(positiveAlfa - betta); // угол поворота луча
                rot = Quaternion.AngleAxis(alfa, Vector3.Cross(AB, sourceV)); // по сторонам преломления
            }
            else
            {
                // Leaving swaps the index ratio and the cross product order, so the ray turns the
                // other way.
                sinNCB = sinNAB / N1 * N2Coeff;
                var betta = System.Math.Asin(sinNAB) * 180 / System.Math.PI; // угол падения
                var positiveAlfa = System.Math.Asin(sinNCB) * 180 / System.Math.PI; // угол преломления
                var alfa = (float) System.Math.Abs(positiveAlfa - betta); // угол поворота луча
                rot = Quaternion.AngleAxis(alfa, Vector3.Cross(sourceV, AB));
            }


            sourceV = rot * sourceV;
            _source.DirectionPos.position = _source.StartPos.position + sourceV;

        }

      
    }
}
