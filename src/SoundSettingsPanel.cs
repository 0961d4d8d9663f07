/*
 * Sound tab: LoadSettings maps child UIPanels by GameObject name and builds a regime drop-down and
 * four volume sliders from the AudioSettings singleton, then clears the dirty flag. Each slider
 * callback writes the slider value straight into its settings entry and marks the panel changed.
 * Apply and Cancel call the singleton's Apply or Reset and then rebuild the controls from it.
 * Every control here is created disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SoundSettingsPanel : ParentSettingsPanel {
    public DropChoicer audioRegimeChoicer = null;

    public CustomSlider commonLevelSlider = null;
    public CustomSlider musicLevelSlider = null;
    public CustomSlider effectLevelSlider = null;
    public CustomSlider voiceLevelSlider = null;

    public override void LoadSettings() {
        // Inactive child panels are included, and ToDictionary throws if two child panels share a
        // GameObject name.
        Dictionary<string, UIPanel> panels = gameObject.GetComponentsInChildren<UIPanel>(true).ToDictionary(
                new System.Func<UIPanel, string>(
                    (UIPanel x) => {
                        return x.gameObject.name;
                    }
                ),
                new System.Func<UIPanel, UIPanel>(
                    (UIPanel x) => {
                        return x;
                    }
                )
        );
        // A panel name that is not found is passed on as null.
        LoadAudioRegimeChoicer(panels.Keys.Contains("0_RegimePanel")
                ? panels["0_RegimePanel"] : null);

        LoadCommonLevelSlider(panels.Keys.Contains("1_CommonLevelPanel")
                ? panels["1_CommonLevelPanel"] : null);
        LoadMusicLevelSlider(panels.Keys.Contains("2_MusicLevelPanel")
                ? panels["2_MusicLevelPanel"] : null);
        LoadEffectLeverSlider(panels.Keys.Contains("3_EffectLevelPanel")
                ? panels["3_EffectLevelPanel"] : null);
        LoadVoiceLevelSlider(panels.Keys.Contains("4_VoiceLevelPanel")
                ? panels["4_VoiceLevelPanel"] : null);
        // Clearing the flag after the build means a freshly loaded tab counts as unchanged.
        UnChange();
    }
    /// <summary>
    /// Reloading after Apply shows the applied values and clears the dirty flag.
    /// </summary>
    public override ApplyType Apply() {
        ApplyType retType = BaseSettings<AudioSettings>.Instance.Apply();
        LoadSettings();
        return retType;
    }
    /// <summary>
    /// Reset followed by a reload puts the controls back to the stored settings.
    /// </summary>
    public override void Cancel() {
        BaseSettings<AudioSettings>.Instance.Reset();
        LoadSettings();
    }

    void LoadAudioRegimeChoicer(UIPanel targetPanel = null) {
        if(targetPanel == null) {
            return;
        }
        // The regime drop-down offers the single value "0", with a no-op callback, and is shown
        // disabled.
        string[] _possibleValues = new string[] {"0"};
        string _currentValue = "0";
        System.Action _onChange = new System.Action(delegate() {});
        AddDropChoicer(targetPanel, 150, 225, _possibleValues, _currentValue, _onChange, ref audioRegimeChoicer, false);
    }

    /// <summary>
    /// The callback reads the commonLevelSlider field rather than a local, so it sees the instance
    /// AddSlider writes back through ref.
    /// </summary>
    void LoadCommonLevelSlider(UIPanel targetPanel = null) {
        System.Action onChangeEvent = new System.Action(
            delegate() {
                BaseSettings<AudioSettings>.Instance.CommomLevel.Value = commonLevelSlider.currentValue;      
                Change("by LoadCommonLevelSlider in SoundSettingsPanel");
            }
        );
        // The rows share x 150 and step down through y 170, 115, 65 and 10 for the four sliders.
        AddSlider(targetPanel, 150, 170,
            BaseSettings<AudioSettings>.Instance.CommomLevel.Min,
            BaseSettings<AudioSettings>.Instance.CommomLevel.Max,
            BaseSettings<AudioSettings>.Instance.CommomLevel.Value,
            onChangeEvent, ref commonLevelSlider, false);

    }
    void LoadMusicLevelSlider(UIPanel targetPanel = null) {
        System.Action onChangeEvent = new System.Action(
            delegate() {
                BaseSettings<AudioSettings>.Instance.MusicLevel.Value = musicLevelSlider.currentValue;      
                Change("by LoadMusicLevelSlider in SoundSettingsPanel");
            }
        );
        AddSlider(targetPanel, 150, 115,
            BaseSettings<AudioSettings>.Instance.MusicLevel.Min,
            BaseSettings<AudioSettings>.Instance.MusicLevel.Max,
            BaseSettings<AudioSettings>.Instance.MusicLevel.Value,
            onChangeEvent, ref musicLevelSlider, false);
    }
    void LoadEffectLeverSlider(UIPanel targetPanel = null) {
        System.Action onChangeEvent = new System.Action(
            delegate() {
                BaseSettings<AudioSettings>.Instance.EffectLevel.Value = effectLevelSlider.currentValue;      
                Change("by LoadEffectLeverSlider in SoundSettingsPanel");
            }
        );
        AddSlider(targetPanel, 150, 65,
            BaseSettings<AudioSettings>.Instance.EffectLevel.Min,
            BaseSettings<AudioSettings>.Instance.EffectLevel.Max,
            BaseSettings<AudioSettings>.Instance.EffectLevel.Value,
            onChangeEvent, ref effectLevelSlider, false);
    }
    void LoadVoiceLevelSlider(UIPanel targetPanel = null) {
        System.Action onChangeEvent = new System.Action(
            delegate() {
                BaseSettings<AudioSettings>.Instance.VoiceLevel.Value = voiceLevelSlider.currentValue;      
                Change("by LoadVoiceLevelSlider in SoundSettingsPanel");
            }
        );
        AddSlider(targetPanel, 150, 10,
            BaseSettings<AudioSettings>.Instance.VoiceLevel.Min,
            BaseSettings<AudioSettings>.Instance.VoiceLevel.Max,
            BaseSettings<AudioSettings>.Instance.VoiceLevel.Value,
            onChangeEvent, ref voiceLevelSlider, false);
    }
}
