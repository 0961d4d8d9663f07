// Stand-in for PlayMaker's variables: NamedVariable and its typed kinds (FsmFloat, FsmString, ...),
// an FSM's variables by name (FsmVariables) and FsmOwnerDefault (the owner or a chosen object).
// A variable is a plain holder of its Value; an action's field may hold the very variable object of
// its FSM, so a write through one shows up through the other.
// Host side: fsm.Fsm.Variables.AddVariable(new FsmFloat("speed") { Value = 1 }), then
// fsm.FsmVariables.GetFsmFloat("speed").Value.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class NamedVariable
    {
        [SerializeField] string name;
        [SerializeField] bool useVariable;

        protected NamedVariable() { }
        protected NamedVariable(string name)
        {
            this.name = name;
            useVariable = !string.IsNullOrEmpty(name);
        }

        public string Name { get { return name; } set { name = value; } }
        public bool UseVariable { get { return useVariable; } set { useVariable = value; } }
        /// A field set to use a variable that names none.
        public bool IsNone { get { return useVariable && string.IsNullOrEmpty(name); } }
    }

    [Serializable]
    public class FsmFloat : NamedVariable
    {
        [SerializeField] float value;
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        /// <summary>
        /// Unlike PlayMaker's FsmFloat, this one has no implicit conversion from float, so a field
        /// cannot be set with a bare number such as 1f; in this file only FsmInt and FsmString
        /// convert from plain values.
        /// </summary>
        public float Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmInt : NamedVariable
    {
        [SerializeField] int value;
        public FsmInt() { }
        public FsmInt(string name) : base(name) { }
        public int Value { get { return value; } set { this.value = value; } }
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    [Serializable]
    public class FsmBool : NamedVariable
    {
        [SerializeField] bool value;
        public FsmBool() { }
        public FsmBool(string name) : base(name) { }
        /// <summary>
        /// PlayMaker's FsmBool converts implicitly from bool; this one does not, so set its Value
        /// or build it with new.
        /// </summary>
        public bool Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmString : NamedVariable
    {
        [SerializeField] string value = "";
        public FsmString() { }
        public FsmString(string name) : base(name) { }
        public string Value { get { return value; } set { this.value = value; } }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    [Serializable]
    public class FsmGameObject : NamedVariable
    {
        [SerializeField] GameObject value;
        public FsmGameObject() { }
        public FsmGameObject(string name) : base(name) { }
        public GameObject Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmObject : NamedVariable
    {
        [SerializeField] Object value;
        public FsmObject() { }
        public FsmObject(string name) : base(name) { }
        public Object Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmMaterial : NamedVariable
    {
        [SerializeField] Material value;
        public FsmMaterial() { }
        public FsmMaterial(string name) : base(name) { }
        public Material Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmTexture : NamedVariable
    {
        [SerializeField] Texture value;
        public FsmTexture() { }
        public FsmTexture(string name) : base(name) { }
        public Texture Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmVector2 : NamedVariable
    {
        [SerializeField] Vector2 value;
        public FsmVector2() { }
        public FsmVector2(string name) : base(name) { }
        public Vector2 Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmVector3 : NamedVariable
    {
        [SerializeField] Vector3 value;
        public FsmVector3() { }
        public FsmVector3(string name) : base(name) { }
        public Vector3 Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmColor : NamedVariable
    {
        [SerializeField] Color value;
        public FsmColor() { }
        public FsmColor(string name) : base(name) { }
        public Color Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmRect : NamedVariable
    {
        [SerializeField] Rect value;
        public FsmRect() { }
        public FsmRect(string name) : base(name) { }
        public Rect Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmQuaternion : NamedVariable
    {
        [SerializeField] Quaternion value;
        public FsmQuaternion() { }
        public FsmQuaternion(string name) : base(name) { }
        public Quaternion Value { get { return value; } set { this.value = value; } }
    }

    [Serializable]
    public class FsmVariables
    {
        [SerializeField] List<NamedVariable> variables = new List<NamedVariable>();

        /// <summary>
        /// PlayMaker's FsmVariables gives one array property for each variable type; only the
        /// string one exists here, and it is built on each read by filtering the one mixed list.
        /// </summary>
        public FsmString[] StringVariables { get { return variables.OfType<FsmString>().ToArray(); } }

        /// Adds (or replaces) the variable of that name.
        public void AddVariable(NamedVariable variable)
        {
            variables.RemoveAll(v => v.Name == variable.Name);
            variables.Add(variable);
        }
        public NamedVariable GetVariable(string name) { return variables.FirstOrDefault(v => v.Name == name); }
        public T GetVariable<T>(string name) where T : NamedVariable { return variables.OfType<T>().FirstOrDefault(v => v.Name == name); }
        public FsmFloat GetFsmFloat(string name) { return GetVariable<FsmFloat>(name); }
        public FsmInt GetFsmInt(string name) { return GetVariable<FsmInt>(name); }
        public FsmBool GetFsmBool(string name) { return GetVariable<FsmBool>(name); }
        public FsmString GetFsmString(string name) { return GetVariable<FsmString>(name); }
        public FsmGameObject GetFsmGameObject(string name) { return GetVariable<FsmGameObject>(name); }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    [Serializable]
    public class FsmOwnerDefault
    {
        [SerializeField] OwnerDefaultOption ownerOption;
        [SerializeField] FsmGameObject gameObject = new FsmGameObject();

        public OwnerDefaultOption OwnerOption { get { return ownerOption; } set { ownerOption = value; } }
        public FsmGameObject GameObject { get { return gameObject; } set { gameObject = value; } }
    }
}
