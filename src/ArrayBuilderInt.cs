/*
 * Performs one edit chosen by CurrentAction on the int CustomArray in TargetArray, then finishes.
 * If TargetArray does not hold that list type, the cast yields null and the IsInit call throws.
 * The catch then stores a new empty list and the edit goes ahead on it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Arrays")]
public class ArrayBuilderInt : FsmStateAction
{
  [RequiredField]
  public FsmObject TargetArray;
  public enum ActionsType {
    Clear,
    Add,
    AddArray,
    RemoveAt,
    RemoveArrayAt
  }
  public ActionsType CurrentAction;
  public FsmInt Item;
  public FsmInt[] Items;
  public FsmInt RemoveIndex;
  public FsmInt[] RemoveIndexes;
  CustomArray<int> array;

  public override void OnEnter()
  {
    array = TargetArray.Value as CustomArray<int>;
    bool error = false;
    try {
      array.IsInit();
    }
    catch(System.Exception) {
      error = true;
    }
    if (error) {
      array = new CustomArray<int>();
      TargetArray.Value = array;
    }
    switch (CurrentAction) {
      case ActionsType.Add:
        array.Add(Item.Value);
        break;
      case ActionsType.AddArray:
        foreach (var item in Items) {
          array.Add(item.Value);
        }
        break;
      case ActionsType.Clear:
        array.Clear();
        break;
      case ActionsType.RemoveAt:
        array.RemoveAt(RemoveIndex.Value);
        break;
      case ActionsType.RemoveArrayAt:
        // Each index acts on the list as already shortened: RemoveIndexes 1 then 1 on [5,6,7]
        // removes 6, then 7, leaving [5].
        foreach (var item in RemoveIndexes) {
          array.RemoveAt(item.Value);
        }
        break;
      default:
        break;
    }
    Finish();
  }
}
