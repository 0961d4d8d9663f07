/*
 * Spawns ten 0.2-scale spheres in Start, then each frame nudges every one by a random unit vector
 * times frame time.
 */
using UnityEngine;

public class Demo_ChaoticalMotion : MonoBehaviour {
	
	
	GameObject[] partics ;
	int numParticle = 10;
	
	void Start () 
    {
		partics = new GameObject [numParticle];
		for (int i = 0; i < numParticle; i ++)
		{
			partics[i] = GameObject.CreatePrimitive ( PrimitiveType.Sphere );
			partics[i].transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f );
		}
    }
	
	void Update () 
    {
		foreach (GameObject p in partics)
			p.transform.position += Random.onUnitSphere * Time.deltaTime;
	}
	

}
