// The settings window: its tabs build their drop choicers, check buttons and sliders from the
// six settings, Apply saves them to Settings/<name>.json, Cancel brings back what was saved, and a
// new start loads it. A new start here is a new process: the settings singletons and the camera
// list that the program keeps in statics start anew.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the settings window the way a user would. Each test starts the program afresh with a
/// chosen list of webcams and opens the window with Shift+S. It then works tabs, drop choicers,
/// check buttons and slider points through GUI clicks, and checks the applied effect, the
/// singletons' values and the JSON files. NewProcess clears the statics the settings keep, so a
/// NewStart after a save sees only what reached the data folder. Dispose runs NewProcess, puts back
/// the screen size and quality level read when the class first loaded, then leaves the scene and
/// folder cleanup to the base.
/// </summary>
public class SettingsTests : SceneTest, IDisposable
{
    /// <summary>
    /// Read once, when the class is first used and before any test changes them, so that Dispose
    /// can put them back after every test.
    /// </summary>
    static readonly int screenWidth = Screen.width, screenHeight = Screen.height;
    static readonly int quality = QualitySettings.GetQualityLevel();

    /// <summary>
    /// This hides the base Dispose, but the class names IDisposable again, so the interface maps to
    /// this method and xUnit calls it; that is why it ends by calling base.Dispose itself.
    /// </summary>
    public new void Dispose()
    {
        NewProcess();
        Screen.width = screenWidth;
        Screen.height = screenHeight;
        QualitySettings.SetQualityLevel(quality);
        base.Dispose();
    }

    /// <summary>
    /// Brings back the statics the settings use as a fresh process has them. That is the depth
    /// scale at 1, no webcams, no cached camera list and all six settings singletons unmade, so the
    /// next access builds each one from its JSON file.
    /// </summary>
    static void NewProcess()
    {
        Player.Reset();
        ARManager.DepthScale = 1f;
        WebCamTexture.hostDevices.Clear();
        // The cached camera list is private and static, so it is cleared by reflection; left set,
        // a new start would keep the previous test's cameras.
        typeof(VideoSettings).GetField("camList", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Singleton<GraphicSettings>.Instance = null;
        Singleton<AudioSettings>.Instance = null;
        Singleton<InterfaceSettings>.Instance = null;
        Singleton<Stereo3DSettings>.Instance = null;
        Singleton<VideoSettings>.Instance = null;
        Singleton<ARSettings>.Instance = null;
    }

    /// <summary>
    /// The webcams are added before StartProgram, because the video settings build their camera
    /// list from WebCamTexture.hostDevices while the program starts.
    /// </summary>
    static GUIManager NewStart(params string[] cameras)
    {
        NewProcess();
        WebCamTexture.hostDevices.AddRange(cameras.Select(name => new WebCamDevice(name)));
        return StartProgram();
    }

    /// <summary>
    /// Shift is held down over a whole press and release of S, with a frame on each side, so the S
    /// key arrives while Shift reads as held.
    /// </summary>
    static void ShiftS()
    {
        Input.PressKey(KeyCode.LeftShift);
        Player.Frame();
        Parts.Key(KeyCode.S);
        Input.ReleaseKey(KeyCode.LeftShift);
        Player.Frame();
    }

    /// <summary>
    /// The true argument also finds panels on tabs that are not shown; Single throws if no panel or
    /// more than one panel has the name.
    /// </summary>
    static Transform Panel(string name)
    {
        return GameObject.Find("GUI/RootPanel/SettingsPanel").GetComponentsInChildren<UIPanel>(true).Single(p => p.name == name).transform;
    }

    static T Control<T>(string panel) where T : Component { return Panel(panel).GetComponentsInChildren<T>(true).First(); }

    static string Shown(string panel) { return Control<DropChoicer>(panel).textLabel.text; }

    static string[] Choices(string panel)
    {
        return Control<DropChoicer>(panel).buttonContainer.GetComponentsInChildren<DropChoicerButton>(true).Select(b => b.Value).ToArray();
    }

    // Opens the choicer's list and clicks the value in it.
    static void Choose(string panel, string value)
    {
        // The first click opens the list. The second click looks only at active buttons, so it
        // finds the value only once the list is open, and Single fails if the value is missing.
        DropChoicer choicer = Control<DropChoicer>(panel);
        Assert.True(UICamera.Click(choicer.gameObject));
        Assert.True(UICamera.Click(choicer.buttonContainer.GetComponentsInChildren<DropChoicerButton>().Single(b => b.Value == value).gameObject));
        Player.Frame();
    }

    static void Check(string panel)
    {
        Assert.True(UICamera.Click(Control<CheckButton>(panel).gameObject));
        Player.Frame();
    }

    // The screen point at that part of the slider's line, as the GUI camera sees it.
    static Vector3 OnLine(CustomSlider slider, float part)
    {
        Camera cam = GameObject.Find("GUI/Camera").GetComponent<Camera>();
        // The slider's line runs 200 local units along the fill line's x axis, so part 0.5 is its
        // local point (100, 0, 0) carried to world and then to screen.
        return cam.WorldToScreenPoint(slider.fillLine.transform.TransformPoint(new Vector3(200f * part, 0f, 0f)));
    }

    /// <summary>
    /// Returns whether the click landed, which is false on a slider whose collider is off, as on
    /// the sound tab.
    /// </summary>
    static bool Press(string panel, float part)
    {
        CustomSlider slider = Control<CustomSlider>(panel);
        Input.mousePosition = OnLine(slider, part);
        bool clicked = UICamera.Click(slider.gameObject);
        Player.Frame();
        return clicked;
    }

    static string Saved(string name) { return Path.Combine(Application.persistentDataPath, "Settings", name + ".json"); }

    [Fact]
    public void TheWindowOpensWithTheCurrentValuesAndAnAppliedChangeSurvivesANewStart()
    {
        GUIManager gui = NewStart("Cam A", "Cam B");
        ShiftS();
        Assert.True(gui.SettingsPanel.Visible);
        // A fresh data folder means these are the defaults: the first theme and the RUS language.
        Assert.Equal(new[] { "Первая тема", "RUS" }, new[] { Shown("0_ThemesPanel"), Shown("1_LanguagePanel") });
        // The Apply button's collider stays off until some value changes.
        Assert.False(GameObject.Find("GUI/RootPanel/SettingsPanel/ApplyButton").GetComponent<BoxCollider>().enabled);

        Choose("0_ThemesPanel", "Вторая тема");
        Click("Графика");
        Assert.Equal("Высокое", Shown("1_QualityPanel"));
        Choose("1_QualityPanel", "Низкое");
        Choose("0_ResolutionPanel", "1600x900@60");
        Click("Видео");
        // This choicer lists the webcams given to NewStart, in that order.
        Assert.Equal(new[] { "Cam A", "Cam B" }, Choices("0_VideoResolutionPanel"));
        Choose("0_VideoResolutionPanel", "Cam B");
        Choose("1_CaptureDevicePanel", "1280x720");
        Click("Дополненная реальность");
        // Half way along the marker-scale slider gives a depth scale of 2.5 once the window is
        // confirmed.
        Assert.True(Press("2_MarkerScalePanel", 0.5f));
        // OK both applies the changes and closes the window.
        Click("ОК");
        Assert.False(gui.SettingsPanel.Visible);

        // Compared to three decimals, since the slider's value comes from a screen point.
        Assert.Equal(2.5f, ARManager.DepthScale, 3);
        // Low quality is level 0, and the chosen mode 1600x900@60 gives the screen size.
        Assert.Equal(new[] { 0, 1600, 900 }, new[] { QualitySettings.GetQualityLevel(), Screen.width, Screen.height });
        EVAugmentReality ar = MonoSingleton<EVAugmentReality>.instance;
        // Camera name, width and height are private fields of EVAugmentReality, so they are read
        // by reflection in this order.
        Assert.Equal(new object[] { "Cam B", 1280, 720 }, new[] { "camDevice", "camWidth", "camHeight" }
            .Select(f => typeof(EVAugmentReality).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ar)));
        Assert.All(new[] { "InterfaceSettings", "GraphicSettings", "VideoSettings", "ARSettings" }, name => Assert.True(File.Exists(Saved(name))));

        // The same cameras come back, so the saved Cam B is still on the list and is kept.
        gui = NewStart("Cam A", "Cam B");
        Assert.Equal(2.5f, ARManager.DepthScale, 3);
        ShiftS();
        Assert.Equal("Вторая тема", Shown("0_ThemesPanel"));
        Assert.Equal("Низкое", Shown("1_QualityPanel"));
        Assert.Equal("Cam B", Shown("0_VideoResolutionPanel"));
        Assert.Equal("1280x720", Shown("1_CaptureDevicePanel"));
    }

    // Cancel, and Default (the GUI's reset when a level loads), bring back what was saved and apply it.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CancelAndALevelLoadBringBackWhatWasSaved(bool levelLoad)
    {
        // Middle is applied, giving quality level 1, then Low is picked but not applied. Both
        // paths must drop Low, bring back Middle and close the window.
        GUIManager gui = NewStart();
        ShiftS();
        Click("Графика");
        Choose("1_QualityPanel", "Среднее");
        Click("Применить");
        Choose("1_QualityPanel", "Низкое");

        if (levelLoad)
        {
            // Loading a level resets the GUI; the two frames let the load and the reset run.
            Application.LoadLevel("L0706");
            Player.Frames(2);
        }
        else
            Click("Отмена");

        Assert.False(gui.SettingsPanel.Visible);
        Assert.Equal(GraphicSettings.GraphicsQuality.Middle, BaseSettings<GraphicSettings>.Instance.GraphicsQualityLevel.Value);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        ShiftS();
        Assert.Equal("Среднее", Shown("1_QualityPanel"));
    }

    [Fact]
    public void TheMarkerEffectBoxIsEnabledOnlyWithTheAnimationBox()
    {
        NewStart();
        ShiftS();
        CheckButton effect = Control<CheckButton>("6_ShowEffectOnMarkerAppearancePanel");
        // The effect box starts unclickable because the animation box starts unchecked.
        Assert.False(effect.collider.enabled);

        Check("5_ShowAnimationOnMarkerAppearancePanel");
        Assert.True(effect.collider.enabled);
        Check("6_ShowEffectOnMarkerAppearancePanel");
        Assert.True(BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value);
        Assert.Equal("check_button_true", effect.GetComponent<UISprite>().spriteName);

        // Unchecking the animation box disables the effect box and also clears it, both on the
        // button and in the setting.
        Check("5_ShowAnimationOnMarkerAppearancePanel");
        Assert.False(effect.collider.enabled);
        Assert.False(effect.Value);
        Assert.False(BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value);
    }

    // A press sets the value under the pointer, a drag moves it on up to the end; the fill shows it.
    // The sound tab's sliders are built disabled.
    [Fact]
    public void ASliderFollowsThePressAndTheDragWithinItsRange()
    {
        NewStart();
        ShiftS();
        Click("Графика");
        CustomSlider gamma = Control<CustomSlider>("3_GammaPanel");
        // The expectations fit a line from 0.1 at its start to 5 at its end, 200 units long. The
        // starting gamma of about 1 gives a fill of 200 * (1 - 0.1) / 4.9, about 37.
        Assert.Equal(37, gamma.fillLine.width);

        Assert.True(Press("3_GammaPanel", 0.5f));
        // The press at 0.5 gives 0.1 + 0.5 * 4.9 = 2.55 and a fill of 100. The Apply button then
        // wakes.
        Assert.Equal(2.55f, BaseSettings<GraphicSettings>.Instance.GammaValue.Value, 3);
        Assert.Equal(100, gamma.fillLine.width);
        Assert.True(GameObject.Find("GUI/RootPanel/SettingsPanel/ApplyButton").GetComponent<BoxCollider>().enabled);
        // The drag moves the value by the same quarter line, from 0.5 to 0.75: 0.1 + 0.75 * 4.9 =
        // 3.775.
        UICamera.Drag(gamma.gameObject, OnLine(gamma, 0.75f) - OnLine(gamma, 0.5f));
        Assert.Equal(3.775f, gamma.currentValue, 3);
        // A further half line from 0.75 would reach 1.25, so the value stops at the end: 5, with a
        // full fill of 200.
        UICamera.Drag(gamma.gameObject, OnLine(gamma, 1f) - OnLine(gamma, 0.5f));
        Assert.Equal(5f, BaseSettings<GraphicSettings>.Instance.GammaValue.Value);
        Assert.Equal(200, gamma.fillLine.width);

        Click("Звук");
        // The sound sliders are disabled, so the press misses and the common level keeps its 1.
        Assert.False(Press("1_CommonLevelPanel", 0.5f));
        Assert.Equal(1f, BaseSettings<AudioSettings>.Instance.CommomLevel.Value);
    }

    // A drop choicer lists its values from the top down, an odd number of them or an even; the
    // smoothing chosen and applied is the antialiasing.
    [Fact]
    public void TheGraphicsChoicersListTheirValuesDownwardAndTheSmoothingApplies()
    {
        NewStart();
        ShiftS();
        Click("Графика");
        foreach (string panel in new[] { "1_QualityPanel", "2_SmoothingPanel" })
        {
            DropChoicer choicer = Control<DropChoicer>(panel);
            // Sorting the buttons from highest y to lowest must give the choicer's own order of
            // values, on both panels.
            Assert.Equal(choicer.values, choicer.buttonContainer.GetComponentsInChildren<DropChoicerButton>(true)
                .OrderByDescending(b => b.transform.localPosition.y).Select(b => b.Value));
        }

        Choose("2_SmoothingPanel", "4X");
        Click("Применить");
        // The applied 4X smoothing sets QualitySettings.antiAliasing to 4.
        Assert.Equal(4, QualitySettings.antiAliasing);
    }

    [Fact]
    public void WithoutACameraTheVideoTabSaysSoAndOffersTheWideModes()
    {
        NewStart();
        ShiftS();
        Click("Видео");

        Assert.Equal("Камера не найдена", Shown("0_VideoResolutionPanel"));
        // With no webcam the camera choicer shows that text and cannot be clicked.
        Assert.False(Control<DropChoicer>("0_VideoResolutionPanel").collider.enabled);
        Assert.Equal(new[] { "640x360", "864x486", "960x540", "1280x720", "1366x768", "1600x900", "1920x1080" }, Choices("1_CaptureDevicePanel"));
    }

    // What the JSON files hold comes back through the settings' own values: their callbacks run
    // again, and their ranges, enums and sets still hold.
    [Fact]
    public void ANewStartLoadsTheSavedSettingsWithTheirCallbacksAndChecks()
    {
        // Each setting is changed in code and saved on its own, so the second start reads every
        // value from its file.
        NewStart("Cam A", "Cam B");
        ARSettings ar = BaseSettings<ARSettings>.Instance;
        ar.MarkerSizeScale.Value = 2f;
        ar.RecognizeQuality.Value = ARSettings.MarkerRecognizeQuality.Low;
        ar.Save();
        Stereo3DSettings stereo = BaseSettings<Stereo3DSettings>.Instance;
        stereo.StereoMode.Value = Stereo3D.StereoMode.Chess;
        stereo.ZeroParallax.Value = 0.8f;
        stereo.Save();
        BaseSettings<AudioSettings>.Instance.MusicLevel.Value = 0.3f;
        BaseSettings<AudioSettings>.Instance.Save();
        BaseSettings<InterfaceSettings>.Instance.Language.Value = "UKR";
        BaseSettings<InterfaceSettings>.Instance.Save();
        BaseSettings<GraphicSettings>.Instance.SmoothType.Value = GraphicSettings.Smooth.X4;
        BaseSettings<GraphicSettings>.Instance.Save();
        BaseSettings<VideoSettings>.Instance.MainCam.Value = new WebCamDevice("Cam B");
        BaseSettings<VideoSettings>.Instance.Save();

        NewStart("Cam A", "Cam B");
        ar = BaseSettings<ARSettings>.Instance;
        // The saved marker scale of 2 reaches ARManager through the setting's callback, which runs
        // again on load.
        Assert.Equal(2f, ARManager.DepthScale);
        Assert.Equal(ARSettings.MarkerRecognizeQuality.Low, ar.RecognizeQuality.Value);
        Stereo3D s3d = GameObject.Find("SceneCamera").GetComponent<Stereo3D>();
        Assert.Equal(Stereo3D.StereoMode.Chess, s3d.stereoMode);
        // The zero parallax setting maps through tan(value * pi / 2), so 0.8 gives tan(0.4 * pi).
        Assert.Equal(Mathf.Tan(0.4f * Mathf.PI), s3d.zeroParallax, 3);
        Assert.Equal(0.3f, BaseSettings<AudioSettings>.Instance.MusicLevel.Value);
        Assert.Equal("UKR", BaseSettings<InterfaceSettings>.Instance.Language.Value);
        Assert.Equal(GraphicSettings.Smooth.X4, BaseSettings<GraphicSettings>.Instance.SmoothType.Value);
        Assert.Equal("Cam B", BaseSettings<VideoSettings>.Instance.MainCam.Value.name);

        // Each assignment breaks a rule of its setting: 6 is out of the scale's range, 7 is not a
        // marker type, DEU is not a known language and Cam C is not a host camera. The next assert
        // shows every value, and the depth scale, unchanged.
        ar.MarkerSizeScale.Value = 6f;
        ar.TypeOfMakers.Value = (ARSettings.MarkersType)7;
        BaseSettings<InterfaceSettings>.Instance.Language.Value = "DEU";
        BaseSettings<VideoSettings>.Instance.MainCam.Value = new WebCamDevice("Cam C");
        Assert.Equal(new object[] { 2f, 2f, ARSettings.MarkersType.Fiducial, "UKR", "Cam B" }, new object[] { ar.MarkerSizeScale.Value, ARManager.DepthScale,
            ar.TypeOfMakers.Value, BaseSettings<InterfaceSettings>.Instance.Language.Value, BaseSettings<VideoSettings>.Instance.MainCam.Value.name });
        // The loaded file sets the value but keeps the default at 1.
        Assert.Equal(1f, ar.MarkerSizeScale.Default);
    }

    // Apply saves; a setting that needs a restart says so instead of taking effect at once.
    [Theory]
    [InlineData(false, false, ApplyType.Nothing)]
    [InlineData(true, false, ApplyType.RestartScene)]
    [InlineData(true, true, ApplyType.RestartApplication)]
    public void ApplySavesAndTellsTheRestartItNeeds(bool scene, bool app, ApplyType expected)
    {
        NewStart();
        int before = QualitySettings.GetQualityLevel();
        GraphicSettings graphic = BaseSettings<GraphicSettings>.Instance;
        // The restart flags are private fields of the base class, set by reflection to pick which
        // restart Apply reports.
        typeof(BaseSettings<GraphicSettings>).GetField("needRestartScene", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(graphic, scene);
        typeof(BaseSettings<GraphicSettings>).GetField("needRestartApp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(graphic, app);
        graphic.GraphicsQualityLevel.Value = GraphicSettings.GraphicsQuality.Low;

        Assert.Equal(expected, graphic.Apply());
        // The file is written in every case: the default is 2 and the saved value is 0, for Low.
        Assert.Contains("\"GraphicsQualityLevel\":{\"Default\":2,\"Value\":0}", File.ReadAllText(Saved("GraphicSettings")));
        // Only when no restart is needed does Low take effect at once as quality level 0;
        // otherwise the level before stays.
        Assert.Equal(expected == ApplyType.Nothing ? 0 : before, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void TheInSceneMenuOpensTheWindowOnTheCommonTab()
    {
        GUIManager gui = NewStart();
        gui.SceneLoaderGui.LoadLevel("L0706");
        // Five frames let the level load through the loading screen before the in-scene menu is
        // clicked.
        Player.Frames(5);
        Click("GUI/RootPanel/Menu");
        Click("Настройки");

        Assert.True(gui.SettingsPanel.Visible);
        Assert.True(gui.SettingsPanel.commonSettingsContent.activeSelf);
        // The tab that is showing has its own tab button made unclickable.
        Assert.False(GameObject.Find("GUI/RootPanel/SettingsPanel/TabButtons/0_CommonSettingsButton").collider.enabled);
    }
}
