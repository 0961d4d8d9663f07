/*
 * PlayMaker action dividing two integers as floats, so 7 and 2 give 3.5 instead of 3, then
 * finishing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("LeverActions")]
public class DivIntToInt_Float : FsmStateAction
{
	public FsmInt dividend;
	public FsmInt divisor;
	public FsmFloat result;
	
	public override void OnEnter()
	{
		result.Value =  (float)dividend.Value/(float)divisor.Value;
		Finish();
	}
}
