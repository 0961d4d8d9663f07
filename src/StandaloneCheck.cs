/*
 * Raises one event when running as a Windows, macOS or Linux desktop player and another on every
 * other platform, including the editor, then finishes.
 */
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
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
            Fsm.Event(OnStandalone);
        else
            Fsm.Event(OnNonStandalone);
        Finish();
    }

}
