/*
 * Makes ObjectToSet the active item of the ObjectSwitcher found on SwitcherGameObject, then
 * finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("CustomActions")]	
public class SetGameObjectAsCurrent : FsmStateAction
{
	public FsmGameObject SwitcherGameObject;
	public FsmGameObject ObjectToSet;
	
	public override void OnEnter () 
	{						
		ObjectSwitcher switcher = SwitcherGameObject.Value.GetComponent<ObjectSwitcher>();
		// A missing switcher only logs a warning, and Finish still runs afterwards.
		if (!switcher) 
		{
			Debug.LogWarning(SwitcherGameObject.Value.name + " doesn't have component ObjectSwitcher");
		}
		else 
		{
			switcher.SetActive(ObjectToSet.Value);
		}
		
		Finish();
	}
}
