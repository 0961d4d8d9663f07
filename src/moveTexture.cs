/*
 * Scrolls the material's _MainTex and _DecalTex textures horizontally, each at its own rate.
 * Offsets come from Time.time instead of adding up per frame; direction true scrolls toward
 * negative offsets, and the sign of each speed is ignored.
 */
using UnityEngine;

public class moveTexture : MonoBehaviour 
{
	public float speeduplayer = 0.5f;
	public float speeddownlayer = 0.5f;
	public bool direction = true;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
{		
		renderer.material.SetTextureOffset("_MainTex",   
				                                   new Vector2(Time.time * Mathf.Abs(speeduplayer) * (direction ? -1 : 1),0));
		renderer.material.SetTextureOffset("_DecalTex",   
				                                   new Vector2(Time.time * Mathf.Abs(speeddownlayer) * (direction ? -1 : 1),0));
	}


}
