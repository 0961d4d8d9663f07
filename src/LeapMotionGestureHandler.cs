/*
 * Turns completed Leap Motion swipe gestures into OnLeftSwipe and OnRightSwipe calls. The
 * listener's OnFrame callback, driven by the Leap controller, only sets flags. Update then
 * consumes the flags and invokes the actions inside Unity's frame loop. Several swipes in the same
 * direction between two Updates collapse into one call, and the controller is disposed in
 * OnDestroy.
 */
using System;
using Leap;
using UnityEngine;

public class LeapMotionGestureHandler : MonoBehaviour
{
	protected bool leftSwipeEvent = false;
	protected bool rightSwipeEvent = false;

	

	public Action OnLeftSwipe = () => { };
	public Action OnRightSwipe = () => { };

	private Controller controller;



	private LeapControllerListener leapListener;


	private class LeapControllerListener : Listener
	{
		private LeapMotionGestureHandler leapMotionGestureHandler;

		public LeapControllerListener(LeapMotionGestureHandler gestureHandler)
		{
			leapMotionGestureHandler = gestureHandler;
		}

		public override void OnFrame(Controller controller)
		{
			Frame frame = controller.Frame();

			GestureList gestures = frame.Gestures();
			if (!gestures.IsEmpty)
			{
				foreach (Gesture gesture in gestures)
				{
					if (gesture.Type == Gesture.GestureType.TYPE_SWIPE)
					{
						SwipeGesture swipeGesture = new SwipeGesture(gesture);

						// Only finished swipes count, so one movement gives one event rather than
						// one per tracking frame.
						if (swipeGesture.State == Gesture.GestureState.STATE_STOP)
						{
							// The sign of the x direction decides the side; a direction of exactly
							// zero counts as a right swipe.
							if (swipeGesture.Direction.x < 0)
							{
								leapMotionGestureHandler.leftSwipeEvent = true;
							}
							else
							{
								leapMotionGestureHandler.rightSwipeEvent = true;
							}
						}
					}
				}
			}
		}
	}


	public LeapMotionGestureHandler()
	{
	}



	
	//------------------------------------------
	//Unity methods
	//------------------------------------------

	#region Unity methods
	// Use this for initialization
	void Awake()
	{
		leapListener = new LeapControllerListener(this);
		// Created in Awake, so the controller exists before any Update and must be disposed with
		// the component.
		controller = new Controller(leapListener);
		controller.EnableGesture(Gesture.GestureType.TYPE_SWIPE);
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (leftSwipeEvent)
		{
			// The flag is cleared before the action runs, so a swipe reported during the call is
			// kept for the next frame.
			leftSwipeEvent = false;
			OnLeftSwipe();
		}

		if (rightSwipeEvent)
		{
			rightSwipeEvent = false;
			OnRightSwipe();
		}

	}

	void OnDestroy()
	{
		controller.Dispose();
	}
	#endregion
}
