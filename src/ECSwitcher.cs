/*
 * Wraps a Switcher element whose Switched flag does two things: it turns the key handle between
 * two fixed local rotations and reruns the playground's parameter calculation. SpecialAction
 * toggles the flag and OnSetup clears it, so every change recomputes the circuit.
 * ParameterCalculator treats the switch as a conducting branch only while Switched is true.
 */
using UnityEngine;
using CircuitLib;
using System;

public class ECSwitcher : ElecticComponent {

   

    private ContactPad plusPad;
    private ContactPad minusPad;

    private Switcher switcher;
    public Transform keyHandle;

    private bool switched;
    public bool Switched { 
        get { return switched; }
        set {
            // The setter needs keyHandle and Playground assigned. It recalculates even when the
            // new value equals the old one.
            switched = value;
            if (switched)
            {
                keyHandle.transform.localRotation = Quaternion.Euler(SWITCHED_KEY_HANDLE_ROTATION);
            }
            else {
                keyHandle.transform.localRotation = Quaternion.Euler(NON_SWITCHED_KEY_HANDLE_ROTATION);
            }
            Playground.ParameterCalculator.CalculateParameters(Playground);
        } 
    }

    /// <summary>
    /// Euler angles in degrees; only the Y angle differs, 90 when closed and 40 when open.
    /// </summary>
    private static Vector3 SWITCHED_KEY_HANDLE_ROTATION=new Vector3(0f,90f,90f);
    private static Vector3 NON_SWITCHED_KEY_HANDLE_ROTATION = new Vector3(0f, 40f, 90f);

    protected override void CustomStart()
    {
        base.CustomStart();
        InitPads();
        switcher= new Switcher();
        switcher.Amperage = amperage;
        switcher.Voltage = voltage;
        switcher.Resistance = resistance;
        switcher.Name = gameObject.name;

    }

    private void InitPads()
    {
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
        return switcher;
    }

    public override void SpecialAction()
    {
        base.SpecialAction();
        // Goes through the property, so the handle moves and the circuit is recalculated.
        Switched = !Switched;
    }

    public override void OnSetup()
    {
        base.OnSetup();
        Switched = false;
    }
}
