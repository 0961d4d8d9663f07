/*
 * Wraps a setting value with a validation rule. Setting Value asks the virtual CanUseThisValue;
 * accepted values are stored and OnValueChange is invoked, while rejected ones are logged and
 * ignored. The subclasses supply the rule as an inclusive range, a defined enum member, a
 * membership list or a predicate.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

[System.Serializable]
public class CheckableValue <T>
{
    [UnityEngine.SerializeField]
    public T Default { get; private set; }

    [UnityEngine.SerializeField]
    private T val;

    public T Value
    {
        get
        {
            return val;
        }
        set
        {
            // A rejected value leaves val unchanged and skips the callback. An accepted one fires
            // it even if it equals the current value.
            if (CanUseThisValue(value))
            {
                val = value;
            }
            else
            {
                Debug.LogError("Not in range value: " + value + " Type: " +  typeof (T) + " Def: " + Default );
                return;
            }

            if (OnValueChange != null)
            {
                OnValueChange(val);
            }
        }
    }

    [NonSerialized]
    public System.Action<T> OnValueChange;

    /// <summary>
    /// Stores def directly, so the default is neither validated nor announced. A null callback is
    /// replaced by a no-op delegate.
    /// </summary>
    public CheckableValue(T def, System.Action <T> onValueChange = null)
    {
        Default = def;
        val = def;

        if (onValueChange != null)
        {
            OnValueChange = onValueChange;
        }
        else
        {
            OnValueChange = (T a) => { };
        }

       
    }

    protected virtual bool CanUseThisValue(T val)
    {
        return true;
    }



    public void SetValueToDefault()
    {
        // Goes through the Value setter, so the default is checked by the subclass rule and fires
        // OnValueChange when it passes.
        Value = Default;
    }
}


public class MinMaxValue<T> : CheckableValue<T> where T :  IComparable<T>
{
    [UnityEngine.SerializeField]
    public T Min { get; private set; }

    [UnityEngine.SerializeField]
    public T Max { get; private set; }

  public MinMaxValue(T min, T max, T def, System.Action <T> onValueChange = null):  base ( def, onValueChange )
    {
        Min = min;
        Max = max;
    }

    /// <summary>
    /// The range is inclusive at both ends: with Min 0 and Max 1, both 0 and 1 pass and 1.01 fails.
    /// Min and Max are assigned after the base constructor, which does not check the default.
    /// </summary>
    protected override bool CanUseThisValue(T val)
    {
        return val.CompareTo(Min) >= 0 &&
              !(val.CompareTo(Max) > 0);
    }
}



public class EnumValue<T> : CheckableValue <T> 
{
    [UnityEngine.SerializeField]
    System.Type enumType;

    public EnumValue(System.Type enumType,T def,  System.Action<T> onValueChange = null)
        : base(def, onValueChange)
    {
        this.enumType = enumType;
    }

    protected override bool CanUseThisValue(T val)
    {
        // Checks against the enum type given to the constructor, so a cast number with no named
        // member, such as (Smooth)3, is rejected.
        return System.Enum.IsDefined(enumType, val);
    }
}


 
public class SetOfValues<T> : CheckableValue <T> 
    {
    [NonSerialized]
    public List<T> PossibleValues;

    public SetOfValues(List<T> possibleValues, 
        T def, 
        System.Action<T> onValueChange = null)
        : base(def, onValueChange)
    {
        PossibleValues = possibleValues;
    }

    protected override bool CanUseThisValue(T val)
    {
        // Relies on the list's Contains, so acceptance is equality based. PossibleValues is the
        // caller's own list object.
        return PossibleValues.Contains (val);
    }
}






public class ConditionValue<T> : CheckableValue<T>
{
    Func<T, bool> condition;

    public ConditionValue(Func<T, bool> condition,
        T def,
        System.Action<T> onValueChange = null)
        : base(def, onValueChange)
    {
        this.condition = condition;
    }

    protected override bool CanUseThisValue(T val)
    {
        return condition(val);
    }
}
