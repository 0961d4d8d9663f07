/*
 * PlayMaker action that copies the dosimeter's dozimetrValue into an FSM integer on state entry.
 * When everyFrame is set, it copies the value again on every update.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Custom")]
// экшн ф-ция для вывода значения обычного дозиметра в глобальнуюю переменную
public class PullingValuesL09_17 : FsmStateAction
{
    private DozimetrLogic dozimetrLogicObject;
  
	public FsmInt valueNormalDozimetr;
    public FsmGameObject dozimetrFSM;
    public bool everyFrame;

    public override void OnEnter()
    {
        if (dozimetrFSM.IsNone)
        {
            Finish();
            return;
        }
        dozimetrLogicObject = dozimetrFSM.Value.GetComponent<DozimetrLogic>();
        valueNormalDozimetr.Value = dozimetrLogicObject.dozimetrValue;


        if (!everyFrame)
        {
            Finish();
        }
    }

    public override void OnUpdate()
    {
        // Relies on the component fetched in OnEnter; it runs only when OnEnter did not finish the
        // action.
        valueNormalDozimetr.Value = dozimetrLogicObject.dozimetrValue;
    }
}
