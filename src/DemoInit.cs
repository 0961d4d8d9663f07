/*
 * Makes the measure, start and up buttons visible through the GUIManager instance, then finishes
 * at once.
 */
using HutongGames.PlayMaker;

[ActionCategory("CustomGUI")]
public class DemoInit : FsmStateAction
{
	public override void OnEnter()
    {
        GUIManager.Instance.MeasureButton.SetVisible(true);
        GUIManager.Instance.StartButton.SetVisible(true);
        GUIManager.Instance.UpButton.SetVisible(true);
        Finish();
    }
}
