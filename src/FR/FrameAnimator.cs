/*
 * Plays a legacy Animation from START_FRAME once ANIMATE is true and ANIM is set, then checks
 * every Update whether playback has passed END_FRAME or stopped. With ANIMATION_NAME set, only
 * that clip is driven; otherwise every state of the Animation is. When it finishes, it either
 * stops playback or, with WITH_PAUSE, freezes speed at 0. It then calls END_FUCTION and destroys
 * its own GameObject, so each instance runs a single pass. ActionPair just holds a script name and
 * a method name.
 */
using System;
using UnityEngine;

namespace FR
{
  public struct ActionPair
  {
    string script;
    string method;

    public ActionPair(string _script, string _action)
    {
      this.method = _action;
      this.script = _script;
    }

    public string Script
    {
      get{ return this.script; }
      set{ this.script = value; }
    }
    
    public string Method
    {
      get{ return this.method; }
      set{ this.method = value; }
    }
  }
}

public class FrameAnimator : MonoBehaviour
{
  public System.Action END_FUCTION = () => {};
	const string GAME_OBJECT_NAME = "AnimationListener";
  /// <summary>
  /// Roughly 1/30 s, so frame 15 maps to 0.5 s.
  /// </summary>
  public const float FRAME_TO_TIME = 0.033333335f;

  private Animation anim;
  private string animation_name;
  [SerializeField] private int start_frame = 0;
	[SerializeField] private int end_frame = 1;
  [SerializeField] private bool animate = false;

  /// <summary>
  /// This flag tells the first active Update, which starts playback, from later ones, which check
  /// for the end; ProcessingEnd clears it.
  /// </summary>
  private bool playing = false;
  private bool withPause = false;

  public Animation ANIM
  {
    get{ return this.anim; }
    set{ this.anim = value; }
  }

  public string ANIMATION_NAME
  {
    get{ return this.animation_name; }
    set{ this.animation_name = value; }
  }

  public int START_FRAME
  {
    get{ return this.start_frame; }
    set{ this.start_frame = value; }
  }

  public int END_FRAME
  {
    get{ return this.end_frame; }
    set{ this.end_frame = value; }
  }

  public bool ANIMATE
  {
    get{ return this.animate; }
    set{ this.animate = value; }
  }

  public bool WITH_PAUSE
  {
    get{ return this.withPause; }
    set{ this.withPause = value; }
  }

	private void Start()
	{
    this.gameObject.name = GAME_OBJECT_NAME;
    Debug.Log("START ANIMATION_LISTENER");
	}

  private void Update()
  {
    Processing();
  }

	private int GetFrameNumberByTime(AnimationState state)
	{
		// This rounds to the nearest frame; for example, 0.51 s divided by 0.0333 gives 15.3,
		// which rounds to frame 15.
		return Mathf.RoundToInt(state.time / FRAME_TO_TIME);
	}
	
	private float FrameToTime(int frame)
	{
		return frame * FRAME_TO_TIME;
	}

  private void Processing()
  {
    if (animate && ANIM != null)
    {
      if (ANIMATION_NAME != null)
      {
        if (!playing)
        {
          // The time is set before Play so playback begins at START_FRAME rather than at the clip
          // start. Speed returns to 1 in case an earlier pause left it at 0.
          ANIM[ANIMATION_NAME].time = FrameToTime(START_FRAME);
          ANIM[ANIMATION_NAME].speed = 1;
          ANIM.Play(ANIMATION_NAME);
          playing = true;
        }
        else if (ANIM[ANIMATION_NAME].time > FrameToTime(END_FRAME) || !ANIM.IsPlaying(ANIMATION_NAME))
        {
          // This ends once the time passes END_FRAME (END_FRAME 30 gives 1.0 s) or once the clip
          // is no longer playing.
          AnimationStop(ANIM, ANIMATION_NAME);
        }
      }
      else
      {
        if (!playing)
        {
          AnimationPlay(ANIM);
        }
        else
        {
          // The first state past END_FRAME, or the whole Animation stopping, ends processing. The
          // break keeps AnimationStop and END_FUCTION from running again for later states.
          foreach(AnimationState state in ANIM)
          {
            if (state.time > FrameToTime(END_FRAME) || !ANIM.isPlaying)
            {
              Debug.Log("HERE");
              AnimationStop(ANIM);
              break;
            }
          }
        }
      }
    }
  }

  private void ProcessingEnd()
  {
    Debug.Log("ProcessingEnd");
    animate = false;
    playing = false;
    // The callback runs before Destroy is requested, while the object still exists.
    END_FUCTION.Invoke();
    Destroy(this.gameObject);
  }

  private void AnimationStop(Animation _animation)
  {
    Debug.Log("AnimatuionStop");
    // Pausing sets every state's speed to 0, so the pose holds where it is, instead of calling
    // Stop.
    if (withPause)
    {
      foreach(AnimationState state in _animation)
      {
        state.speed = 0;
      }
    }
    else
      _animation.Stop();

    ProcessingEnd();
  }

  private void AnimationStop(Animation _animation, string animationName)
  {
    Debug.Log("AnimatuionStop withNAme");
    if (withPause)
    {
      _animation[animationName].speed = 0;
    }
    else
      _animation.Stop(animationName);

    ProcessingEnd();
  }

  private void AnimationPlay(Animation _animation)
  {
    Debug.Log("AnimationPlay");
    // If something is already playing, every state is rewound to START_FRAME at normal speed.
    // Otherwise the times are set first and Play starts the default clip.
    if (_animation.isPlaying)
    {
      Debug.Log("Animation Is Playing");
      foreach(AnimationState state in _animation)
      {
        state.time = FrameToTime(START_FRAME);
        state.speed = 1;
      }
    }
    else
    {
      foreach(AnimationState state in _animation)
      {
        state.time = FrameToTime(START_FRAME);
      }
      _animation.Play();
    }

    playing = true;
  }

  private void AnimationPlay(Animation _animation, string animationName)
  {
    Debug.Log("AnimationPlay with Name");
    if (_animation.IsPlaying(animationName))
    {
    }
  }
}
