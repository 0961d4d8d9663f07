/*
 * Adds a component of the original's runtime type to destination and copies every field that
 * GetFields returns, which are only public ones. Properties are not copied. The generic form
 * returns the same copy cast to T.
 */
using UnityEngine;
using System;
using System.Reflection;

public class Utils {

  static public Component CopyComponent(Component original, GameObject destination) {
    System.Type type = original.GetType();

    Component copy = destination.AddComponent(type);
    System.Reflection.FieldInfo[] fields = type.GetFields();
    foreach (System.Reflection.FieldInfo field in fields) {
      field.SetValue(copy, field.GetValue(original));
    }
    return copy;
  }

  static public T CopyComponent<T>(T original, GameObject destination) where T : Component{
    System.Type type = original.GetType();

    Component copy = destination.AddComponent(type);
    System.Reflection.FieldInfo[] fields = type.GetFields();
    foreach (System.Reflection.FieldInfo field in fields) {
      field.SetValue(copy, field.GetValue(original));
    }
    return copy as T;
  }
}
