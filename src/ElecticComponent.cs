/*
 * Base MonoBehaviour for each placeable circuit part. Unity's Start calls CustomStart, which
 * subclasses override and chain to base. The base hooks each pad's mouse-up to the ComponentMover
 * and registers with the playground; subclasses then build their circuit Element. Matrix
 * placement, removal and movement are delegated to the PlayGround. A static CloneManager, shared
 * by all components, counts palette copies per concrete type and decides whether another may be
 * cloned.
 */
using UnityEngine;
using System.Linq;
using CircuitLib;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(ComponentMover))]
public class ElecticComponent : MonoBehaviour {

    /// <summary>
    /// Copied into the circuit element on start; ParameterCalculator writes computed amperage and
    /// voltage back into both these fields and the element.
    /// </summary>
    public float amperage;
    public float voltage;
    public float resistance;

    /// <summary>
    /// CloneFromPrefab assigns this through the Playground property right after instantiating,
    /// before Start runs Register.
    /// </summary>
    public PlayGround playground;

    public PlayGround Playground {
        get { return playground; }
        set { playground = value; }
    }

    public bool IsOnPlaygroud { get; set; }

    private ComponentMover mover;

    /// <summary>
    /// Subclasses and ParameterCalculator find pads by GameObject name, using First, which throws
    /// when a name is absent.
    /// </summary>
    public ContactPad[] contactPads;

    protected const string MINUS_PAD_NAME = "MinusPad";
    protected const string PLUS_PAD_NAME = "PlusPad";

    private static CloneManager cloneMan;

    /// <summary>
    /// Created on first access and then shared by every component, so counts are per concrete type,
    /// not per instance.
    /// </summary>
    public static CloneManager CloneMan {
        get {
            if (cloneMan == null)
            {
                cloneMan = new CloneManager();
            }
            return ElecticComponent.cloneMan;
        }
    }

    /// <summary>
    /// Instantiates a palette copy of this object's concrete type. A type outside this chain yields
    /// null and nothing is counted. Only a successful clone raises the CloneManager count, which
    /// CanBeCloneBy later compares with the type's limit.
    /// </summary>
    public ElecticComponent Clone() {
        ElecticComponent clone = null;
        if (this is ECBattery)
        {
            clone = playground.ElementInitializer.CloneFromPrefab<ECBattery>(playground, true);
        }
        else if(this is ECSwitcher)
        {
            clone = playground.ElementInitializer.CloneFromPrefab<ECSwitcher>(playground, true);
        }
        else if (this is ECResistor)
        {
            clone = playground.ElementInitializer.CloneFromPrefab<ECResistor>(playground, true);
        }
        else if (this is ECLamp)
        {
            clone = playground.ElementInitializer.CloneFromPrefab<ECLamp>(playground, true);
        }
        else if (this is ECAmmeter)
        {
            clone = playground.ElementInitializer.CloneFromPrefab<ECAmmeter>(playground, true);
        }
        else if (this is ECVoltmeter)
        {
            clone = playground.ElementInitializer.CloneFromPrefab<ECVoltmeter>(playground, true);
        }
        if (clone != null)
        {
            CloneMan.CountUpBy(clone);
        }
        return clone;
    }
	// Use this for initialization
	void Start () {
        CustomStart();     		
	}

    /// <summary>
    /// Overrides must call base first: it caches mover, which the pad subscriptions need, and
    /// registers the component. Subclasses that add their own pad handlers do so after this, so the
    /// mover's handler comes first.
    /// </summary>
    protected virtual void CustomStart() {
        mover = GetComponent<ComponentMover>();
        foreach (var pad in contactPads)
        {
            pad.onMouseUp += mover.ClickOnContactPad;        
        }
        Register();
    }

    private void Register() {
        // Without a playground the component is not registered anywhere.
        if (Playground != null)
        {
            Playground.RegisterComponentInBundle(this);
        }
    }

    /// <summary>
    /// Null here; ParameterCalculator skips components whose Element() is null.
    /// </summary>
    public virtual Element Element() {
        return null;
    }
	
	// Update is called once per frame
	void Update () {
        CustomUpdate();
	}

    protected virtual void CustomUpdate() { }

    public Vector3 AddComponentToMatrix() {
        return Playground.AddComponentToMatrix(this);
    }

    public bool DeleteComponentFromMatrix() {
        return Playground.DeleteComponentFromMatrix(this);
    }

    public Vector3 MovementComponent()
    {
        return Playground.MovementComponent(this);
    }

    public virtual int GetMaxConnectionsNumber() {
        // One connection per contact pad by default.
        return contactPads.Length;
    }

    public virtual void OnSetup()
    {
        Debug.Log("OnSetup");
    }

    public virtual void OnWork() { 
        Debug.Log("OnWork"); 
    }

    public virtual void SpecialAction() { 
    }


    public void SetCurrentPositionAsStart()
    {
        // Does nothing until CustomStart has cached the mover.
        if (mover != null)
        {
            mover.SetCurrentPositionAsStart();
        }
    }

    /// <summary>
    /// Copies the inspector values and the GameObject name into the element. The battery, resistor
    /// and switch repeat the same four assignments inline.
    /// </summary>
    protected void InitElementByDefault(Element elm) {
        elm.Amperage = amperage;
        elm.Voltage = voltage;
        elm.Resistance = resistance;
        elm.Name = gameObject.name;
    }

    /// <summary>
    /// Manages number of instances (clones), of every element in palette
    /// </summary>
    public class CloneManager {
        /// <summary>
        /// Limit per concrete type: 0 means unlimited, -1 means no clone is allowed, any other
        /// value is the cap checked in CanBeClone.
        /// </summary>
        private Dictionary<Type, int> maxCloneNumberDictionary;
        private Dictionary<Type, int> currentCloneCountDicitionary;

        public CloneManager()
        {
            maxCloneNumberDictionary = new Dictionary<Type, int>();
            currentCloneCountDicitionary = new Dictionary<Type, int>();
        }

        /// <summary>
        /// Overwrites an existing limit or adds a new one, leaving the current count untouched.
        /// </summary>
        public void SetMaxCloneNumber<T>(int maxCloneNumber) {
            var t = typeof(T);
            if (maxCloneNumberDictionary.Keys.Contains(t))
            {
                maxCloneNumberDictionary[t] = maxCloneNumber;
            }
            else {
                maxCloneNumberDictionary.Add(t, maxCloneNumber);
            }
        }

        /// <summary>
        /// Returns false for a type missing from either dictionary, so Init must run first.
        /// Otherwise 0 always allows and -1 never does. For example, max 3 with current 2 gives
        /// true, and current 3 gives false. Each call also logs the three values.
        /// </summary>
        public bool CanBeClone<T>() {
            var t = typeof(T);
            if (maxCloneNumberDictionary.Keys.Contains(t) && currentCloneCountDicitionary.Keys.Contains(t))
            {
                var maxCount = maxCloneNumberDictionary[t];
                var currCount = currentCloneCountDicitionary[t];
                Debug.Log(String.Format("T =  {0} ; max = {1} ; current = {2}", t.ToString(), maxCount, currCount));
                if (maxCount == 0)
                {
                    return true;
                }

                if (maxCount == -1) {
                    return false;
                }
                return  currCount < maxCount;
            }
            return false;        
        }

        public bool CanBeCloneBy(ElecticComponent eComponent) {
            var t = eComponent.GetType();
            // Invokes CanBeClone<T> by reflection with T set to the runtime type, so the lookup
            // uses the subclass key such as ECLamp rather than ElecticComponent.
            return (bool)this.GetType().GetMethod("CanBeClone").MakeGenericMethod(new Type[] { t }).Invoke(this, null);
        }

        public void CountUp<T>() {
            var t = typeof(T);
            // A type seen for the first time starts at 1.
            if (currentCloneCountDicitionary.Keys.Contains(t))
            {                
                currentCloneCountDicitionary[t] = currentCloneCountDicitionary[t]+1;
            }
            else {
                currentCloneCountDicitionary.Add(t,1);
            }            
        }

        public void CountUpBy(ElecticComponent eComponent) {
            var t = eComponent.GetType();
            this.GetType().GetMethod("CountUp").MakeGenericMethod(new Type[] { t }).Invoke(this, null);
        }

        public void CountDown<T>() {
            var t = typeof(T);
            // Unknown types are ignored, and the count is not clamped at zero.
            if (currentCloneCountDicitionary.Keys.Contains(t))
            {
                currentCloneCountDicitionary[t] = currentCloneCountDicitionary[t] - 1;
            }
        }

        public void CountDownBy(ElecticComponent eComponent) {
            var t=eComponent.GetType();
            this.GetType().GetMethod("CountDown").MakeGenericMethod(new Type[] { t }).Invoke(this, null);
        }

        /// <summary>
        /// Always overwrites the limit, but sets the current count only for a new type, so calling
        /// Init again keeps an existing count.
        /// </summary>
        public void Init<T>(int max, int current) {
            var t = typeof(T);
            
            if (!maxCloneNumberDictionary.Keys.Contains(t))
            {
                maxCloneNumberDictionary.Add(t, max);
            }
            else {
                maxCloneNumberDictionary[t] = max;
            }

            if (!currentCloneCountDicitionary.Keys.Contains(t))
            {
                currentCloneCountDicitionary.Add(t, current);
            }
        }

        public void InitBy(ElecticComponent eComponent, int max, int current) {
            var t = eComponent.GetType();
            // Same reflection pattern as CanBeCloneBy; the two arguments are passed in Init's
            // parameter order.
            this.GetType().GetMethod("Init").MakeGenericMethod(new Type[] { t }).Invoke(this, new object[] { max, current });
        }
    }
}
