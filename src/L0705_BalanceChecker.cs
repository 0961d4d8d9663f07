/*
 * Checks the weigher on entry and again every frame while its state is active, sending the
 * balanced or unbalanced event each time. Because OnEnter also checks, the state can leave on its
 * first frame. It never calls Finish, so it keeps checking until an event causes a transition.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Script for action in PlayMaker
/// </summary>
[ActionCategory("L0705")]
public class L0705_BalanceChecker : FsmStateAction {
	
	/// <summary>
	/// Weigher that need for balance checking
	/// </summary>
	public Weigher weigher;
	
	/// <summary>
	/// Event that will be send if scalepans is balanced
	/// </summary>
	public FsmEvent EventOnBalanced;
	
	/// <summary>
	/// Event that will be send if not balanced
	/// </summary>
	public FsmEvent EventOnDisbalance;
	
	public override void OnEnter()
	{
		MainAction();
	}
	
	public override void OnUpdate()
	{
		MainAction();
	}
	
	private void MainAction () {
		if(weigher.IsBalanced())
		{
			Fsm.Event(EventOnBalanced );
		}else
		{
			Fsm.Event(EventOnDisbalance );
		}
	}
}
