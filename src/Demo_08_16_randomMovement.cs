using UnityEngine;

public class Demo_08_16_randomMovement : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
