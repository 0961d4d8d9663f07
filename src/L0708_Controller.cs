/*
 * PlayMaker action that passes the command chosen in the inspector to the L0708_SceneController
 * singleton, then finishes straight away.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
[ActionCategory("L0708")]
public class L0708_Controller : FsmStateAction
{
    public Actions currentAction;
    public enum Actions
    {
        Start,
        Stop,
        ClearCurrentMeasures,
    }
    public override void OnEnter()
    {
        // Needs L0708_SceneController.instance to exist when the state is entered.
        switch(currentAction)
        {
            case Actions.Start:
                L0708_SceneController.instance.StartMeasure();
                break;
            case Actions.ClearCurrentMeasures:
                L0708_SceneController.instance.ClearCurrentMeasures();
                break;
            case Actions.Stop:
                L0708_SceneController.instance.StopMeasure();
                break;
        }
        Finish();
    }
}
