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
				break;
			}
			case Action.SetParams:
			{
				break;
			}
		}
	}
}
