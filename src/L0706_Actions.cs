/*
 * On entering its state, runs one chosen operation: resume or pause the animation on L0706_Main,
 * or copy the rate cursor's value into an FSM float. It then finishes immediately.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

///<type>Action</type> 
///<description>
/// Действия для 7 Урока 6 задачи
/// </description>
[ActionCategory("L0706")]
public class L0706_Actions: FsmStateAction
{
    public enum Actions
    {
        AnimationResume,
        AnimationPause,
        GetRateValue,
    }

    public L0706_Main MAIN;

    public RateCursorController cursorController;

    public FsmFloat cursorValue;


    public Actions currentAction;

    public override void OnEnter()
    {
        switch (currentAction)
        {
            case Actions.AnimationResume:
                MAIN.AnimationResume();
                break;
            case Actions.AnimationPause:
                MAIN.AnimationPause(0);
                break;

            case Actions.GetRateValue:
                GetRateValue();
                break;

        }
        Finish();
    }

    private void GetRateValue()
    {
        // Without a cursor controller, the float keeps its previous value.
        if (cursorController != null)
        {
            cursorValue.Value = cursorController.RateValue;
        }
    }

}
