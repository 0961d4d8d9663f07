using UnityEngine;

public class EmissionController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Em(int count)
	{
		 particleSystem.Emit ( count );
	}
}
