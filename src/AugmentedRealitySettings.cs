using System;
using System.Collections.Generic;
using System.Linq;

using Helpers;
using UnityEngine;

using Object = UnityEngine.Object;


/// <summary>
/// Augmented reality parameters.
/// </summary>
public class AugmentedRealitySettings : ParentSettingsPanel
{
	/// <summary>
	/// Marker choicer object.
	/// </summary>
	public DropChoicer markerTypeChoicer;

	/// <summary>
	/// Detect quality choicer object.
	/// </summary>
	public DropChoicer recognizeQualityChoicer;

	/// <summary>
	/// Scale slider object.
	/// </summary>
	public CustomSlider markerScaleSlider;

	/// <summary>
	/// Apply settings changes.
	/// </summary>
	public override ApplyType Apply() {
		ApplyType result = BaseSettings<ARSettings>.Instance.Apply();
		LoadSettings ();
		return result;
	}

	/// <summary>
	/// Cancel settings changes.
	/// </summary>
	public override void Cancel() {
		BaseSettings<ARSettings>.Instance.Reset();
		LoadSettings ();
	}

	/// <summary>
	/// Load augmented reality settings objects.
	/// </summary>
	public override void LoadSettings() {
		// Prepare data for village panels.
		Dictionary<string, UIPanel> allPanels = gameObject
			.GetComponentsInChildren<UIPanel> (true)
				.ToDictionary (x => x.gameObject.name, x => x);

		// Load panels variants.
		LoadMarkerTypeChoicer (allPanels.Keys.Contains ("0_MarkerTypePanel") ? allPanels ["0_MarkerTypePanel"] : null);
		LoadRecognizeQualityChoicer (allPanels.Keys.Contains ("1_DetectionQualityPanel") ? allPanels ["1_DetectionQualityPanel"] : null);
		LoadMarkerScaleSlider (allPanels.Keys.Contains ("2_MarkerScalePanel") ? allPanels ["2_MarkerScalePanel"] : null);

		// Update panel status.
		UnChange ();
	}

	/// <summary>
	/// Load marker type choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadMarkerTypeChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = ((ARSettings.MarkersType[])Enum.GetValues (typeof(ARSettings.MarkersType))).Select (x => EnumLocalizator.LocalizedName (x)).ToArray ();
		String selected = EnumLocalizator.LocalizedName(BaseSettings<ARSettings>.Instance.TypeOfMakers.Value);
		Action onAction = () => {
			BaseSettings<ARSettings>.Instance.TypeOfMakers.Value = EnumLocalizator.ParseFromLocalizedString(ARSettings.MarkersType.Fiducial, markerTypeChoicer.GetCurrentValue());
			// Update panel status.
			Change("by markerTypeChoicerAction in AugmentedRealitySettings");
		};
		AddDropChoicer (targetPanel, 150, 225, varinats, selected, onAction, ref markerTypeChoicer, true);
	}

	/// <summary>
	/// Load recognize quality choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadRecognizeQualityChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = ((ARSettings.MarkerRecognizeQuality[])Enum.GetValues (typeof(ARSettings.MarkerRecognizeQuality))).Select (x => EnumLocalizator.LocalizedName (x)).ToArray ();
		String selected = EnumLocalizator.LocalizedName(BaseSettings<ARSettings>.Instance.RecognizeQuality.Value);
		Action onAction = () => {
			BaseSettings<ARSettings>.Instance.RecognizeQuality.Value = EnumLocalizator.ParseFromLocalizedString(ARSettings.MarkerRecognizeQuality.High, recognizeQualityChoicer.GetCurrentValue());
			// Update panel status.
			Change("by recognizeQualityChoicerAction in AugmentedRealitySettings");
		};
		AddDropChoicer (targetPanel, 150, 170, varinats, selected, onAction, ref recognizeQualityChoicer, true);
	}

	/// <summary>
	/// Load slider of marker scale choicer.
	/// </summary>
	/// <param name="targetPanel">Target panel.</param>
	private void LoadMarkerScaleSlider(UIPanel targetPanel = null) {
		Action onAction = () => {
			BaseSettings<ARSettings>.Instance.MarkerSizeScale.Value = markerScaleSlider.currentValue;
			// Update panel status.
			Change("by markerScaleSliderAction in AugmentedRealitySettings");
		};
		AddSlider (targetPanel, 150, 115, BaseSettings<ARSettings>.Instance.MarkerSizeScale.Min,
			BaseSettings<ARSettings>.Instance.MarkerSizeScale.Max,
			BaseSettings<ARSettings>.Instance.MarkerSizeScale.Value,
			onAction, ref markerScaleSlider, true);
	}
}
