/*
 * Bobs the object's local y between just above 0.32 and just below 0.23 forever, via a coroutine
 * started in Start that steps 0.0025 every 0.01 s, about 36 steps each way.
 */
using UnityEngine;
using System.Collections;

public class AnimationArrow2 : MonoBehaviour {

	public AnimationArrow2 ()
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
			
			while(transform.localPosition.y <= 0.32f)
			{
				transform.localPosition += new Vector3(0,0.0025f,0);
				yield return new WaitForSeconds(0.01f);
			}

			while(transform.localPosition.y >= 0.23f)
			{
				transform.localPosition -= new Vector3(0,0.0025f,0);
				yield return new WaitForSeconds(0.01f);
			}
			
			
			
		}
		
	}
}
