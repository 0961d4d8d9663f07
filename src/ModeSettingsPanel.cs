using System;
using System.Collections.Generic;
using System.Linq;

using Helpers;
using UnityEngine;

using Object = UnityEngine.Object;


/// <summary>
/// 3D mode parameters.
/// </summary>
public class ModeSettingsPanel : ParentSettingsPanel
{
	/// <summary>
	/// Mode choicer object.
	/// </summary>
	public DropChoicer modeTypeChoicer;

	/// <summary>
	/// Width slider object.
	/// </summary>
	public CustomSlider widthSlider;

	/// <summary>
	/// Distance slider object.
	/// </summary>
	public CustomSlider distanceSlider;

	/// <summary>
	/// Inversion checkbutton object.
	/// </summary>
	public CheckButton inversionCheckButton;

	/// <summary>
	/// Apply settings changes.
	/// </summary>
	public override ApplyType Apply() {
		ApplyType result = BaseSettings<Stereo3DSettings>.Instance.Apply();
		LoadSettings ();
		return result;
	}
	
	/// <summary>
	/// Cancel settings changes.
	/// </summary>
	public override void Cancel() {
		BaseSettings<Stereo3DSettings>.Instance.Reset();
		LoadSettings ();
	}

	/// <summary>
	/// Load 3d settings objects.
	/// </summary>
	public override void LoadSettings() {
		// Prepare data for village panels.
		Dictionary<string, UIPanel> allPanels = gameObject
			.GetComponentsInChildren<UIPanel> (true)
				.ToDictionary (x => x.gameObject.name, x => x);
		
		// Load panels variants.
		LoadModeTypeChoicer (allPanels.Keys.Contains ("0_StereoScopyTypePanel") ? allPanels ["0_StereoScopyTypePanel"] : null);
		LoadWidthSlider (allPanels.Keys.Contains ("1_WidthPanel") ? allPanels ["1_WidthPanel"] : null);
		LoadDistanceSlider (allPanels.Keys.Contains ("2_DistancePanel") ? allPanels ["2_DistancePanel"] : null);
		LoadInversionCheckButton (allPanels.Keys.Contains ("3_InversionPanel") ? allPanels ["3_InversionPanel"] : null);
		
		// Update panel status.
		UnChange ();
	}

	/// <summary>
	/// Load mode type choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadModeTypeChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = ((Stereo3D.StereoMode[])Enum.GetValues (typeof(Stereo3D.StereoMode))).Select (x => EnumLocalizator.LocalizedName (x)).ToArray ();
		String selected = EnumLocalizator.LocalizedName(BaseSettings<Stereo3DSettings>.Instance.StereoMode.Value);
		Action onAction = () => {
			BaseSettings<Stereo3DSettings>.Instance.StereoMode.Value = EnumLocalizator.ParseFromLocalizedString(Stereo3D.StereoMode.Off, modeTypeChoicer.GetCurrentValue());
			// Update panel status.
			Change("by LoadModeTypeChoicer in ModeSettingsPanel");
		};
		AddDropChoicer (targetPanel, 150, 225, varinats, selected, onAction, ref modeTypeChoicer, true);
	}

	/// <summary>
	/// Load width slider.
	/// </summary>
	/// <param name="targetPanel">Target panel.</param>
	private void LoadWidthSlider(UIPanel targetPanel = null) {
		Action onAction = () => {
			BaseSettings<Stereo3DSettings>.Instance.Interaxial.Value = widthSlider.currentValue;
			// Update panel status.
			Change("by LoadWidthSlider in ModeSettingsPanel");
		};
		AddSlider (targetPanel, 150, 170, BaseSettings<Stereo3DSettings>.Instance.Interaxial.Min,
			BaseSettings<Stereo3DSettings>.Instance.Interaxial.Max,
			BaseSettings<Stereo3DSettings>.Instance.Interaxial.Value,
			onAction, ref widthSlider, true);
	}

	/// <summary>
	/// Load distance slider.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadDistanceSlider(UIPanel targetPanel = null) {
		Action onAction = () => {
			BaseSettings<Stereo3DSettings>.Instance.ZeroParallax.Value = distanceSlider.currentValue;
			// Update panel status.
			Change("by LoadDistanceSlider in ModeSettingsPanel");
		};
		AddSlider (targetPanel, 150, 115, BaseSettings<Stereo3DSettings>.Instance.ZeroParallax.Min,
			BaseSettings<Stereo3DSettings>.Instance.ZeroParallax.Max,
			BaseSettings<Stereo3DSettings>.Instance.ZeroParallax.Value,
			onAction, ref distanceSlider, true);
	}

	/// <summary>
	/// Load paralax inversion checkbutton.
	/// </summary>
	/// <param name="targetPanel">Target panel.</param>
	private void LoadInversionCheckButton(UIPanel targetPanel = null) {
		Action onAction = () => {
		};
		AddCheck (targetPanel, 0, 65, false, onAction, ref inversionCheckButton);
	}
}
