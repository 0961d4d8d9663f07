/*
 * Ends a volume measurement by telling the subject's MeasurementVolume to return its object to its
 * former position, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("L0705")]
public class L0705_CompleteMeasureVolume : FsmStateAction {
	
	public FsmGameObject SubjectOfMeasure;
	
	public override void OnEnter()
	{
		SubjectOfMeasure.Value.GetComponent<MeasurementVolume>().ReturnObjectOnOldPos();
			Finish();
	}
}
