/*
 * PlayMaker state action that, on entering its state, forwards the chosen command to the
 * L0703_Main singleton.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("L0703")]
public class L0703_Actions : FsmStateAction 
{
	public enum ActionList
	{
		StartMeasure,
		StopMeasure,
		PauseMeasure,
		ClearCurrentMeasure,
		CreateMeasure,
		TimeIsUp,
		
	}
	
	public ActionList action;
	
	public override void OnEnter()
	{
		L0703_Main main = L0703_Main.instance;
		switch(action)
		{
			case ActionList.StartMeasure:
				main.StartMeasure();
				break;
			case ActionList.StopMeasure:
				main.StopMeasure();
				break;
			case ActionList.ClearCurrentMeasure:
				main.ClearCurrentMeasure();
				break;
			case ActionList.CreateMeasure:
				main.CreateMeasure();
				break;
			case ActionList.TimeIsUp:
				main.TimeIsUp();
				break;
		}
		
		// Finish is called for every choice, so the state never waits on the measurement and the
		// machine moves on in the same step.
		Finish();
	}
}
