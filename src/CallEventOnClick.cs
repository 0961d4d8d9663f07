/*
 * Sends the name of evnt to fsm whenever the object receives an OnClick message.
 */
using UnityEngine;

public class CallEventOnClick : MonoBehaviour 
{
	public HutongGames.PlayMaker.FsmEvent evnt;
	public PlayMakerFSM fsm;
	
	void OnClick()
	{
		fsm.SendEvent(evnt.Name);
	}
}
