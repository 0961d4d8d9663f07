using UnityEngine;

public class Demo_08_07_logic : Demo {

	
	public string iceTag;
	
	GameObject[] ice;
	
	public ParticleSystem[] ice_partic;
	public ParticleSystem[] fire_partic;
	public Material FireMtl, IceMtl;
	
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		ice = GameObject.FindGameObjectsWithTag ( iceTag);
		DisableFire ();
		DisableIce ();
	}
	
	/// <summary>
	/// Enables the ice.
	/// </summary>
	void EnableIce()
	{
		foreach (GameObject piece  in ice)
		{
			piece.renderer.material = IceMtl;
			piece.renderer.enabled = true;
		}
		
		SwitchParticle( true , ice_partic);
	}
	
	/// <summary>
	/// Disables the ice.
	/// </summary>
	void DisableIce()
	{
		SwitchParticle( false , ice_partic);
		
		foreach (GameObject piece in ice)
		{
			piece.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Enables the fire.
	/// </summary>
	void EnableFire()
	{
		DisableIce ();
		foreach (GameObject piece  in ice)
		{
			piece.renderer.material = FireMtl;
			piece.renderer.enabled = true;
		}
		
		SwitchParticle( true , fire_partic);
	}
	
	/// <summary>
	/// Disables the fire.
	/// </summary>
	void DisableFire()
	{
		SwitchParticle( false , fire_partic);
	}
	
	/// <summary>
	/// Switchs the particle.
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	/// <param name="particles">The particle systems.</param>
	void SwitchParticle(bool state, ParticleSystem[] particles)
	{
		foreach (ParticleSystem p in particles )
		{
			p.enableEmission = state;
		}
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
