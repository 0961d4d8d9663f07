/*
 * Refracts rays at a flat prism face and splits a multi-wavelength source into one ray per
 * wavelength. GetRays builds the outgoing clones. UpdateDirection then aims each clone by rotating
 * the incident direction, using an index adjusted per wavelength, with PrismINOUTType choosing the
 * formula. An optional thin continuation ray keeps the original direction, and an optional arrow
 * shows the normal.
 */
using UnityEngine;
using System.Collections.Generic;

public class LIOPrism : LightInteractObject
{
    public enum PrismType
    {
        In,
        Out
    }

    public float N2Coeff;
    
    public PrismType PrismINOUTType = PrismType.In;
    
    public bool DrawNormal;
    public bool DrawContinuation;

    public ArrowSetPosition arrowOrigin;

    /// <summary>
    /// Extra index at the 380 end of the wavelength range; see the N2 formula below.
    /// </summary>
    public const float WaveN2Correction = 0.1f;

    // Generating of lines depending on the wavelength colors



    public override List<LightSource> GetRays(LightSource lightSource, RaycastHit hit)
    {
        var resultLightSourceList = new List<LightSource>();
        // A source with no wavelength or a single one yields one full-width clone.
        if (lightSource.WaveLenghts == null || lightSource.WaveLenghts.Length <= 1)
        {
			var _lightSource = ((GameObject)Instantiate(lightSource.gameObject)).GetComponent<LightSource>();
            resultLightSourceList.Add(_lightSource);
        }
        else
        {
            foreach (var waveLength in lightSource.WaveLenghts)
            {
				var _lightSource = ((GameObject)Instantiate(lightSource.gameObject)).GetComponent<LightSource>();
                // Each dispersed clone gets half width and exactly one wavelength, then recolors
                // for it.
                _lightSource.RayWidth /= 2;
                _lightSource.WaveLenghts = new[] { waveLength };

                _lightSource.UpdateColor();

                if (waveLength == 760)
                {
                    Debug.Log(_lightSource.LightColor);
                }

                resultLightSourceList.Add(_lightSource);
            }
        }

        // Continuation of the incident ray
        if (DrawContinuation)
        {
			// The continuation clone must be added last, because UpdateDirection treats the final
			// list element as the continuation. It is a fifth as wide and ignores interacting
			// objects.
			var _lightSource = ((GameObject)Instantiate(lightSource.gameObject)).GetComponent<LightSource>();
            _lightSource.RayWidth /= 5;
            _lightSource.IgnoreLightInteractObjects = true;
            resultLightSourceList.Add(_lightSource);
        }

        UpdateDirection(lightSource, resultLightSourceList, hit);

        return resultLightSourceList;
    }
    // is comparing prism type
    private bool IsInside(LightSource lightSource)
    {
        // пранимает только In и Out

        return PrismINOUTType == PrismType.In;


    }
    
    public override void UpdateDirection(LightSource lightSource, List<LightSource> list, RaycastHit hit)
    {
        float N1 = lightSource.N1Coeff; // завсисит от веществ 1 и 2
        var vectorBrekePoint = hit.point;
        var normal = hit.normal;
        
        // Computed once from the incoming source, so every clone turns from the same incident
        // direction.
        var sourceV = (lightSource.DirectionPos.position - lightSource.StartPos.position).normalized; // направление падающего луча

        // Разделяем строительство лучей
        foreach (var _source in list)
        {
            var NAB = -sourceV; // обратное направление луча
            double c = Vector3.Dot(NAB, normal);
            var sinNAB = System.Math.Sqrt(1 - c * c);
            
            if (double.IsNaN(sinNAB))
                sinNAB = 0;
            double sinNCB;
            Quaternion rot;

            // Example: N2Coeff 1.5 with wavelength 570 gives 1.5 + 190/380 * 0.1 = 1.55; 760 keeps
            // 1.5 and 380 gives 1.6, so shorter waves bend more.
            var N2 = _source.WaveLenghts != null && (_source.WaveLenghts.Length == 1)
                ? N2Coeff + (760f - _source.WaveLenghts[0]) / 380 * WaveN2Correction // поправка коэффициента по длине волны
			: N2Coeff;
            
            // IsInside ignores the source and checks only PrismINOUTType, so a prism of type In
            // always takes the second branch.
            if (!IsInside(lightSource))
            {
                sinNCB = sinNAB * N1 / N2; // синус угла преломления
                var betta = System.Math.Asin(sinNAB) * 180 / System.Math.PI; // угол падения
                var alfa = System.Math.Asin(sinNCB) * 180 / System.Math.PI; // угол преломления
                var dz = (float) System.Math.Abs(alfa - betta); // разница между двух углов
                rot = Quaternion.AngleAxis(dz, Vector3.Cross(normal, sourceV));
            }
            else
            {
                sinNCB = sinNAB / N1 * N2;
                var alfa = System.Math.Asin(sinNAB) * 180 / System.Math.PI;
                var betta = System.Math.Asin(sinNCB) * 180 / System.Math.PI;
                var dz = (float) System.Math.Abs(betta - alfa);
                rot = Quaternion.AngleAxis(dz, Vector3.Cross(sourceV, normal));

            }

            var source = rot * sourceV;
            // When sinNCB exceeds 1, Asin yields NaN and so does the rotated vector; that result
            // is skipped and the clone keeps its copied direction.
            if (!float.IsNaN(source.x) && !float.IsNaN(source.y) && !float.IsNaN(source.z))
            {
                _source.DirectionPos.position = _source.StartPos.position + source; // final ray destination
            }
        }

        if (DrawContinuation)
        {
            // Replaces the refracted direction given in the loop with the unbent incident
            // direction.
            var _continuation = list[list.Count - 1];
            _continuation.DirectionPos.position = _continuation.StartPos.position + sourceV; // drawing of line focus
        }

        if (DrawNormal && arrowOrigin != null)
        {
            // The arrow points into the face for In and out of it for Out.
            arrowOrigin.SetNewPosition(hit.point, hit.point + (PrismINOUTType == PrismType.In ? -hit.normal : hit.normal)); // shows normal
        }
    }
}
