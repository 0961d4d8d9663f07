/*
 * Moves the object up and down in local space forever, through one coroutine that Start launches
 * and that shifts local y by 0.015 every 0.01 s.
 */
using UnityEngine;
using System.Collections;

public class AnimationArrow : MonoBehaviour {

	public AnimationArrow ()
	{
		
	}	
	// Use this for initialization
	void Start () {
		StartCoroutine(DownArrow());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DownArrow()
	{

		while(true)
		{
			
			while(transform.localPosition.y >= 1.93f)
			{
				transform.localPosition -= new Vector3(0,0.015f,0);
				yield return new WaitForSeconds(0.01f);
			}

			while(transform.localPosition.y <= 2.6f)
			{
				transform.localPosition += new Vector3(0,0.015f,0);
				yield return new WaitForSeconds(0.01f);
			}


			// Ending just under 2.29 lets the next cycle fall from there to below 1.93.
			while(transform.localPosition.y >= 2.29f)
			{
				transform.localPosition -= new Vector3(0,0.015f,0);
				yield return new WaitForSeconds(0.01f);
			}

		}

	}
}
