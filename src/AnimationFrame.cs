/*
 * Sets the named clip's time in Start, then plays the object's default animation.
 */
using UnityEngine;

public class AnimationFrame : MonoBehaviour 
{
	public string animation;
	public float time;
	
	void Start () 
	{
		gameObject.animation[animation].time = time;
		gameObject.animation.Play();
	}
	
	
	void Update () 
	{
		
	}
}
