using UnityEngine;

[ExecuteInEditMode]
public class VertextColor : MonoBehaviour 
{
	
	public float max = 1.0f;
	public float min;
	
	private Mesh mesh;
    private Vector3[] v;
	private Color[] c;
	
	public Transform target;
	
	// Use this for initialization
	void Start () 
	{
		mesh = GetComponent<MeshFilter> ().mesh;
        v = mesh.vertices;
        c = new Color[v.Length];
		
		
		//init
		for ( int i = 0; i < c.Length; i++)
		{
			c[i] = new Color ( 1,1,1 );
		}
		
		mesh.colors = c;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		for ( int i = 0; i < c.Length; i++)
		{
				float ltemp =  (Vector3.Distance(target.localPosition,v[i] ) - min ) / (max - min);
				c[i] = new Color (ltemp, 0,0 );
		
		}
		mesh.colors = c;
	}
			
}
