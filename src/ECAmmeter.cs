/*
 * Creates an Ammeter circuit element on start, fills it from the inspector fields, and returns it
 * from Element().
 */
using UnityEngine;
using CircuitLib;

public class ECAmmeter : ElecticComponent {
    private Ammeter ammeter;
	
	protected override void CustomStart()
	{
        base.CustomStart();
        ammeter = new Ammeter();
        InitElementByDefault(ammeter);
    }

    public override Element Element()
    {
        return ammeter;
    }
}
