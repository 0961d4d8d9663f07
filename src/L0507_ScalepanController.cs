/*
 * PlayMaker action that adds or removes the rigidbody of the object held in gObj on one fixed
 * scalepan, or clears that pan, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("L0705")]
public class L0507_ScalepanController : FsmStateAction 
{
	public enum SpActions
	{
		Add,
		Remove,
		Clear
	}
	
	public Scalepan scalepan;
	public FsmGameObject gObj;
	public SpActions currentAction;
	
	public override void OnEnter()
	{
		switch(currentAction)
		{
		 	case SpActions.Add:
				// Add and Remove need gObj to hold an object; Clear ignores it.
				scalepan.AddWeight(gObj.Value.rigidbody);
				break;
			
			case SpActions.Remove:
				scalepan.RemoveWeight(gObj.Value.rigidbody);
				break;
			
			case SpActions.Clear:
				scalepan.ClearList();
				break;
			
			default:
				break;
		}
		
		Finish();
	}
}
