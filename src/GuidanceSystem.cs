/*
 * Turns this object every frame so its forward axis points at AimObject.
 */
using UnityEngine;

public class GuidanceSystem : MonoBehaviour {
	public GameObject AimObject;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(AimObject.transform);
	}
}
