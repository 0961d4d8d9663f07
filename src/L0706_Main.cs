/*
 * Pausing freezes every animation state and sends WaitingEvent to the PlayMaker FSM if one is
 * assigned; resuming restores speed 1 if a clip is still playing, otherwise it starts the default
 * clip.
 */
using UnityEngine;

public class L0706_Main : MonoBehaviour 
{
	/// <summary>
	/// Аниматор, который будет управлять остановкой и подачей трубы.
	/// </summary>
	public PlayMakerFSM fsm;

	public void AnimationPause(int itsFinish)
	{
		foreach(AnimationState state in animation)
		{
			state.speed = 0;
		}
		
		if(fsm != null)
		{
			fsm.SendEvent("WaitingEvent");
		}
	}

	public void AnimationResume()
	{
		if(animation.isPlaying)
		{
			foreach(AnimationState state in animation)
			{
				state.speed = 1;
			}
		}
		else
		{
			animation.Play();
		}
	}


	void Start() 
	{
		
	}

	void Update() 
	{
		
	}
}
