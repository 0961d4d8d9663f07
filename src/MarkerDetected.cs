/*
 * Reads whether the marker at index MarkerNum in ARManager.MarkersPositions is detected. The
 * result is stored in storeResult, and trueEvent or falseEvent is raised to match. This happens
 * once on entry, or every frame while everyFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("CustomActions")]
public class MarkerDetected : FsmStateAction
{
	public FsmInt MarkerNum;	
	
	[Tooltip("Event to send if the GameObject is active.")]
	public FsmEvent trueEvent;
	
	[Tooltip("Event to send if the GameObject is NOT active.")]
	public FsmEvent falseEvent;
	
	[UIHint(UIHint.Variable)]
	[Tooltip("Store the result in a bool variable.")]		
	public FsmBool storeResult;
	
	public bool everyFrame;
		
	public override void Reset()
	{
		// The int converts into a new FsmInt, so marker 0 is checked by default.
		MarkerNum = 0;			
		trueEvent = null;
		falseEvent = null;
		storeResult = null;
		everyFrame = false;
	}			
	
	public override void OnEnter()
	{
		DoIsDetected();
		
		if (!everyFrame)
		{
			Finish();
		}
	}

	public override void OnUpdate()
	{
		DoIsDetected();
	}
	
	void DoIsDetected()
	{
		bool isDetected =  ARManager.MarkersPositions[MarkerNum.Value].IsDetected;
		storeResult.Value = isDetected;
		
		// An event is raised on every check, not only when detection changes.
		Fsm.Event(isDetected ? trueEvent : falseEvent);
	}
}
