/*
 * Applies one scalepan command to the left or right pan of the Weigher on the owner or chosen
 * object. It can add or remove the target's rigidbody, clear the pan, or read its mass into
 * Weight, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("CustomActions")]
public class WeigherController : FsmStateAction 
{
	public FsmGameObject TargetGameObject;
	
	public FsmOwnerDefault Weigher;
	
	public FsmFloat Weight;
	
	private Weigher weigher;
	
	public enum SpActions
	{
		Add,
		Remove,
		Clear,
		GetWeight,
	}
	
	public enum TargetScalepan
	{
		Left,
		Right
	}
	
	public SpActions currentAction;
	
	public TargetScalepan targetScalepan;
	
	public override void OnEnter()
	{
		weigher = Fsm.GetOwnerDefaultTarget(Weigher).GetComponent<Weigher>();
		// Starts with the left pan, so sp is assigned even if targetScalepan matches no case.
		Scalepan sp = weigher.SpLeft;
		switch(targetScalepan)
		{
		 	case TargetScalepan.Left:
				sp = weigher.SpLeft;
				break;
			
			case TargetScalepan.Right:
				sp = weigher.SpRight;
				break;
			
			default:
				break;
		}
		
		switch(currentAction)
		{
		 	case SpActions.Add:
				// Add and Remove need TargetGameObject to hold an object; Clear and GetWeight
				// ignore it.
				sp.AddWeight(TargetGameObject.Value.rigidbody);
				break;
			
			case SpActions.Remove:
				sp.RemoveWeight(TargetGameObject.Value.rigidbody);
				break;
			
			case SpActions.Clear:
				sp.ClearList();
				break;
			
			case SpActions.GetWeight:
				Weight.Value = sp.Mass;
				break;
			
			default:
				break;
		}
		
		Finish();
	}
}
