/*
 * Plays the "Take 001" animation forward when the pointer first hovers over the collider, and
 * backward when the pointer leaves.
 */
using UnityEngine;

public class MouseDragScript : MonoBehaviour {
	private bool activate;
	private int overFrames;
	
	void Start () 
	{
		gameObject.animation.wrapMode = WrapMode.Default;
	}
	
	void Update () 
	{
	}
	
	void OnMouseOver()
	{
		// OnMouseOver fires every frame while the pointer is over the collider, so the counter
		// allows only the first frame to restart playback. OnMouseExit resets it.
		overFrames+= 1;
		if(overFrames < 2)
		{
			gameObject.animation["Take 001"].speed = 1;		
			gameObject.animation.Play("Take 001");
		}
	}
	
	void OnMouseExit ()
	{
		overFrames = 0;
		gameObject.animation["Take 001"].speed = -1;
		gameObject.animation.Play("Take 001");
	}
}
