/*
 * Waits TimeToSet seconds after start, sets the Rigidbody's isKinematic to Kinematic, then removes
 * only this component.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class SetKinematicAfterTime : MonoBehaviour {
	
	public float TimeToSet;
	public bool Kinematic = true;

    float startTime;

    IEnumerator Start()
    {

        yield return new WaitForSeconds(TimeToSet);

        rigidbody.isKinematic = Kinematic;

        Destroy(this);

        yield return null;
    }

}
