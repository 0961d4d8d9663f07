/*
 * Video tab: binds a capture-device drop-down, a resolution drop-down and a two-camera check box
 * to the VideoSettings singleton. LoadSettings finds child panels by name, builds the controls and
 * clears the dirty flag. Apply and Cancel call the singleton's Apply or Reset and then rebuild.
 * The drop-down callbacks turn the shown string back into a Resolution or WebCamDevice before
 * storing it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class VideoSettingsPanel : ParentSettingsPanel {
    /// <summary> Основная камера </summary>
    public DropChoicer captureDeviceChoicer = null;
    /// <summary> Форматы изображения </summary>
    public DropChoicer videoResolutionChoicer = null;
    /// <summary> Тоглер 2х-камерности </summary>
    public CheckButton twoCamsChecker = null;

    public override void LoadSettings() {
        Dictionary<string, UIPanel> panels = gameObject.GetComponentsInChildren<UIPanel>(true).ToDictionary(
                new Func<UIPanel, string>(
                    (UIPanel x) => {
                        return x.gameObject.name;
                    }
                ),
                new Func<UIPanel, UIPanel>(
                    (UIPanel x) => {
                        return x;
                    }
                )
        );

        LoadCaptureDeviceChoicer(panels.Keys.Contains("0_VideoResolutionPanel")
                ? panels["0_VideoResolutionPanel"] : null);
        LoadVideoResolutionChoicer(panels.Keys.Contains("1_CaptureDevicePanel")
                ? panels["1_CaptureDevicePanel"] : null);
        LoadTwoCamsChecker(panels.Keys.Contains("2_TwoCamsPanel")
                ? panels["2_TwoCamsPanel"] : null);
        UnChange();
    }
    public override ApplyType Apply() {
        ApplyType retType = BaseSettings<VideoSettings>.Instance.Apply();
        LoadSettings();
        return retType;
    }
    public override void Cancel() {
        BaseSettings<VideoSettings>.Instance.Reset();
        LoadSettings();
    }

    void LoadVideoResolutionChoicer(UIPanel targetPanel = null) {
        if(targetPanel == null) {
            return;
        }
        // Each resolution is shown as the string OtherUtils.ResolutionToString produces, and the
        // callback parses the selection back with StringToResolution.
        string[] _possibleValues = BaseSettings<VideoSettings>.Instance.VideoResolution.PossibleValues.
            Select(
                new System.Func<Resolution, string>(
                    (Resolution x) => {return OtherUtils.ResolutionToString(x);}
                )
            ).ToArray();
        string _currentValue = OtherUtils.ResolutionToString(BaseSettings<VideoSettings>.Instance.VideoResolution.Value);

		System.Action onChangeEvent = new System.Action(() => {
			Resolution choicedResolution = OtherUtils.StringToResolution(videoResolutionChoicer.GetCurrentValue());

			// A listed resolution is matched on width and height only.
			Resolution? resultResolution = BaseSettings<VideoSettings>.Instance.VideoResolution.PossibleValues.Find(
				(Resolution x) => {
					return (x.height == choicedResolution.height)
						&& (x.width == choicedResolution.width);
				}
			);
			if(resultResolution != null) {
				BaseSettings<VideoSettings>.Instance.VideoResolution.Value = (Resolution)resultResolution;
			}
            Change("by LoadVideoResolutionChoicer in VideoSettingsPanel");
		});
        AddDropChoicer(targetPanel, 150, 170, _possibleValues, _currentValue, onChangeEvent, ref videoResolutionChoicer);
    }
    void LoadCaptureDeviceChoicer(UIPanel targetPanel = null) {
        if(targetPanel == null) {
            return;
        }
        // Devices are offered by name, and the callback rebuilds a name-to-device dictionary on
        // every change to look up the selection. ToDictionary throws if two devices share a name.
        List<string> _possibleValues = BaseSettings<VideoSettings>.Instance.MainCam.PossibleValues.Select(
                new Func<WebCamDevice, string>(
                    (WebCamDevice x) => {return x.name;}
                )
        ).ToList();
        string _currentValue = BaseSettings<VideoSettings>.Instance.MainCam.Value.name;
        System.Action onChangeEvent = new System.Action(() => {
            BaseSettings<VideoSettings>.Instance.MainCam.Value =
                BaseSettings<VideoSettings>.Instance.MainCam.PossibleValues.ToDictionary(
                    new Func<WebCamDevice, string>(
                        (WebCamDevice x) => {return x.name;}
                    ),
                    new Func<WebCamDevice, WebCamDevice>(
                        (WebCamDevice x) => {return x;}
                    )
                )[captureDeviceChoicer.GetCurrentValue()];
            Change("by LoadCaptureDeviceChoicer in VideoSettingsPanel");
        });
        // With no devices, one message entry serves as both the only option and the current value,
        // and the drop-down is disabled.
        if(_possibleValues.Count > 0) {
            AddDropChoicer(targetPanel, 150, 225, _possibleValues.ToArray(), _currentValue, onChangeEvent, ref captureDeviceChoicer);
        }
        else {
            _currentValue = "Камера не найдена";
            _possibleValues.Add("Камера не найдена");
            AddDropChoicer(targetPanel, 150, 225, _possibleValues.ToArray(), _currentValue, onChangeEvent, ref captureDeviceChoicer, false);
        }
    }
    /// <summary>
    /// The two-camera box always starts unchecked, has a no-op callback and is disabled.
    /// </summary>
    void LoadTwoCamsChecker(UIPanel targetPanel = null) {
        System.Action onChangeEvent = new System.Action(() => {
        });
        AddCheck(targetPanel, 0, 115, false, onChangeEvent, ref twoCamsChecker, false);
    }
}
