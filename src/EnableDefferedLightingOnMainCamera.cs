/*
 * PlayMaker action in the Camera category: the main camera's rendering path becomes deferred
 * lighting, then the action finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Camera")]
public class EnableDefferedLightingOnMainCamera : FsmStateAction
{
	public override void OnEnter()
	{
		Camera.main.renderingPath = RenderingPath.DeferredLighting;
		Finish();
	}
}
