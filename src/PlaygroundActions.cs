/*
 * PlayMaker action that works through the ECPlaymakerBridge on the given object. It either
 * registers this state's FSM and three error events so the bridge can raise them later, or applies
 * a work mode to every playground component.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlaygroundActions : FsmStateAction
{
	public enum Action
	{
		SetWorkMode,SetErrorEvents
	}
	public FsmGameObject playgroundBridgeObject;
	
	public Action action;
	
	public PlayGround.WorkMode workMode;
	
	public FsmEvent wrongConnectionEvent;
    public FsmEvent shortCiruitEvent;
    public FsmEvent unknownErrorEvent;
	
	private ECPlaymakerBridge playgroundBridge;
	
	public override void OnEnter()
	{
		if(playgroundBridgeObject.IsNone) return;
		playgroundBridge = playgroundBridgeObject.Value.GetComponent<ECPlaymakerBridge>();
		if(playgroundBridge == null) return;
		
		switch(action)
		{
			case Action.SetErrorEvents:
			{
				// Fsm is the machine running this action, so errors sent through the bridge come
				// back to it.
				playgroundBridge.fsm = Fsm;
				playgroundBridge.wrongConnectionEvent = wrongConnectionEvent;
				playgroundBridge.shortCircuitEvent = shortCiruitEvent;
				playgroundBridge.unknownErrorEvent = unknownErrorEvent;
				break;
			}
			case Action.SetWorkMode:
			{
				playgroundBridge.playground.SetAllComponentsWorkMode(workMode);
				break;
			}
		}
		Finish();
	}
	
	
}
