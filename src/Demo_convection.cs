/*
 * Gives every renderer under waterObjects a new Specular material, then each frame colours it by
 * its distance to this object. Red follows cos(dist/coef), blue follows sin(dist/coef), and green
 * stays 0.2.
 */
using UnityEngine;

public class Demo_convection : MonoBehaviour {

	public  GameObject waterObjects;
	GameObject[] tObj;
	
	public float coef = 0.5f;
	
	void Start () 
    {
		foreach (Transform t in waterObjects.GetComponentsInChildren<Transform>() )
		{
			if (t.GetComponent <Renderer> () )
			{
				t.gameObject.renderer.material = new Material ( Shader.Find( "Specular") );
			}
		}
	}
	
	void Update () 
    {
		foreach (Transform t in waterObjects.GetComponentsInChildren<Transform>() )
		{
			if (t.GetComponent <Renderer> () )
			{
				float dist = Vector3.Distance ( t.gameObject.transform.position, transform.position);
				// With coef 0.5, a distance of 0 gives red 1 and blue 0.
				t.gameObject.renderer.material.color = new Color( Mathf.Cos( dist/coef ), 0.2f, Mathf.Sin ( dist/coef ) );
			}
		}
		
	}
}
