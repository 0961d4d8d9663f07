/*
 * Pulses the material's _TintColor alpha from 0 to 1 and back every two seconds, keeping the
 * colour read in Start.
 */
using UnityEngine;

public class L0703_PulseColor : MonoBehaviour {

	Color tint;

	// Use this for initialization
	void Start () {
		tint = renderer.material.GetColor("_TintColor");
	}
	
	// Update is called once per frame
	void Update () {
		renderer.material.SetColor("_TintColor", new Color(tint.r,tint.g,tint.b,Mathf.PingPong(Time.time, 1)));
	}
}
