/*
 * PlayMaker action in the Camera category that declares no members of its own.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Camera")]
public class EnableDefferedLightingOnMainCamera : FsmStateAction
{
}
