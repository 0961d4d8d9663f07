/*
 * Wraps a Battery circuit element. On start, the base wiring runs first. Then the plus and minus
 * pads are found by name and given empty drag and mouse-up handlers. Finally the Battery is built
 * from the inspector's amperage, voltage and resistance and the GameObject name.
 */
using UnityEngine;
using CircuitLib;
using System;


public class ECBattery : ElecticComponent {

    private Battery battery;

    private ContactPad plusPad;
    private ContactPad minusPad;
    
    protected override void CustomStart()
    {
        base.CustomStart();
        InitPads();            
        battery= new Battery();        
        battery.Amperage = amperage;
        battery.Voltage = voltage;
        battery.Resistance = resistance;
        battery.Name = gameObject.name;
    }

    private void InitPads() {
        // Both pads named PlusPad and MinusPad must exist, or the handler subscriptions below
        // dereference null.
        foreach (var pad in contactPads)
        {
            if (pad.name == MINUS_PAD_NAME)
            {
                minusPad = pad;
            }
            if (pad.name == PLUS_PAD_NAME)
            {
                plusPad = pad;
            }
        }
        Action<ContactPad> nulAction = (ContactPad pad) => { return; };
        minusPad.onMouseDrag += nulAction;
        plusPad.onMouseDrag += nulAction;
        minusPad.onMouseUp += (ContactPad obj)=>{return;};
    }

    public override Element Element()
    {
        return battery;
    }

    /// <summary>
    /// Defers to the base, whose shown body is empty.
    /// </summary>
    public override void SpecialAction()
    {
        base.SpecialAction();
    }
}
