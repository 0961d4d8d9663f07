/*
 * PlayMaker action that stores an integer times a float into result when its state is entered,
 * then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("LeverActions")]
public class MultiplyIntToFloat : FsmStateAction
{

    public FsmInt firstMultiplier;
    public FsmFloat secondMultiplier;
    public FsmFloat result;

    public override void OnEnter()
    {

        result.Value = firstMultiplier.Value * secondMultiplier.Value;
        Finish();

    }
}
