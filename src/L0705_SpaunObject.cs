/*
 * Tracks copies it makes of a source object at its own position (each target object that touches
 * it, as L0705_ActionOnCollision on the same object reports), so their total mass can be read and
 * all of them removed at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class L0705_SpaunObject : MonoBehaviour {
	
	private List<GameObject> spauned = new List<GameObject>();

	// Use this for initialization
	void Start () {
		GetComponent<L0705_ActionOnCollision>().action = SpaunGameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void SpaunGameObject(GameObject gameObj)
	{
		// The copy takes this object's position but the source's rotation, and is placed under
		// this object's parent.
		GameObject obj = (GameObject)GameObject.Instantiate(gameObj, gameObject.transform.position, gameObj.transform.rotation);
		obj.transform.parent = gameObject.transform.parent;
		Destroy(obj.GetComponent<MarkerObject>());
		// The copy loses its MarkerObject and becomes non-kinematic, so physics moves it.
		obj.rigidbody.isKinematic = false;
		
		spauned.Add(obj);
	}
	
	public float GetMass()
	{
		float mass = 0;
		foreach(GameObject obj in spauned)
		{
			mass += obj.rigidbody.mass;
		}
		
		return mass;
	}
	
	public void ClearList()
	{
		foreach(GameObject obj in spauned)
		{
			// Destroy takes effect at the end of the frame; clearing the list right after leaves
			// these pending removals in place.
			Destroy(obj);
		}
		
		spauned.Clear();
	}
}
