/*
 * Invokes action once per collision or trigger entry whose other object is listed in
 * targetObjects.
 */
using UnityEngine;

public class CheckCollision : MonoBehaviour {

	public delegate void Action();
	
	public Action action;

	public Transform[] targetObjects;

	// Use this for initialization
	void Start () {
	
	}

	void OnCollisionEnter(Collision collision) {
		foreach (Transform t in targetObjects) {
			// A null entry or a throwing action is caught and ignored, and the scan moves on to
			// the next target.
			try {
				if (t.gameObject == collision.gameObject) {
					action();
                    break;
				}
			}
			catch {}
		}
	}
	
	void  OnTriggerEnter(Collider other) {
        foreach (Transform t in targetObjects)
        {
            try
            {
				if (other.gameObject == t.gameObject) {
						action();
                        break;
                }

            }
            catch { }
        }
	}

	// Update is called once per frame
	void Update () {
	
	}
}
