/*
 * Polls the local rotation each frame and reports each change to onLocalRotationChange, along with
 * the rotation recorded at Start.
 */
using UnityEngine;
using System;

public class ChangeTransformDelegate : MonoBehaviour {

	public Action<Quaternion, Quaternion> onLocalRotationChange = (init, current) => {};

	private Quaternion initLocalRotation;

	private Quaternion oldLocalRotation;
	
	// Use this for initialization
	void Start () {
		initLocalRotation = transform.localRotation;
		oldLocalRotation = transform.localRotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.localRotation != oldLocalRotation) {
			onLocalRotationChange(initLocalRotation, transform.localRotation);
            oldLocalRotation = transform.localRotation;
		}
	}
}
