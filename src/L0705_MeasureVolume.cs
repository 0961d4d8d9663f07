/*
 * Starts a volume measurement by giving the subject's MeasurementVolume the object to measure and
 * a callback that sends OnAnimationFinishEvent. It does not call Finish, so the state waits for
 * that event to move on.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("L0705")]
public class L0705_MeasureVolume : FsmStateAction {
	
	public FsmGameObject SubjectOfMeasure;
	public FsmGameObject ObjectOfMeasure;
	
	public FsmEvent OnAnimationFinishEvent;
	
	public override void OnEnter()
	{
		MeasurementVolume mVolume = SubjectOfMeasure.Value.GetComponent<MeasurementVolume>();
		ObjectOfVolumeMeasurement targetObj = ObjectOfMeasure.Value.GetComponent<ObjectOfVolumeMeasurement>();
		mVolume.ObjectOfMeasure = targetObj;
		// Set before CreateMeasure so the callback is in place however soon the measurement
		// invokes it.
		mVolume.CallbackOnFinish = () => {Fsm.Event( OnAnimationFinishEvent ); };
		mVolume.CreateMeasure();
	}
}
