/*
 * Creates ten small spheres in Start, then each frame moves every sphere a random unit direction
 * scaled by frame time.
 */
using UnityEngine;

public class DemoBrownianMotion : MonoBehaviour {
	GameObject[] partics ;
	int numParticle = 10;

	// Use this for initialization
	void Start () 
    {
		partics = new GameObject [numParticle];
		for (int i = 0; i < numParticle; i ++)
		{
			// Primitives are created unparented, not as children of this object.
			partics[i] = GameObject.CreatePrimitive ( PrimitiveType.Sphere );
			partics[i].transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f );
		}
	}
	
	// Update is called once per frame
	void Update () 
    {
		// The step per frame is deltaTime long, about one unit per second.
		foreach (GameObject p in partics)
			p.transform.position += Random.onUnitSphere * Time.deltaTime;
	}
	
	
}
