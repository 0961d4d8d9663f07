/*
 * Finds the Demo component on the given object and performs one chosen stage operation on it.
 * Depending on the choice, it forwards the current stage's event to that stage's FSM, moves to the
 * next or previous stage, turns the stage status into one of four events, or copies the header
 * texts into FSM strings.
 */
using HutongGames.PlayMaker;

[ActionCategory("CustomGUI")]
public class DemoController : FsmStateAction {
	
	public enum ActionList {
		StartStage,
		LoadNextStage,
		LoadPreviousStage,
		CheckCurrentStageStatus,
		GetStageInfo
	}
	
	public FsmGameObject demoGameObject;
	public FsmEvent lonelyLastStageEvent;
	public FsmEvent marriedLastStageEvent;
	public FsmEvent marriedMiddleStageEvent;
	public FsmEvent marriedFirstStageEvent;
	public FsmString headerTopText;
	public FsmString headerBottomText;
	public FsmString measureButtonText;
	public ActionList currentAction;
	
	public override void OnEnter () {
		// When no object or no Demo component is found, the method returns before Finish, so the
		// action stays unfinished.
		if (demoGameObject == null || demoGameObject.IsNone || demoGameObject.Value == null) {
			return;
		}
		
		Demo demo = demoGameObject.Value.GetComponent<Demo>();
		if (demo == null) {
			return;
		}
		
		switch (currentAction) {
			case ActionList.StartStage: 
				Demo.Stage tempStage = demo.CurrentStage;				
				// Sends the stage's own event name to the FSM with that name on the stage's
				// object.
				Fsm.SendEventToFsmOnGameObject(tempStage.FsmGameObject, tempStage.fsmName, tempStage.eventName);
				break;
			case ActionList.LoadNextStage:
				demo.LoadNextStage();
				break;
			case ActionList.LoadPreviousStage:
				demo.LoadPreviousStage();
				break;
			case ActionList.CheckCurrentStageStatus:
				// A status other than the four listed sends no event, and the action still
				// finishes.
				Demo.StageStatus Status = demo.CheckCurrentStageStatus();
			    switch (Status) 
				{
				    case Demo.StageStatus.LONELY_LAST_STAGE: Fsm.Event(lonelyLastStageEvent); break;
				    case Demo.StageStatus.MARRIED_LAST_STAGE: Fsm.Event(marriedLastStageEvent); break;
				    case Demo.StageStatus.MARRIED_MIDDLE_STAGE: Fsm.Event(marriedMiddleStageEvent); break;
				    case Demo.StageStatus.MARRIED_FIRST_STAGE: Fsm.Event(marriedFirstStageEvent); break;
				}
				break;
			case ActionList.GetStageInfo:
				Demo.Stage stage = demo.CurrentStage;
				headerTopText.Value = stage.headerName;
				headerBottomText.Value = stage.stageName;
				measureButtonText.Value = demo.GetMeasureText();
				break;
			default: break;
		}
		// Reached after every case, including default, so each entry finishes the action.
		Finish();
	}
}
