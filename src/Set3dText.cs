/*
 * Sets the text of the TextMesh on the target object, which is the owner by default, from an FSM
 * string. It runs once on entry, or every frame while everyFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("CustomActions")]
public class Set3dText : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(TextMesh))]
	public FsmOwnerDefault gameObject;
	public FsmString text;
	public bool everyFrame;
	
	public override void Reset()
	{
		gameObject = null;
		// The string converts into a new FsmString holding an empty text; everyFrame is not reset
		// here.
		text = string.Empty;
	}

	public override void OnEnter()
	{
		DoSetGUIText();
		
		if (!everyFrame)
		{
			Finish();
		}
	}

	public override void OnUpdate()
	{
		DoSetGUIText();
	}

	void DoSetGUIText()
	{
		GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

		// Without a target or a TextMesh, nothing is changed.
		if(go != null && go.GetComponent<TextMesh>() != null)
		{
			go.GetComponent<TextMesh>().text = text.Value;
		}
	}
}
