/*
 * Walks the int CustomArray in TargetArray one step per entry. Typical order: Reset, then
 * IsComplete sending OnNext or OnEnd, then GetCurrent into Storage, then Next, back to IsComplete.
 * The list must already exist; nothing is created here.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Arrays")]
public class ArrayIteratorInt : FsmStateAction
{
  public FsmObject TargetArray;
  public enum ActionsType {
    Reset,
    Next,
    GetCurrent,
    IsComplete
  }
  public ActionsType CurrentAction;
  public FsmInt Storage;
  public FsmEvent OnNext;
  public FsmEvent OnEnd;

  CustomArray<int> array;

  public override void OnEnter()
  {
    array = TargetArray.Value as CustomArray<int>;
    switch (CurrentAction) {
      case ActionsType.Reset:
        array.ResetIter();
        break;
      case ActionsType.IsComplete:
        if (!array.IsComplete())
          Fsm.Event(OnNext);
        else
          Fsm.Event(OnEnd);
        break;
      case ActionsType.GetCurrent:
        Storage.Value = array.GetCurrent();
        break;
      case ActionsType.Next:
        array.Next();
        break;
      default:
        break;
    }
    Finish();
  }
}
