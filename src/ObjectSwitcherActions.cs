/*
 * Tells the ObjectSwitcher on the given object to activate its next or previous item, once per
 * entry, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class ObjectSwitcherActions : FsmStateAction 
{		
	public FsmGameObject objectSwitcherGO;
	public Option option;
	public enum Option {
		SwitchToNext,
		SwitchToPrevious}
	;

	public override void OnEnter () 
	{
		ObjectSwitcher component = objectSwitcherGO.Value.GetComponent<ObjectSwitcher>();
		// An object without an ObjectSwitcher skips the switch, but the action still finishes.
		if(component != null)
		{
			if(option == Option.SwitchToNext)
			{
				component.ActivateNext();
			}
			else if(option == Option.SwitchToPrevious)
			{
				component.ActivatePrev();
			}
		}
		Finish();
	}
}
