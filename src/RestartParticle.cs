using UnityEngine;

public class RestartParticle : MonoBehaviour {
		
	public ParticleSystem[] s;
	// Use this for initialization
	void Start () {
	
	}
	
	public void RestartPS ()
	{
		foreach (ParticleSystem p in s)
		{
			p.Clear();
			p.Play();
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
