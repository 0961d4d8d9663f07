/*
 * On Start, resets wrap mode to default and stops all animation.
 */
using UnityEngine;

public class StopStartAnimation : MonoBehaviour

{
	void Start () 
	{

		animation.wrapMode = WrapMode.Default;
		animation.Stop();
	}
	

	void Update ()
	{

    }
}
