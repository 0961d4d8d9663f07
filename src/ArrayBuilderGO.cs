/*
 * Applies one edit, chosen by CurrentAction, to the GameObject CustomArray held in TargetArray,
 * then finishes at once. When TargetArray holds no such list, the cast gives null and the IsInit
 * call throws. A fresh empty list is then stored before the edit.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Arrays")]
public class ArrayBuilderGO : FsmStateAction {
  public FsmObject TargetArray;
  public enum ActionsType {
    Clear,
    Add,
    AddArray,
    RemoveAt,
    RemoveArrayAt
  }
  public ActionsType CurrentAction;
  public FsmGameObject Item;
  public FsmGameObject[] Items;
  public FsmInt RemoveIndex;
  public FsmInt[] RemoveIndexes;
  CustomArray<GameObject> array;

  public override void OnEnter() {
    array = TargetArray.Value as CustomArray<GameObject>;
    bool error = false;
    try {
      array.IsInit();
    }
    catch(System.Exception) {
      error = true;
    }
    if (error) {
      array = new CustomArray<GameObject>();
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
        // Indexes apply in order against the shrinking list: removing 0 then 0 from [a,b,c] takes
        // a, then b, leaving [c].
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
