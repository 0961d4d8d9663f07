/*
 * Calls the assigned action with the matching object when one of targetObjects collides with this
 * object or enters its trigger. After a successful call the search stops; an exception from the
 * call is caught and ignored, and the search continues.
 */
using UnityEngine;

public class L0705_ActionOnCollision : MonoBehaviour {
	
	public delegate void Action(GameObject targetObj);
	
	/// <summary>
	/// Assigned from code (by L0705_SpaunObject on the same object); while it is null, every call
	/// throws and is caught, so matches have no effect.
	/// </summary>
	public Action action;
	
	public Transform[] targetObjects;
	
	// Use this for initialization
	void Start ()  {
	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		foreach(Transform trans in targetObjects)
		{
			if(trans.gameObject == collision.gameObject)
			{
				Debug.Log("OnCollis");
				try
				{
					action(trans.gameObject);
					break;
				}catch
				{
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		foreach(Transform trans in targetObjects)
		{
			if(other.gameObject == trans.gameObject)
			{
				try
			{
				Debug.Log("OnTrig" + gameObject.name);
				action(trans.gameObject);
				break;
			}catch
			{
			}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
