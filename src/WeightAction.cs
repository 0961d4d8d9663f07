/*
 * Calls AddWeight or RemoveWeight on the given Weight, as actionType selects, once per state
 * entry, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("CustomActions")]
public class WeightAction : FsmStateAction 
{
	public enum ActionType
	{
		Add,
		Remove
	}
	
	public Weight weight;
	public ActionType actionType;
	
	public override void OnEnter () 
	{			
		switch (actionType)
		{
			case ActionType.Add:
				weight.AddWeight();
			break;
			case ActionType.Remove:
				weight.RemoveWeight();
			break;
		}
		
		Finish();
	}
}
