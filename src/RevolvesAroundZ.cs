/*
 * Turns its object about its own Z axis by speed degrees every frame. Callers read and change
 * speed while it runs (Demo_07_19_Controller spins the turbine up this way).
 */
using UnityEngine;

public class RevolvesAroundZ : MonoBehaviour {
	public float speed;

	void Update () {
		transform.Rotate(0f, 0f, speed);
	}
}
