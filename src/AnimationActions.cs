/*
 * Plays a named clip on a target object, either from its current start or between two frames, then
 * raises PlayMaker events when the clip finishes or fails. OnEnter asks the base class which
 * options are chosen and runs the handler for each one by its index in options. Both handlers wait
 * for the end by running polling coroutines on a DummyForCoroutines component that they add to the
 * animated object. finishEvent fires either right after Play, when finishAfterStart is set, or
 * when the polling coroutine reports the end. Frame numbers and clip times convert at a fixed 1/30
 * second per frame.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[HutongGames.PlayMaker.ActionCategory("NEW GUI")]
public class AnimationActions : ParentActions
{
	/// <summary>
	/// Seconds per frame, which is 1/30 as a float: frame 30 maps to 1.0 s, and 0.5 s maps back to
	/// frame 15.
	/// </summary>
	public const float FRAME_TO_TIME = 0.033333335f;

	#region Fields
	[HutongGames.PlayMaker.RequiredField]
	[HutongGames.PlayMaker.CheckForComponent(typeof(UnityEngine.Animation))]
	[HutongGames.PlayMaker.Tooltip("Game Object to play the animation on.")]
	public HutongGames.PlayMaker.FsmOwnerDefault gameObject;

	[HutongGames.PlayMaker.UIHint(HutongGames.PlayMaker.UIHint.Animation)]
	[HutongGames.PlayMaker.Tooltip("The name of the animation to play.")]
	public HutongGames.PlayMaker.FsmString animName;
	
	public HutongGames.PlayMaker.FsmEvent finishEvent;
	public HutongGames.PlayMaker.FsmEvent animationErrorEvent;	
	
	public HutongGames.PlayMaker.FsmBool finishAfterStart;
	
	public HutongGames.PlayMaker.FsmFloat delay;	
	
	public HutongGames.PlayMaker.FsmInt startFrame;
	public HutongGames.PlayMaker.FsmInt endFrame;
	#endregion
	
	#region TextsUI
	/// <summary>
	/// Option names in the order that the base class's chosen indexes refer to, so reordering this
	/// array changes which handler an index runs.
	/// </summary>
	private string[] options;    
    /// <summary>
    /// Maps each option name to an OptionInfo that lists the fields that option uses;
    /// PlayAnimationByFrame lists startFrame and endFrame.
    /// </summary>
    private Dictionary<string, OptionInfo> optionsInfo;
	#endregion
	
    public AnimationActions()
    {
        options = new string[]{ "PlayAnimation",
                                "PlayAnimationByFrame"};

        Dictionary<string, OptionInfo> infos = new Dictionary<string, OptionInfo>();
        infos.Add("PlayAnimation", new OptionInfo("PlayAnimation", new string[0]));
		infos.Add("PlayAnimationByFrame", new OptionInfo("PlayAnimationByFrame", new string[]{"startFrame", "endFrame"}));

        optionsInfo = infos;
    }
    public override void OnEnter()
    {
        // Every chosen option runs in array order, so choosing both starts two plays of the same
        // clip.
        foreach (int index in GetChoicedIndexes())
        {
            string option = options[index];
            if (option == "PlayAnimation")
            	PlayAnimationOnEnter();
            if (option == "PlayAnimationByFrame") 
            	PlayAnimationByFrameOnEnter();
        }
    }
    
    public override void OnUpdate()
    {
    	foreach (int index in GetChoicedIndexes())
        {
            string option = options[index];
            if (option == "PlayAnimation")
            {
            }
        }
    }

	#region actionPlayMaker
	private void PlayAnimationByFrameOnEnter()
	{
		/// checks on input variables
		if (gameObject.GameObject.IsNone) return; 
		if (animName.IsNone) return;
        
		/// finds animation by name and checks it out
		GameObject animSource = Fsm.GetOwnerDefaultTarget(this.gameObject);
        string _animName = this.animName.Value;
		// An unknown clip name raises animationErrorEvent and stops before any component is added
		// or any speed is changed.
		if (animSource.animation[_animName] == null) { 
			this.Fsm.Event(animationErrorEvent); 
			return; 
		}
		
		// Each call adds a fresh DummyForCoroutines that hosts the coroutines of this one play.
		DummyForCoroutines dum = animSource.AddComponent<DummyForCoroutines>();
		
		/// gets animation state and sets setups it
		int _startFrame = this.startFrame.Value;
		int _endFrame = this.endFrame.Value;
		// The clip runs forward when startFrame is below endFrame and backward otherwise, so equal
		// frames also run backward; for example start 40 and end 10 give speed -1 and a start time
		// of 40/30 ≈ 1.333 s.
		if (_startFrame < _endFrame)
			animSource.animation[_animName].speed = 1;
		else
			animSource.animation[_animName].speed = -1;
		// The start time is set before Play so that playback begins at startFrame rather than at
		// zero.
		animSource.animation[_animName].time = this.FrameToTime(_startFrame);
		
		/// creates delegate and plays animation cycle
		Action onEnd = () => {
			if (!finishAfterStart.Value)
				Fsm.Event(finishEvent);
			animSource.animation.Stop(_animName);
			animSource.animation[_animName].speed = 1;
		};
		bool result = animSource.animation.Play(_animName);
		
		/// adds new delay
		dum.StartCoroutine(AnimationDelay(animSource, _animName, delay.Value));
		
		// AnimationDelay has already been started whatever Play returned; it holds the clip at
		// speed 0 for delay seconds, and the end-frame watcher started below simply keeps polling
		// through that pause.
		if (result == true) 
		{
			
			dum.StartCoroutine( CheckAnimationPlayingByFrame(animSource, _animName, onEnd, _endFrame) );
			if (finishAfterStart.Value)
				Fsm.Event(finishEvent);		
		}
		else
			this.Fsm.Event(animationErrorEvent);
	}
	
	/// <summary>
    /// Use this action to play an animation.
    /// </summary>
    private void PlayAnimationOnEnter()
    {
    	/// checks on input variables
    	if (gameObject.GameObject.IsNone) return; 
    	if (animName.IsNone) return;
        
        /// finds animation by name and checks it out
        GameObject animSource = Fsm.GetOwnerDefaultTarget(this.gameObject);
        string _animName = this.animName.Value;        
        if (animSource.animation[_animName] == null) { 
			this.Fsm.Event(animationErrorEvent); 
			return; 
		}
        
        bool result = animSource.animation.Play(_animName);

        if (result == true) 
		{
            // With finishAfterStart set, finishEvent is sent at once and no watcher coroutine or
            // component is created.
            if (finishAfterStart.Value)
                Fsm.Event(finishEvent);
            else
            {
                DummyForCoroutines dum = animSource.AddComponent<DummyForCoroutines>();
                dum.StartCoroutine( CheckAnimationPlaying(animSource, _animName, delegate { Fsm.Event(finishEvent); } ) );
            }
		}
        else
            this.Fsm.Event(animationErrorEvent);
    }
	#endregion

	#region Utils
	/// <summary>
	/// Checks on online animation playing
	/// </summary>
	/// <param name="animSource">
	/// Animation source.
	/// </param>
	/// <param name="_animName">
	/// Animation name.
	/// </param>
	/// <param name="executeOnFinish">
	/// Delegate to execute on post operations.
	/// </param>
	private IEnumerator CheckAnimationPlaying(GameObject animSource, string _animName, Action executeOnFinish)
    {
        // Polls once per frame until the clip stops playing; a clip that loops stays playing, so
        // the callback waits until something stops it.
        while (animSource.animation.IsPlaying(_animName)) 
			yield return new WaitForEndOfFrame();
        executeOnFinish();
    }	
	
	/// <summary>
    /// Checks on online animation playing and time
    /// </summary>
    /// <param name="animSource">
    /// Animation source.
    /// </param>
    /// <param name="_animName">
    /// Animation name.
    /// </param>
    /// <param name="executeOnFinish">
    /// Delegate to execute on post operations.
    /// </param>
    /// <param name="frame">
    /// End frame.
    /// </param>	
	private IEnumerator CheckAnimationPlayingByFrame(GameObject animSource, string _animName, Action executeOnFinish, int frame)
    {
        // Stops when the current frame is within one frame of the target, because time advances by
        // frame steps and seldom lands exactly on it; with target 10, a time of 0.36 s gives
        // round(10.8) = 11, a gap of 1, so the loop ends.
        while (Mathf.Abs (this.TimeToFrame(animSource.animation[_animName].time) - frame) > 1 ) 
            yield return new WaitForEndOfFrame();
        executeOnFinish();
    }
	
	/// <summary>
	/// After set delay passing, this method continues the animation with the base speed
	/// </summary>
	/// <param name="animSource">
	/// Animation source.
	/// </param>
	/// <param name="_animName">
	/// Animation name source.
	/// </param>
	/// <param name="delay">
	/// Delay in float.
	/// </param>
	private IEnumerator AnimationDelay(GameObject animSource, string _animName, float delay)
    {
    	// Saves the speed that was already set (+1 or -1) so that playing direction survives the
    	// pause.
    	float oldSpeed = animSource.animation[_animName].speed;
    	animSource.animation[_animName].speed = 0;
        yield return new WaitForSeconds(delay);
        animSource.animation[_animName].speed = oldSpeed;
    }		
	
	/// <summary>
	/// Gets the frame from animation state
	/// </summary>
	/// <returns>
	/// The frame.
	/// </returns>
	/// <param name='state'>
	/// State.
	/// </param>
	private int TimeToFrame(AnimationState state)
	{
		return Mathf.RoundToInt(state.time / FRAME_TO_TIME);
	}
	
	/// <summary>
	/// Gets the frame from time.
	/// </summary>
	/// <returns>
	/// The frame.
	/// </returns>
	/// <param name='time'>
	/// Time.
	/// </param>
	private int TimeToFrame(float time)
	{
		// Divides by seconds per frame and rounds: 0.5 s / (1/30) = 15.
		return Mathf.RoundToInt(time / FRAME_TO_TIME);
	}
	
	/// <summary>
	/// Gets the time from frame.
	/// </summary>
	/// <returns>
	/// The time.
	/// </returns>
	/// <param name='frame'>
	/// Frame.
	/// </param>
	private float FrameToTime(int frame)
	{
		// For example, frame 15 × 1/30 = 0.5 s.
		return frame * FRAME_TO_TIME;
	}
	#endregion
	
	#region OverrideMethods
	/// <summary>
	/// Returns the array built in the constructor itself, so any change a caller makes to it
	/// changes this action's options.
	/// </summary>
	public override string[] OPTIONS()
    {
        return options;
    }

    public override Dictionary<string, OptionInfo> OptionsInfos()
    {
        return optionsInfo;
    }
	#endregion
}
