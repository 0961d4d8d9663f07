/*
 * Creates a Lamp circuit element on start, fills it from the inspector fields, and returns it.
 */
using UnityEngine;
using CircuitLib;

public class ECLamp : ElecticComponent {
    private Lamp lamp;
	
	protected override void CustomStart()
	{
        base.CustomStart();
        lamp = new Lamp();
        InitElementByDefault(lamp);
    }

    public override Element Element()
    {
        return lamp;
    }
}
