/*
 * On Start, sets the default animation to loop and plays it.
 */
using UnityEngine;

public class StartAnimation : MonoBehaviour {


	void Start () 
	{
        animation.wrapMode = WrapMode.Loop;
		animation.Play();
	}
	

	void Update () {
	
	}
}
