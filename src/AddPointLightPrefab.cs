/*
 * Loads the ObjectLight prefab from Resources once and shares it across every instance. In Start
 * it places a copy named ObjectLight as a child at this object's origin.
 */
using UnityEngine;

public class AddPointLightPrefab : MonoBehaviour {
  static GameObject lightPrefab;

	// Use this for initialization
	void Start () {
    if (lightPrefab == null)
      lightPrefab = Resources.Load("ObjectLight") as GameObject;

      GameObject objectLight = Instantiate(lightPrefab) as GameObject;
      objectLight.name = "ObjectLight";
      objectLight.transform.parent = transform;
      objectLight.transform.localPosition = Vector3.zero;
  }
	
	// Update is called once per frame
	void Update () {
	
	}
}
