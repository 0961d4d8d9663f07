using UnityEngine;

public class mouse : MonoBehaviour {

	public mouse ()
	{
		
	}	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDrag()
	{
		Debug.Log("Drag ended!");
	}

	void OnMouseUp()
	{
		Debug.Log("Drag ended!");
	}
}
