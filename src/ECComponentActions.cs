/*
 * PlayMaker action that copies resistance, amperage and voltage between FSM float variables and an
 * ElecticComponent on the given object, then finishes.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class ECComponentActions : FsmStateAction
{
	public enum Action
	{
		GetParams,SetParams
	}
	public FsmGameObject ECComponentGameObject;
	public Action action;
	public FsmFloat resistance;
	public FsmFloat amperage;
	public FsmFloat voltage;
	
	private ElecticComponent eComponent;
	
	public override void OnEnter()
	{
		if(ECComponentGameObject.IsNone) return;
		eComponent = ECComponentGameObject.Value.GetComponent<ElecticComponent>();
		if(eComponent == null) return;
		
		switch(action)
		{
			case Action.GetParams:
			{
				resistance.Value = eComponent.resistance;
				amperage.Value = eComponent.amperage;
				voltage.Value = eComponent.voltage;
				break;
			}
			// Writes both the component's fields and its Element, so the circuit element carries
			// the same values.
			case Action.SetParams:
			{
				eComponent.resistance = resistance.Value;
				eComponent.amperage = amperage.Value;
				eComponent.voltage = voltage.Value;
				eComponent.Element().Resistance = resistance.Value;
				eComponent.Element().Amperage = amperage.Value;
				eComponent.Element().Voltage = voltage.Value;
				break;
			}
		}
		Finish();
	}
}
