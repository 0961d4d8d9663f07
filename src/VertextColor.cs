/*
 * Colours each mesh vertex red by its distance to target, scaled linearly so min maps to 0 and max
 * to 1. It also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VertextColor : MonoBehaviour 
{
	
	public float max = 1.0f;
	public float min;
	
	private Mesh mesh;
    private Vector3[] vertices;
	private Color[] colors;
	
	public Transform target;
	
	// Use this for initialization
	void Start () 
	{
		mesh = GetComponent<MeshFilter> ().mesh;
        vertices = mesh.vertices;
        colors = new Color[vertices.Length];
		
		
		//init
		for ( int i = 0; i < colors.Length; i++)
		{
			colors[i] = new Color ( 1,1,1 );
		}
		
		mesh.colors = colors;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		for ( int i = 0; i < colors.Length; i++)
		{
				// target.localPosition is compared with mesh-space vertices; with min 0 and max 1,
				// a vertex 0.5 away gets red 0.5.
				float red =  (Vector3.Distance(target.localPosition,vertices[i] ) - min ) / (max - min);
				colors[i] = new Color (red, 0,0 );
		
		}
		mesh.colors = colors;
	}
			
}
