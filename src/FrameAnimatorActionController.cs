/*
 * Plays an interval of frames by creating a new object that carries a FrameAnimator and handing it
 * the animation, the start and end frames, an optional clip name and the pause flag. Setting
 * ANIMATE comes last, after the end callback is attached. When the animator calls that callback,
 * the action either sends fsmEvent to fsm or finishes itself.
 */
using System;
using UnityEngine;

[HutongGames.PlayMaker.ActionCategory("Custom")]
public class FrameAnimatorActionController : HutongGames.PlayMaker.FsmStateAction {
	
	public enum Action {
		PlayAnimationFromInterval,
	}
	
	[HutongGames.PlayMaker.RequiredField]
	public Action currentAction;
	
	[HutongGames.PlayMaker.RequiredField]
	public Animation anim;
	
	[HutongGames.PlayMaker.RequiredField]
	public HutongGames.PlayMaker.FsmInt START_FRAME;
	
	[HutongGames.PlayMaker.RequiredField]
	public HutongGames.PlayMaker.FsmInt END_FRAME;
	public HutongGames.PlayMaker.FsmBool withPause;
	public HutongGames.PlayMaker.FsmEvent fsmEvent;
	public string animationName;
	public PlayMakerFSM fsm;

	public override void OnEnter() {
		
		switch (currentAction) {
			
			case Action.PlayAnimationFromInterval: this.PlayByInterval(); break;
		}
		
	}
	
	private void PlayByInterval() {
		
		// Each entry creates another new object and animator; nothing here removes them
		// afterwards.
		GameObject gameObject = new GameObject();
		FrameAnimator animator = gameObject.AddComponent<FrameAnimator>();
		animator.ANIM = anim;
		animator.START_FRAME = START_FRAME.Value;
		animator.END_FRAME = END_FRAME.Value;
		animator.END_FUCTION += () => {
			
			// When a target FSM and an event are both set, only the event is sent and this action
			// is not finished here.
			if (fsm != null && fsmEvent != null) fsm.SendEvent(fsmEvent.Name);
			else Finish();
		};
		
		// An empty name leaves the animator's own ANIMATION_NAME as it is.
		if (animationName != string.Empty) animator.ANIMATION_NAME = animationName;
		animator.WITH_PAUSE = withPause.Value;
		animator.ANIMATE = true;
	}
}
