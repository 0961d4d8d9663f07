/*
 * Copies the scalepan's current mass into a PlayMaker float once on entry, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("L0705")]
public class L0705_GetWeight : FsmStateAction 
{
	
	[RequiredField]
	public Scalepan scalepan;
	
	public FsmFloat mass;
	
	public override void OnEnter()
	{
		mass.Value = scalepan.Mass;
		Finish();
	}
}
