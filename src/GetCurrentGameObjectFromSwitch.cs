/*
 * Copies the switcher's currently active object into storeResult once when the state is entered,
 * then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("CustomActions")]
public class GetCurrentGameObjectFromSwitch : FsmStateAction
{
	[RequiredField]
	public ObjectSwitcher oSwitcher;
	[RequiredField]
	[UIHint(UIHint.Variable)]
	public FsmGameObject storeResult;
	
	
	public override void OnEnter()
	{
		storeResult.Value = oSwitcher.GetActiveGameObject();
		Finish();
	}
}
