/*
 * Fades the alpha of a material's _TintColor in or out whenever IsSwitched actually changes. Start
 * sets that alpha to 0, so the lamp begins dark.
 */
using System.Collections;
using UnityEngine;

public class RelayLamp : MonoBehaviour {
  public Material lightingMaterial;

  private bool isSwitched;

  public bool IsSwitched {
    get { return isSwitched; }
    set {
      // Assigning the current value does nothing, so no duplicate fade starts.
      if (isSwitched != value) {
        isSwitched = value;
        if (isSwitched) {
          StartCoroutine("ShowLight");
        } else {
          StartCoroutine("HideLight");
        }
      }
    }
  }

  void Start () {
    var color = lightingMaterial.GetColor("_TintColor");
    color.a = 0;
    lightingMaterial.SetColor("_TintColor", color);
  }
  
  void Update () {

  }

	private IEnumerator ShowLight() {
		Color current = lightingMaterial.GetColor ("_TintColor");
		// The alpha steps from 0.0 to 0.9 in ten steps, waiting 0.01 s after each, and then is set
		// exactly to 1.
		for (float i = 0; i < 10; i++) {
			current.a = i / 10;
			lightingMaterial.SetColor ("_TintColor", current);
			yield return new WaitForSeconds (.01f);
		}
    current.a = 1;
    lightingMaterial.SetColor ("_TintColor", current);
    yield return new WaitForSeconds (.01f);
	}

	private IEnumerator HideLight() {
		Color current = lightingMaterial.GetColor ("_TintColor");
    // The alpha steps down from 1.0 to 0.1 and then is set to 0.
    for (float i = 10; i > 0; i--) {
			current.a = i / 10;
			lightingMaterial.SetColor ("_TintColor", current);
			yield return new WaitForSeconds (.01f);
		}
    current.a = 0;
    lightingMaterial.SetColor ("_TintColor", current);
    yield return new WaitForSeconds (.01f);
	}
}
