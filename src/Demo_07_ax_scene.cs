/*
 * Turns off automatic emission on the emitters at start. StartScene plays the clip named by
 * animName, and Pulse fires a burst from every emitter.
 */
using UnityEngine;

public class Demo_07_ax_scene : Demo {
    public ParticleEmitter[] emit;
    public string animName = "start";
    public string idleAnim = "idle";
	// Use this for initialization
	void Start () {
	    foreach (ParticleEmitter e in emit)
	    {
	        e.emit = false;
	    }
	}

    void PlayAnim(string name)
    {
        animation.Play(name);
    }

    void Pulse()
    {
        foreach (ParticleEmitter e in emit)
        {
            // Integer Random.Range excludes its upper bound, so each burst has 20 to 39 particles.
            e.Emit(Random.Range(20,40));
        }
    }

    public void StartScene()
    {
        animation.Play(animName);
    }
}
