/*
 * Reveals the children of water one at a time, waterSpeed seconds apart, while the emitter runs.
 * It then zeroes the emitter and sets the logic's ready flag so the next stage may proceed.
 */
using UnityEngine;
using System.Collections;

public class Water_Dynamic : MonoBehaviour 
{
	public Demo_08_05_logic k;
    public ParticleEmitter s;

    int index;
	float baseEmission;
	
	public Transform water;
	public float waterSpeed = 0.1f;

	public void setWater (Transform newWater)
	{
		water = newWater;
}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	    // The scene's maxEnergy is saved and zeroed, so the emitter stays silent until StartWater
	    // restores it.
	    baseEmission = s.maxEnergy;
		s.maxEnergy = 0;
	}

	/// <summary>
	/// Hides the water.
	/// </summary>
	public void HideWater ()
	{
		foreach (Transform t in water )
			{
				if (t.GetComponent <MeshRenderer>())
				{
					t.renderer.enabled = false;	
				}
			}
	}
	
	/// <summary>
	/// Starts the water.
	/// </summary>
	public IEnumerator StartWater ()
	{
	    
		k.ready = false;
		index = 0;
		s.maxEnergy = baseEmission;
		StartCoroutine ("DoSomething", waterSpeed);
	
		// The body has already run and started DoSomething; no iterator is handed back.
		return null;
	}
	
	IEnumerator DoSomething ()
	{
		while (true)
		{
        water.gameObject.transform.GetChild(index).renderer.enabled = true;
		index++;
		if(index >= water.gameObject.transform.childCount)
		{
			s.maxEnergy = 0f;
			k.ready = true;
			break;
		}
		yield return new WaitForSeconds ( waterSpeed );
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
