/*
 * Moves the cursor of the GameObject CustomArray in TargetArray. A loop runs Reset, then
 * IsComplete, which fires OnNext while items remain and OnEnd after the last. It then runs
 * GetCurrent into Storage and Next. No list is made here, so a builder must have stored one first.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Arrays")]
public class ArrayIteratorGO : FsmStateAction {
  public FsmObject TargetArray;
  public enum ActionsType {
    Reset,
    Next,
    GetCurrent,
    IsComplete
  }
  public ActionsType CurrentAction;
  public FsmGameObject Storage;
  public FsmEvent OnNext;
  public FsmEvent OnEnd;

  CustomArray<GameObject> array;

  public override void OnEnter() {
    array = TargetArray.Value as CustomArray<GameObject>;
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
