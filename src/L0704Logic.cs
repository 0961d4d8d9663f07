/*
 * Start and Update are empty, so this component has no effect on its object.
 */
using UnityEngine;

public class L0704Logic : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
