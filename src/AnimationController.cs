/*
 * Empty component: the constructor, Start and Update do nothing.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour 
{	
	public AnimationController()
	{
	}
	
	void Start ()
	{
	}
	
	
	void Update () {
	}
	
}
