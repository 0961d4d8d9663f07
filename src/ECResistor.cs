/*
 * Wraps a Resistor circuit element. On start, the base wiring runs first. Then the plus and minus
 * pads are found by name and given empty handlers, and the Resistor is built from the inspector
 * values and the GameObject name.
 */
using UnityEngine;
using CircuitLib;
using System;

public class ECResistor : ElecticComponent {

    private ContactPad plusPad;
    private ContactPad minusPad;

    private Resistor resistor;

    protected override void CustomStart()
    {
        base.CustomStart();
        InitPads();
        resistor = new Resistor();
        resistor.Amperage = amperage;
        resistor.Voltage = voltage;
        resistor.Resistance = resistance;
        resistor.Name = gameObject.name;

    }

    private void InitPads() {
        // Requires pads named PlusPad and MinusPad; a missing one leaves its field null and the
        // subscriptions below throw.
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
        minusPad.onMouseUp += (ContactPad obj) => { return; };
    }

    public override Element Element()
    {
        return resistor;
    }
}
