/*
 * Fades a magnet's field arrows and translucent shell in or out as the magnet moves, and sets
 * every field part's arrow animation speed from the magnet's speed. Start subscribes to the
 * magnet's move-in, move-out and standing events. Each handler stops the running fade and starts
 * the other one, so the two coroutines never run together. Both resume from the shared colorLevel,
 * so reversing mid-fade continues from the current opacity instead of jumping.
 */
using UnityEngine;
using System.Collections;

public class InductionDeviceMagneticField : MonoBehaviour 
{
	public InductionDeviceMagnet magnet;
	
	public InductionDeviceMagneticFieldPart[] parts;
	
	/// <summary>
	/// Filled once in Start from all child mesh renderers; Reset returns early while it is still
	/// null, before Start has run.
	/// </summary>
	private MeshRenderer[] childrenRenderers;
	
	public MeshRenderer shellRenderer;
	
	/// <summary>
	/// Current opacity step from 0 (hidden) to 10 (fully shown); arrows get alpha step/10 and the
	/// shell step/10 × 0.2.
	/// </summary>
	private int colorLevel = 0;
	
	// Use this for initialization
	void Start () 
	{
		childrenRenderers =GetComponentsInChildren<MeshRenderer>() ;
		
		 magnet.onStartMoveIn += () =>
		{
			StopAllCoroutines();
			 StartCoroutine("ExpandAnimation");
		};
		
		 magnet.onStartMoveOut += (() =>
		{
			StopAllCoroutines();
			StartCoroutine("ExpandAnimation");
		});
		
		 magnet.onStartStanding  += (() =>
		{
			 StopAllCoroutines();
			StartCoroutine("FadeAnimation");
		});
	}
	
	void Update()
	{
		// Clamps the speed to 0.5 and scales linearly to 0..5; e.g. magnet speed 0.25 gives 5 ×
		// 0.25 / 0.5 = 2.5, and any speed of 0.5 or more gives 5.
		float streakCurentSpeed = (magnet.Speed < InductionDeviceMagnet.MAX_SPEED) ? magnet.Speed : InductionDeviceMagnet.MAX_SPEED;
		
		// 5f - max
		float streakSpeed = 5f*(streakCurentSpeed / InductionDeviceMagnet.MAX_SPEED);
		
		foreach(InductionDeviceMagneticFieldPart part in parts)
		{
			part.Speed = streakSpeed;
		}
		
	}
	
	public void StartMoveOut()
	{
		foreach(InductionDeviceMagneticFieldPart part in parts)
		{
			part.StartMoveOut();
		}
	}
	
	public void StartMoveIn()
	{
		foreach(InductionDeviceMagneticFieldPart part in parts)
		{
			part.StartMoveIn();
		}
	}
	
	IEnumerator FadeAnimation()
	{
		Color co = childrenRenderers[0].material.color;
		Color shellCo = shellRenderer.material.color;
		for(int i=colorLevel; i>=0; i--)
		{	
			foreach(MeshRenderer arrow in childrenRenderers)
			{
				arrow.material.color = new Color(co.r,co.g,co.b,i/10f);
			}
			shellRenderer.material.color = new Color(shellCo.r,shellCo.g,shellCo.b,i/10f*0.2f); 
			colorLevel = i;
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator ExpandAnimation()
	{
		Color co = childrenRenderers[0].material.color;
		Color shellCo = shellRenderer.material.color;
		for (int i = colorLevel; i <= 10; i++)
		{			
			foreach (MeshRenderer arrow in childrenRenderers) 
			{
				arrow.material.color = new Color (co.r, co.g, co.b, i / 10f);
			}
			shellRenderer.material.color = new Color (shellCo.r, shellCo.g, shellCo.b, i / 10f * 0.2f); 
				colorLevel = i;
			
			 yield return new WaitForEndOfFrame ();
				
		}
	}
	
	public void Set2XScale() {
		transform.localScale = new Vector3(0.07f,0.1f,0.1f);
		shellRenderer.transform.localScale = new Vector3 (2.2f, 2.2f, 2.1f);
	}
	public void Set1XScale() {
		transform.localScale = new Vector3(0.07f,0.07f,0.07f);
		shellRenderer.transform.localScale = new Vector3 (1.6f, 1.6f, 2.1f);
	}
		
	public void Reset()
	{
		if(childrenRenderers == null)
			return;
		StopAllCoroutines();
		colorLevel = 0;
		Color co = childrenRenderers[0].material.color;
		Color shellCo = shellRenderer.material.color;
		foreach(MeshRenderer arrow in childrenRenderers)
		{
			arrow.material.color = new Color(co.r,co.g,co.b,0);
		}
		shellRenderer.material.color = new Color(shellCo.r,shellCo.g,shellCo.b,0); 

	}
}
