using UnityEngine;

/// <summary>
/// Сценарий для анимации далй.
/// </summary>
public class Demo_07_AC : Demo {
	
	public ParticleEmitter s;
	public ParticleSystem p;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
    {
		p.enableEmission = false;
		s.emit = false;
	}
	
	/// <summary>
	/// Activates the smoke.
	/// </summary>
	void activateSmoke ()
	{
		s.Emit( 1000 );
		p.enableEmission = true;
	}

	/// <summary>
	/// Deactivates the smoke.
	/// </summary>
	void deactivateSmoke ()
	{
		p.enableEmission = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

	public void StartScene ()
	{
			animation.Play();
	}

}
