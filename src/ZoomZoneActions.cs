/*
 * A PlayMaker action that configures the zoom zone held by GUIManager: its visibility, the camera
 * it shows, position, scale and screen anchoring, with resets for the camera and the anchor. Every
 * chosen option is applied once in OnEnter, and the action then always finishes on entry, since it
 * has no per-frame pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

[ActionCategory("NEW GUI")]
[Serializable]
public class ZoomZoneActions : ParentActions
{
	public FsmBool visible;
	public FsmGameObject zoneCamera;
	public FsmVector2 position;
	public FsmVector2 scale;
	public UIAnchor.Side bindSide;
	public FsmVector2 sideOffset;

	string[] options;
	Dictionary<string, OptionInfo> optionsInfo;

	public ZoomZoneActions()
	{
		this.options = new string[] {
			"Visible",
			"SetZoneCamera",
			"ResetCamera",
			"SetPosition",
			"SetScale",
			"Anchor",
			"ResetAnchor"
		};

		// Each entry lists the FSM fields its option uses; Anchor needs two of them, bindSide and
		// sideOffset.
		this.optionsInfo = new Dictionary<string, OptionInfo>
		{
			{ "Visible",
				new OptionInfo (
				 	"Visible",
				 	new string[] { "visible" }
				 )
			},
			{ "SetZoneCamera",
				new OptionInfo (
					"SetZoneCamera",
					new string[] { "zoneCamera" }
				 )
			},
			{ "ResetCamera",
				new OptionInfo (
					"ResetCamera",
					new string[] { string.Empty }
				)
			},
			{ "SetPosition",
				new OptionInfo (
					"SetPosition",
					new string[] { "position" }
				)
			},
			{ "SetScale",
				new OptionInfo (
					"SetScale",
					new string[] { "scale" }
				)
			},
			{ "Anchor",
				new OptionInfo (
					"Anchor",
					new string[] { "bindSide", "sideOffset" }
				)
			},
			{ "ResetAnchor",
				new OptionInfo (
					"ResetAnchor",
					new string[] { string.Empty }
				)
			}
		};
	}

	public override void OnEnter ()
	{
		Dialog.Param param = new Dialog.Param();

		foreach(int optionIndex in GetChoicedIndexes()) {
			string currentOption = this.options[optionIndex];

			if (currentOption == "Visible") {
				GUIManager.Instance.ZoomZone.Visible = this.visible.Value;
			}
			if (currentOption == "SetZoneCamera") {
				// set zone camera
				this.SetZoneCamera ();
			}
			if (currentOption == "ResetCamera") {
				// reset zone camera
				GUIManager.Instance.ZoomZone.ResetCamera ();
			}
			// A variable set to None is skipped, so the zone keeps its current position; SetScale
			// below follows the same rule.
			if (currentOption == "SetPosition"
				&& !this.position.IsNone) {
				
				// Задали позицию зоны
				GUIManager.Instance.ZoomZone.Position = this.position.Value;
			}
			if (currentOption == "SetScale"
				&& !this.scale.IsNone) {
				
				// Задали размер зоны
				GUIManager.Instance.ZoomZone.Scale = this.scale.Value;
			}
			if (currentOption == "Anchor") {
				// Задали привязку зоны
				GUIManager.Instance.ZoomZone.SetAnchor (this.bindSide, this.sideOffset.Value);
			}
			if (currentOption == "ResetAnchor") {
				// reset привязки
				GUIManager.Instance.ZoomZone.ResetAnchor ();
			}
		}

		// Called unconditionally, so this action never stays active across frames.
		this.Finish ();
	}

	/// <summary>
	/// Assigns the camera only when the variable is set and its object carries a ZoomCamera
	/// component; otherwise the zone keeps the camera it already had.
	/// </summary>
	void SetZoneCamera()
	{
		if (!this.zoneCamera.IsNone) {
			ZoomCamera obj =
				this.zoneCamera.Value.GetComponent<ZoomCamera>();
			
			if (obj != null) {
				// Задали камеру на зону
				GUIManager.Instance.ZoomZone.ZoomCamera = obj;
			}
		}
	}

	public override string[] OPTIONS()
	{
		return options;
	}

	public override Dictionary<string, OptionInfo> OptionsInfos()
	{
		return optionsInfo;
	}
}
