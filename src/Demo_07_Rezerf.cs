/*
 * Keeps the particle flows silent until StartScene turns emission on. NextStage advances the
 * ObjectSwitcher that Start finds on the same object.
 */
using UnityEngine;

public class Demo_07_Rezerf : Demo {
    public ParticleSystem[] pflow;

    ObjectSwitcher scene;
	// Use this for initialization
	void Start () {
        foreach (var pfl in pflow)
	    {
	        pfl.enableEmission = false;
	    }
        scene = this.gameObject.GetComponent<ObjectSwitcher>();
	}

    public void StartScene()
    {
        foreach (var pfl in pflow)
        {
            pfl.enableEmission = true;
        }
    }

    public void NextStage()
    {
        scene.ActivateNext();
    }
}
