using System;
using System.Collections.Generic;
using System.Linq;

using Helpers;
using UnityEngine;

using Object = UnityEngine.Object;


/// <summary>
/// Graphic parameter settings.
/// </summary>
public class GraphicSettingsPanel : ParentSettingsPanel
{
	/// <summary>
	/// Resolution choicer object.
	/// </summary>
	public DropChoicer resolutionChoicer;

	/// <summary>
	/// Graphics level choicer object.
	/// </summary>
	public DropChoicer graphQualityChoicer;

	/// <summary>
	/// Smooth choicer object.
	/// </summary>
	public DropChoicer smoothChoicer;

	/// <summary>
	/// Fullscreen checkbutton object.
	/// </summary>
	public CheckButton fullscreenCheck;

	/// <summary>
	/// Vertical sync checkbutton object.
	/// </summary>
	public CheckButton verticalSyncCheck;

	/// <summary>
	/// Gamma slider object.
	/// </summary>
	public CustomSlider gammaSlider;

	/// <summary>
	/// Load settings objects.
	/// </summary>
	public override void LoadSettings() {

		// Prepare data for village panels.
		Dictionary<string, UIPanel> allPanels = gameObject
			.GetComponentsInChildren<UIPanel> (true)
			.ToDictionary (x => x.gameObject.name, x => x);
		
		// Load panels variants.
		LoadResolutionChoicer (allPanels.Keys.Contains ("0_ResolutionPanel") ? allPanels ["0_ResolutionPanel"] : null);
		LoadGraphQualityChoicer (allPanels.Keys.Contains ("1_QualityPanel") ? allPanels ["1_QualityPanel"] : null);
		LoadSmoothChoicer (allPanels.Keys.Contains ("2_SmoothingPanel") ? allPanels ["2_SmoothingPanel"] : null);
		LoadFullscreenCheck (allPanels.Keys.Contains ("4_FullScreenPanel") ? allPanels ["4_FullScreenPanel"] : null);
		LoadVerticalSyncCheck (allPanels.Keys.Contains ("5_VerticalSynchPanel") ? allPanels ["5_VerticalSynchPanel"] : null);
		LoadGammaSlider (allPanels.Keys.Contains ("3_GammaPanel") ? allPanels ["3_GammaPanel"] : null);
		
		// Update panel status.
		UnChange ();
	}

	/// <summary>
	/// Load resolution choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadResolutionChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = BaseSettings<GraphicSettings>.Instance.CurrentResolution.PossibleValues.Select (x => OtherUtils.ResolutionToString (x, true)).ToArray ();
		String selected = OtherUtils.ResolutionToString (BaseSettings<GraphicSettings>.Instance.CurrentResolution.Value, true);
		Action onAction = () => {
			BaseSettings<GraphicSettings>.Instance.CurrentResolution.Value = OtherUtils.StringToResolution (resolutionChoicer.GetCurrentValue ());
			// Update panel status.
			Change("by LoadResolutionChoicer in GraphicSettingsPanel");
		};
		AddDropChoicer (targetPanel, 150, 225, varinats, selected, onAction, ref resolutionChoicer, true);
	}

	/// <summary>
	/// Load graphics quality choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadGraphQualityChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = ((GraphicSettings.GraphicsQuality[])Enum.GetValues (typeof(GraphicSettings.GraphicsQuality))).Select (x => EnumLocalizator.LocalizedName (x)).ToArray ();
		String selected = EnumLocalizator.LocalizedName(BaseSettings<GraphicSettings>.Instance.GraphicsQualityLevel.Value);
		Action onAction = () => {
			BaseSettings<GraphicSettings>.Instance.GraphicsQualityLevel.Value = EnumLocalizator.ParseFromLocalizedString(GraphicSettings.GraphicsQuality.High, graphQualityChoicer.GetCurrentValue());
			Change("by LoadGraphQualityChoicer in GraphicSettingsPanel");
		};
		AddDropChoicer (targetPanel, 150, 170, varinats, selected, onAction, ref graphQualityChoicer, true);
	}

	/// <summary>
	/// Load smooth level choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadSmoothChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = ((GraphicSettings.Smooth[])Enum.GetValues (typeof(GraphicSettings.Smooth))).Select (x => EnumLocalizator.LocalizedName (x)).ToArray ();
		String selected = EnumLocalizator.LocalizedName(BaseSettings<GraphicSettings>.Instance.SmoothType.Value);
		Action onAction = () => {
			BaseSettings<GraphicSettings>.Instance.SmoothType.Value = EnumLocalizator.ParseFromLocalizedString(GraphicSettings.Smooth.Off, smoothChoicer.GetCurrentValue());
			Change("by LoadSmoothChoicer in GraphicSettingsPanel");
		};
		AddDropChoicer (targetPanel, 150, 115, varinats, selected, onAction, ref smoothChoicer, true);
	}

	/// <summary>
	/// Load fullscreen checkbutton and panel object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadFullscreenCheck(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		Action onAction = () => {
			BaseSettings<GraphicSettings>.Instance.FullScreen.Value = fullscreenCheck.Value;
			Change("by LoadFullscreenCheck in GraphicSettingsPanel");
		};
		AddCheck (targetPanel, 0, 10, BaseSettings<GraphicSettings>.Instance.FullScreen.Value, onAction, ref fullscreenCheck, true);
	}

	/// <summary>
	/// Load vertical sync checkbutton and panel object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadVerticalSyncCheck(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		Action onAction = () => {
			BaseSettings<GraphicSettings>.Instance.VerticalSync.Value = verticalSyncCheck.Value;
			Change("by LoadVerticalSyncCheck in GraphicSettingsPanel");
		};
		AddCheck (targetPanel, 0, -45, BaseSettings<GraphicSettings>.Instance.VerticalSync.Value, onAction, ref verticalSyncCheck);
	}

	/// <summary>
	/// Load gamma value slider.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadGammaSlider(UIPanel targetPanel = null) {
		Action onAction = () => {
			BaseSettings<GraphicSettings>.Instance.GammaValue.Value = gammaSlider.currentValue;
			Change("by LoadGammaSlider in GraphicSettingsPanel");
		};
		AddSlider (targetPanel, 150, 65, BaseSettings<GraphicSettings>.Instance.GammaValue.Min, BaseSettings<GraphicSettings>.Instance.GammaValue.Max, BaseSettings<GraphicSettings>.Instance.GammaValue.Value, onAction, ref gammaSlider);
	}

	/// <summary>
	/// Apply settings changes.
	/// </summary>
	public override ApplyType Apply() {
		// Apply settings.
		ApplyType result = BaseSettings<GraphicSettings>.Instance.Apply();
		// Update Panel status.
		LoadSettings ();
		return result;
	}

	/// <summary>
	/// Cancel settings changes.
	/// </summary>
	public override void Cancel() {
		BaseSettings<GraphicSettings>.Instance.Reset();
		LoadSettings ();
	}
}
