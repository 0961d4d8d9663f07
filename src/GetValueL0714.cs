/*
 * PlayMaker action that copies force readouts from the chosen stage's TextMeshes into string
 * variables, minus their last two characters. When several stage flags are set, all of them run
 * and later stages overwrite F1, F2 and FRezult.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Custom")]
public class GetValueL0714 : FsmStateAction
{
	public ReflectionTest Stage1;
	public ReflectionStageTwo Stage2;
	public ReflectionStageThree Stage3;

	public FsmString F1;
	public FsmString F2;
	public FsmString F3;
	public FsmString F4;
	public FsmString FRezult;
	


	public bool everyFrame;

	public bool StageOwn;
	public bool StageTwo;
	public bool StageThree;


	public override void OnUpdate()
	{
		if(StageOwn)
		{
			F1.Value = Stage1.LeftText.text.Remove(Stage1.LeftText.text.Length - 2);
			F2.Value = Stage1.RightText.text.Remove(Stage1.RightText.text.Length - 2);
			FRezult.Value = Stage1.RezultText.text.Remove(Stage1.RezultText.text.Length - 2);
		}
		if(StageTwo)
		{
			
			// The stage scripts end every label with " Н", which Remove drops. A text shorter than
			// two characters would throw ArgumentOutOfRangeException.
			F1.Value = Stage2.LeftText.text.Remove(Stage2.LeftText.text.Length - 2);
			F2.Value = Stage2.RightText.text.Remove(Stage2.RightText.text.Length - 2);
			F3.Value = Stage2.BackText.text.Remove(Stage2.BackText.text.Length - 2);
			FRezult.Value =Stage2.RezultText.text.Remove(Stage2.RezultText.text.Length - 2);
		}
		if(StageThree)
		{			
			F1.Value = Stage3.LeftText.text.Remove(Stage3.LeftText.text.Length - 2);
			F2.Value = Stage3.RightText.text.Remove(Stage3.RightText.text.Length - 2);
			F3.Value = Stage3.BackText.text.Remove(Stage3.BackText.text.Length - 2);
			F4.Value = Stage3.ForwardText.text.Remove(Stage3.ForwardText.text.Length - 2);
			FRezult.Value = Stage3.RezultText.text.Remove(Stage3.RezultText.text.Length - 2);
		}
	}
	public override void OnEnter()
	{
		OnUpdate();
		if(!everyFrame)
		{
			Finish ();
		}
	}
}
