/*
 * PlayMaker action that runs one command on the MeasurementDimensions component of measureDimens.
 * It can clear lines and return the object, advance a stage, report completion, or read one
 * measured size into Storage. It finishes at once in every case; NextStep's callback sends
 * OnAnimationComplete later, whenever MeasurementDimensions invokes it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("L0705")]
public class MeasureDimensionControll : FsmStateAction 
{
	
	[RequiredField]
	public FsmGameObject measureDimens;
	
	public enum ActionsTypes
	{
		NextStep,
		Complete,
		CheckComplete,
		GetSizes,
	}
	
	public ActionsTypes currentType;
	
	public FsmEvent OnAnimationComplete;
	
	public FsmInt IndexOfSizes;
	public FsmFloat Storage;
	
	public FsmBool IsComplete;
	
	private MeasurementDimensions measure;
	
	public override void OnEnter()
	{
		measure = measureDimens.Value.GetComponent<MeasurementDimensions>();
		switch(currentType)
		{
			case ActionsTypes.Complete:
				measure.ClearLines();
				measure.ReturnObject();
			break;
			
			case ActionsTypes.NextStep:
				measure.NextStage(()=>{ Fsm.Event(OnAnimationComplete); });
			break;
			
			case ActionsTypes.CheckComplete:
				IsComplete.Value = measure.IsComplete();
			break;
			
			case ActionsTypes.GetSizes:
			// IndexOfSizes must be a valid index into sizes.
			Storage.Value = measure.sizes[IndexOfSizes.Value];
			break;
			
			default:
			break;
		}
		
		Finish();
	}
}
