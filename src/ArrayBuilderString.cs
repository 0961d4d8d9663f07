/*
 * Changes the string CustomArray stored in TargetArray by the single operation in CurrentAction,
 * then finishes. A missing or wrongly typed list makes the cast return null, so IsInit throws. In
 * that case a new empty list replaces it in TargetArray before the change.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;

[ActionCategory("Arrays")]
public class ArrayBuilderString : FsmStateAction
{
  public FsmObject TargetArray;
  public enum ActionsType {
    Clear,
    Add,
    AddArray,
    RemoveAt,
    RemoveArrayAt
  }
  public ActionsType CurrentAction;
  public FsmString Item;
  public FsmString[] Items;
  public FsmInt RemoveIndex;
  public FsmInt[] RemoveIndexes;
  CustomArray<string> array;

  public override void OnEnter()
  {
    array = TargetArray.Value as CustomArray<string>;
    bool error = false;
    try {
      array.IsInit();
    }
    catch(System.Exception) {
      error = true;
    }
    if (error) {
      array = new CustomArray<string>();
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
        // Removals run in sequence on the shrinking list: indexes 2 then 0 on ["x","y","z"] drop
        // "z", then "x", leaving ["y"].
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
