/*
 * Writes the weigher's overload state into IsOverload on entry and every frame while the state is
 * active. It never finishes, so events or other actions must leave the state.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("L0705")]
public class L0705_OverloadChecker : FsmStateAction {
	
	[RequiredField]
	public Weigher weigher;
	
	[RequiredField]
	public FsmBool IsOverload;
	
	public override void OnEnter()
	{
		IsOverload.Value = weigher.IsOverload();
	}
	
	public override void OnUpdate()
	{
		IsOverload.Value = weigher.IsOverload();
	}
}
