/*
 * Three configurable keys start, finish and save, or reset a recording on the sibling
 * HandController, and saving logs the returned value.
 */
using UnityEngine;

public class RecordingControls : MonoBehaviour {
	public KeyCode record = KeyCode.R;
	public KeyCode finishAndSave = KeyCode.S;
	public KeyCode resetRecording = KeyCode.Space;
	void Update () {
		HandController handController = GetComponent<HandController>();
		
		if (Input.GetKeyDown(record)){
			handController.Record();
		}
		
		if (Input.GetKeyDown(finishAndSave)){
			Debug.Log("Recording saved to: " + handController.FinishAndSaveRecording());
		}
		
		if (Input.GetKeyDown(resetRecording)){
			handController.ResetRecording();
		}
	}
}
