/*
 * Defines a component whose Start and Update are both empty, so it adds no behavior.
 */
using UnityEngine;

public class DummyForCoroutines : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
