/*
 * On trigger contact, reads the entering object's number, adds step and sends Respawn, so the
 * label restarts with the larger value; e.g. 30 becomes 40.
 */
using UnityEngine;

public class spresp : MonoBehaviour 
{
	public int step = 10;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		// The entering object needs a numbers component.
		int num = other.GetComponent<numbers>().GetNumber() + step;
		other.gameObject.SendMessage("Respawn",num, SendMessageOptions.DontRequireReceiver);
	}
}
