/*
 * Creates a Voltmeter circuit element on start, fills it from the inspector fields, and returns it
 * from Element().
 */
using UnityEngine;
using CircuitLib;

public class ECVoltmeter : ElecticComponent {
    private Voltmeter voltmeter;
	
	protected override void CustomStart()
	{
        base.CustomStart();
        voltmeter = new Voltmeter();
        InitElementByDefault(voltmeter);
    }

    public override Element Element()
    {
        return voltmeter;
    }
}
