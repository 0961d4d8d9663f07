/*
 * PlayMaker action storing dividend divided by divisor on state entry, then finishing; a zero
 * divisor gives infinity or NaN.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("LeverActions")]
public class DivFloatToFloat : FsmStateAction
{
    public FsmFloat dividend;
    public FsmFloat divisor;
	public FsmFloat result;

    public override void OnEnter()
    {
        result.Value = dividend.Value/divisor.Value;
        Finish();
    }
}
