/*
 * Fills the owning FSM's string variables from the string table. It reloads the
 * StringInitializator singleton, then gives every FSM string variable whose name is a known key
 * the text stored under that key. Variables whose names are not keys keep their current values.
 */
using UnityEngine;
using System.Linq;

[HutongGames.PlayMaker.ActionCategory("CustomActions")]
public class LoadStringsFromXML : HutongGames.PlayMaker.FsmStateAction
{
	public LoadStringsFromXML() {}
	
	public override void OnEnter()
	{
		FillFieldsFromXML();		
		Finish();	
	}
	
	public void FillFieldsFromXML()
	{		
		// The reload must come before the key list is read, so that both the keys and the values
		// come from the fresh data.
		MonoSingleton<StringInitializator>.instance.Reload();
		HutongGames.PlayMaker.FsmString[] strings = this.Fsm.Variables.StringVariables;
		Debug.Log(strings.Length);
		string[] keys = MonoSingleton<StringInitializator>.instance.GetStringsKeys();
		
		foreach (HutongGames.PlayMaker.FsmString variable in strings)
		{
			// A linear search over the keys for each variable, matched by exact name.
			if (keys.Contains(variable.Name))
			{
				variable.Value = MonoSingleton<StringInitializator>.instance.GetStringById(variable.Name).Value;
			}
		}
	}
}
