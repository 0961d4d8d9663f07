/*
 * PlayMaker action: on state entry, stores the mean of the three float inputs in result, then
 * finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Custom")]
public class AverageValue : FsmStateAction
{
	public FsmFloat value1;
	public FsmFloat value2;
	public FsmFloat value3;
	public FsmFloat result;

	public override void OnEnter()
	{
		result.Value = ((value1.Value + value2.Value + value3.Value) / 3);
		Finish();
	}
}
