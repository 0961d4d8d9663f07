/*
 * Calls callBacks when the object's collider is clicked. Unity sends OnMouseDown to disabled
 * scripts too, so the component checks enabled itself; with DisableEventAfterExecution it
 * switches itself off after it fires.
 */
using System;
using UnityEngine;

public class EVOnMouseDown : MonoBehaviour {
	public Action callBacks;
	public bool DisableEventAfterExecution;

	void OnMouseDown () {
		if (!enabled || callBacks == null)
			return;
		callBacks();
		if (DisableEventAfterExecution)
			enabled = false;
	}
}
