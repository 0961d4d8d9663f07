/*
 * Calls callBacks when another collider hits this object's collider. Unity sends collision
 * messages to disabled scripts too, so the component checks enabled itself; with
 * DisableEventAfterExecution it switches itself off after it fires.
 */
using System;
using UnityEngine;

public class EVOnCollision : MonoBehaviour {
	public Action callBacks;
	public bool DisableEventAfterExecution;

	void OnCollisionEnter (Collision collision) {
		if (!enabled || callBacks == null)
			return;
		callBacks();
		if (DisableEventAfterExecution)
			enabled = false;
	}
}
