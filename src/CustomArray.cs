/*
 * A list with one read cursor, walked step by step by PlayMaker actions. It derives from
 * UnityEngine.Object so an FsmObject can hold it. Clear also rewinds the cursor; RemoveAt leaves
 * it where it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomArray<T> : Object {
  int currentPos;
  readonly List<T> lst = new List<T>();

  public bool IsInit() {
    if (lst == null)
      return false;
    return true;
  }

  public void Add(T item) {
    lst.Add(item);
  }

  public void RemoveAt(int index) {
    lst.RemoveAt(index);
  }

  public void ResetIter() {
    currentPos = 0;
  }

  public void Next() {
    currentPos++;
  }

  public bool IsComplete() {
    return currentPos >= lst.Count;
  }

  public T GetCurrent() {
    return lst[currentPos];
  }

  public void Clear() {
    lst.Clear();
    this.ResetIter();
  }
}
