/*
 * Uses reflection over the PlayMaker assembly to map the type of each NamedVariable subclass's own
 * public Value property to that subclass. It then exposes the keys and values as lists of types or
 * type names, plus a lookup by value type. For example, a subclass whose Value is a float is found
 * with typeof(float).
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using System;
using System.Reflection;

public class FsmTypesOperator
{
  /// <summary>
  /// This is built when the class initializes; GetFsmTypes rebuilds it lazily if it is ever null.
  /// </summary>
  private static Dictionary<System.Type, System.Type> FSM_TYPES = CreateFSMTypesDictionary(); 

  public static Dictionary<System.Type, System.Type> GetFsmTypes()
  {
    if (FSM_TYPES == null)
    {
      FSM_TYPES = CreateFSMTypesDictionary(); 
    }
    return FSM_TYPES;
  }
  
  private static Dictionary<System.Type, System.Type> CreateFSMTypesDictionary()
  {
    var dict = new Dictionary<System.Type, System.Type>();
    var types = 
      from type in typeof(NamedVariable).Assembly.GetTypes ()
      where type.IsSubclassOf (typeof(NamedVariable))
      select type;

    foreach (var type in types) {
      // DeclaredOnly means a Value inherited from a base class is not seen, so a subclass that
      // does not declare its own Value is skipped.
      var PropsInfo = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

      foreach (var item in PropsInfo)
      {
        if (item.Name == "Value")
        {
          // If two subclasses declare Value of the same type, Add throws ArgumentException and
          // building the map fails.
          dict.Add(item.PropertyType, type);
          break;
        }
      }
    }
    return dict;
  }

  public static List<string> GetPlaymakerTypesAsString()
  {
    return ListTypesToListNames(GetPlayMakerTypes());
  }

  public static List<System.Type> GetPlayMakerTypes()
  {
    return GetFsmTypes().Values.ToList();
  }

  public static List<string> GetCommonTypesAsString()
  {
    return ListTypesToListNames(GetCommonTypes());
  }

  public static List<System.Type> GetCommonTypes()
  {
    return GetFsmTypes().Keys.ToList();
  }

  private static List<string> ListTypesToListNames(List<System.Type> types)
  {
    var names = new List<string>();
    foreach (var type in types)
    {
      // ToString gives the namespace-qualified name, such as System.Single for float.
      names.Add(type.ToString());
    }
    return names;
  }

  public static List<string> NamedVariablesToNamesArray(NamedVariable[] variables)
  {
    var names = new List<string>();
    foreach (var variable in variables)
    {
      names.Add(variable.Name);
    }
    return names;
  }

  public static System.Type GetFsmTypeByCommonType(System.Type t)
  {
    var dict = GetFsmTypes();
    System.Type fsmType;
    if (dict.TryGetValue(t, out fsmType))
    {
      return fsmType;
    }
    // Returns null for any type that no variable class wraps.
    return null;
  }
}
