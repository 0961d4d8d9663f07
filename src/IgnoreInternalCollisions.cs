/*
 * Stops every collider on this object and its children from colliding with the others.
 */
using UnityEngine;

public class IgnoreInternalCollisions : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var colliders =	gameObject.GetComponentsInChildren<Collider>();
		// Starting y at x+1 visits each pair once.
		for( int x=0; x < colliders.Length; x++)
			for( int y=x+1; y < colliders.Length; y++)
				Physics.IgnoreCollision( colliders[x], colliders[y]);
	}
}
