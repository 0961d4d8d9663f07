/*
 * Advances through the string CustomArray in TargetArray. Loop it as Reset, IsComplete (OnNext
 * while the cursor is inside the list, OnEnd past the last item), GetCurrent into Storage, then
 * Next. Unlike the builder, it never creates the list.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Arrays")]
public class ArrayIteratorString : FsmStateAction
{
  public FsmObject TargetArray;
  public enum ActionsType {
    Reset,
    Next,
    GetCurrent,
    IsComplete
  }
  public ActionsType CurrentAction;
  public FsmString Storage;
  public FsmEvent OnNext;
  public FsmEvent OnEnd;

  CustomArray<string> array;

  public override void OnEnter()
  {
    array = TargetArray.Value as CustomArray<string>;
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
