using System;
using System.Collections.Generic;
using System.Linq;

using Helpers;
using UnityEngine;

using Object = UnityEngine.Object;


public class CommonSettingsPanel : ParentSettingsPanel
{
	/// <summary>
	/// Theme choicer object.
	/// </summary>
	public DropChoicer themeChoicer;

	/// <summary>
	/// Language choicer object.
	/// </summary>
	public DropChoicer languageChoicer;

	/// <summary>
	/// Calculate score checkbutton object.
	/// </summary>
	public CheckButton calculateScoreCheck;

	/// <summary>
	/// Show assistant checkbutton object.
	/// </summary>
	public CheckButton showAssistCheck;

	/// <summary>
	/// Show animation of marker appearance checkbutton object.
	/// </summary>
	public CheckButton showAnimationOfMarkerAppearanceCheck;

	/// <summary>
	/// Show effect of marker appearance checkbutton object.
	/// </summary>
	public CheckButton showEffectOfMarkerAppearanceCheck;

	/// <summary>
	/// Show demo controls checkbutton object.
	/// </summary>
	public CheckButton showDemoControlsCheck;

	/// <summary>
	/// All panels in this settings panel.
	/// </summary>
	private Dictionary<string, UIPanel> allPanels;

	/// <summary>
	/// Load settings objectrs.
	/// </summary>
	public override void LoadSettings() {
		// Prepare data for village panels.
		allPanels = (gameObject.GetComponentsInChildren<UIPanel> (true))
			.ToDictionary (x => x.gameObject.name, x => x);
		
		// Load panels variants.
		LoadThemeChoicer (allPanels.Keys.Contains ("0_ThemesPanel") ? allPanels ["0_ThemesPanel"] : null);
		LoadLanguageChoicer (allPanels.Keys.Contains ("1_LanguagePanel") ? allPanels ["1_LanguagePanel"] : null);
		LoadAssistCheck (allPanels.Keys.Contains ("4_ShowAssistantPanel") ? allPanels ["4_ShowAssistantPanel"] : null);
		LoadCalculateScoreCheck (allPanels.Keys.Contains ("3_CalculateScoresPanel") ? allPanels ["3_CalculateScoresPanel"] : null);
		LoadShowMarkerAppearanceAnimationCheck (allPanels.Keys.Contains ("5_ShowAnimationOnMarkerAppearancePanel") ? allPanels ["5_ShowAnimationOnMarkerAppearancePanel"] : null);
		LoadShowMarkerAppearanceEffectCheck (allPanels.Keys.Contains ("6_ShowEffectOnMarkerAppearancePanel") ? allPanels ["6_ShowEffectOnMarkerAppearancePanel"] : null,
			BaseSettings<InterfaceSettings>.Instance.ShowAnimationOnMarkerAppearance.Value);
		LoadShowDemoControlsCheck (allPanels.Keys.Contains ("7_ShowDemoControlsPanel") ? allPanels ["7_ShowDemoControlsPanel"] : null);
		
		// Update panel status.
		UnChange ();
	}

	/// <summary>
	/// Load assist checkbutton and panel object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadAssistCheck(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		Action onAction = () => {
			BaseSettings<InterfaceSettings>.Instance.ShowAssistant.Value = showAssistCheck.Value;

			Change();
		};
		AddCheck (targetPanel, 0, 65, BaseSettings<InterfaceSettings>.Instance.ShowAssistant.Value, onAction, ref showAssistCheck);
	}

	/// <summary>
	/// Load calculate score checkbutton and panel object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadCalculateScoreCheck(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		Action onAction = () => {
			BaseSettings<InterfaceSettings>.Instance.CalculateScore.Value = calculateScoreCheck.Value;

			Change();
		};
		AddCheck (targetPanel, 0, 115, BaseSettings<InterfaceSettings>.Instance.CalculateScore.Value, onAction, ref calculateScoreCheck);
	}

	/// <summary>
	/// Themes choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadThemeChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = ((InterfaceSettings.ThemeType[])Enum.GetValues (typeof(InterfaceSettings.ThemeType))).Select (x => EnumLocalizator.LocalizedName (x)).ToArray ();
		String selected = EnumLocalizator.LocalizedName(BaseSettings<InterfaceSettings>.Instance.Theme.Value);
		Action onAction = () => {
			BaseSettings<InterfaceSettings>.Instance.Theme.Value = EnumLocalizator.ParseFromLocalizedString(themeChoicer.GetCurrentValue());
			// Update panel status.
			Change();
		};
		AddDropChoicer (targetPanel, 150, 225, varinats, selected, onAction, ref themeChoicer);
	}
	
	/// <summary>
	/// Language choicer object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadLanguageChoicer(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		String[] varinats = BaseSettings<InterfaceSettings>.Instance.Language.PossibleValues.ToArray();
		String selected = BaseSettings<InterfaceSettings>.Instance.Language.Value;
		Action onAction = () => {
			BaseSettings<InterfaceSettings>.Instance.Language.Value = languageChoicer.GetCurrentValue();
			// Update panel status.
			Change();
		};
		AddDropChoicer (targetPanel, 150, 170, varinats, selected, onAction, ref languageChoicer);
	}

	/// <summary>
	/// Load show marker appearance animation checkbutton and panel object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadShowMarkerAppearanceAnimationCheck(UIPanel targetPanel = null) {
		if (targetPanel == null) {
			return;
		}
		Action onAction = () => {
			BaseSettings<InterfaceSettings>.Instance.ShowAnimationOnMarkerAppearance.Value = showAnimationOfMarkerAppearanceCheck.Value;
			// update effect setting value.
			BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value = false;
			LoadShowMarkerAppearanceEffectCheck (allPanels.Keys.Contains ("6_ShowEffectOnMarkerAppearancePanel") ? allPanels ["6_ShowEffectOnMarkerAppearancePanel"] : null, 
				BaseSettings<InterfaceSettings>.Instance.ShowAnimationOnMarkerAppearance.Value);

			Change();
		};
		AddCheck (targetPanel, 0, 10, BaseSettings<InterfaceSettings>.Instance.ShowAnimationOnMarkerAppearance.Value, onAction, ref showAnimationOfMarkerAppearanceCheck, true);
	}

	/// <summary>
	/// Load show marker appearance effect checkbutton and panel object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadShowMarkerAppearanceEffectCheck(UIPanel targetPanel = null, Boolean enable = true) {
		if (targetPanel == null) {
			return;
		}
		Action onAction = () => {
			BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value = showEffectOfMarkerAppearanceCheck.Value;

			Change();
		};
		AddCheck (targetPanel, 0, -45, BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value, onAction, ref showEffectOfMarkerAppearanceCheck, enable);
	}

	/// <summary>
	/// Load show demo marker control checkbutton and panel object.
	/// </summary>
	/// <param name="targetPanel">Target uiPanel.</param>
	private void LoadShowDemoControlsCheck(UIPanel targetPanel = null, Boolean enable = true) {
		if (targetPanel == null) {
			return;
		}
		Action onAction = () => {
			BaseSettings<InterfaceSettings>.Instance.ShowDemoControls.Value = showDemoControlsCheck.Value;

			Change();
		};
		AddCheck (targetPanel, 0, -100, BaseSettings<InterfaceSettings>.Instance.ShowDemoControls.Value, onAction, ref showDemoControlsCheck, enable);
	}

	/// <summary>
	/// Apply settings changes.
	/// </summary>
	public override ApplyType Apply() {
		ApplyType result = BaseSettings<InterfaceSettings>.Instance.Apply();
		LoadSettings ();
		return result;
	}

	/// <summary>
	/// Cancel settings changes.
	/// </summary>
	public override void Cancel() {
		BaseSettings<InterfaceSettings>.Instance.Reset();
		LoadSettings ();
	}
}
