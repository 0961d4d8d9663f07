/*
 * Draws a ray from StartPos toward DirectionPos, colored from WaveLenghts or from LightColor.
 * Every Update it raycasts up to 1000 units. If the hit object has a LightInteractObject, it takes
 * child LightSources from GetRays when that object is new, and otherwise moves the children to the
 * hit point and calls UpdateDirection. Any other outcome destroys the children. UpdateColor
 * creates the ray, so it must run (Start calls it) before Update uses it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static ARManager;

public class LightSource : MonoBehaviour {
  public Material LightMaterial;

  public float[] WaveLenghts;
  public float RayWidth = 1f;

  public Color LightColor;
  public Transform StartPos;
  public Transform DirectionPos;

  public float N1Coeff = 1f;

  private LightRay ray;
  private List<LightSource> childrenLightSources = new List<LightSource>();

  private LightInteractObject loContainer;

  public bool IgnoreLightInteractObjects = false;

  /// <summary>
  /// Inputs from 380 to 760 map linearly across five 76-wide bands: red to yellow, green, cyan,
  /// blue and magenta as the length shrinks. For example, 646 gives (0.5, max, 0). maxColor is
  /// clamped to [0, 1], and lengths outside the range fall back to LightColor.
  /// </summary>
  public Color WaveLengthToColor(float lengthInMkm, float maxColor = 1) {
    if (maxColor > 1) {maxColor = 1;}
    if (maxColor < 0) {maxColor = 0;}

    if(lengthInMkm <= 760 && lengthInMkm > 684) {
      return new Color(maxColor, (lengthInMkm - 760) / -(760 - 684) * maxColor, 0);
    } else if(lengthInMkm <= 684 && lengthInMkm > 608) {
      return new Color((608 - lengthInMkm) / -(684 - 608) * maxColor, maxColor, 0);
    } else if (lengthInMkm <= 608 && lengthInMkm > 532) {
      return new Color(0, maxColor, (lengthInMkm - 608) / -(608 - 532) * maxColor);
    } else if (lengthInMkm <= 532 && lengthInMkm > 456) {
      return new Color(0, (456 - lengthInMkm) / -(456 - 380) * maxColor, maxColor);
    } else if(lengthInMkm <= 456 && lengthInMkm > 380) {
      return new Color((lengthInMkm - 456) / -(456 - 380) * maxColor, 0, maxColor);
    }

    return LightColor;
  }
	
  public Color WaveLegthArrayToColor(float[] waveLengthArray) {
    // A single wavelength is returned without normalization; for example, 722 stays (1, 0.5, 0).
    if (waveLengthArray.Length == 1) {
      return WaveLengthToColor(waveLengthArray[0]);
    }

    var rgbSum = Vector3.zero;

    foreach (var waveLength in waveLengthArray) {
      var lengthColor = WaveLengthToColor(waveLength);
      rgbSum.x += lengthColor.r;
      rgbSum.y += lengthColor.g;
      rgbSum.z += lengthColor.b;
    }

    // This scales so the brightest channel becomes 1. For example, 722 and 570 sum to (1, 1.5,
    // 0.5), which becomes (0.67, 1, 0.33).
    rgbSum /= Mathf.Max(rgbSum.x, rgbSum.y, rgbSum.z);

    return new Color(rgbSum.x, rgbSum.y, rgbSum.z);
  }


  void Start () {
    UpdateColor();
  }

  public void UpdateColor() {
    var color = WaveLenghts == null || WaveLenghts.Length == 0 ? LightColor : WaveLegthArrayToColor(WaveLenghts);
    // Storing the result means later out-of-range wavelengths fall back to this computed color.
    LightColor = color;
    // The old ray is destroyed before a new one is made, so repeated calls leave only one ray.
    if (ray != null) {
      ray.DestroyRay();
      ray = null;
    }
    ray = new LightRay(LightMaterial, color, RayWidth);
  }

  void OnDestroy() {
    // Any exception while destroying the children is ignored, so the clear and the ray destruction
    // below still run.
    try {
      foreach (var child in childrenLightSources) {
        Destroy(child.gameObject);
      }
    } catch (Exception) {}
    childrenLightSources.Clear();

    ray.DestroyRay();
  }

  void Update () {
    ray.SetStartPos(StartPos.position);

    RaycastHit hit;
    var direction = (DirectionPos.position - StartPos.position).normalized;
    var point = StartPos.position;

    // Starting 0.001 along the direction keeps a ray that begins on a surface, as child rays
    // placed at a hit point do, from hitting that surface at zero distance.
    if (!IgnoreLightInteractObjects && Physics.Raycast (point + direction*0.001f, direction, out hit, 1000)) {
      var lio = hit.collider.gameObject.GetComponent<LightInteractObject>();
      if (lio == null) {
        foreach (var child in childrenLightSources) {
          Destroy(child.gameObject);
        }
        childrenLightSources.Clear();
        loContainer = null;
      } else if (loContainer != lio) {
        foreach (var child in childrenLightSources) {
          Destroy(child.gameObject);
        }
        childrenLightSources = lio.GetRays(this, hit);
        loContainer = lio;
      } else {
        foreach (var child in childrenLightSources) {
          child.StartPos.position = hit.point;
        }
        lio.UpdateDirection(this, childrenLightSources, hit);
      }
      ray.SetEndPos(hit.point);
    } else {
      foreach (var child in childrenLightSources) {
        Destroy(child.gameObject);
      }
      childrenLightSources.Clear();
      loContainer = null;

      // With no hit, the ray ends 1000 units ahead, matching the raycast's reach.
      ray.SetEndPos(point + direction * 1000);
    }
  }
}
