using HutongGames.PlayMaker;
using UnityEngine;

///<type>Action</type> 
///<description>Определение работы в стендалоне</description>
[ActionCategory("Standalone")]
public class StandaloneCheck : FsmStateAction
{
    public FsmEvent OnStandalone;
    public FsmEvent OnNonStandalone;

    public override void OnEnter()
    {
        Fsm.Event(OnNonStandalone);
        Finish();
    }

}
