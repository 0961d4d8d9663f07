using UnityEngine;

public class Demo_08_05_dwater : MonoBehaviour {
	
	public ParticleEmitter s;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void turnofs ()
	{
		s.maxEnergy = 0f;
	}
	
	void turnon ()
	{
		s.maxEnergy = 0.7f;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
