// The settings window (J5): its tabs build their drop choicers, check buttons and sliders from the
// six settings, Apply saves them to Settings/<name>.json, Cancel brings back what was saved, and a
// new start loads it. A new start here is a new process: the settings singletons and the camera
// list that the program keeps in statics start anew.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SettingsTests : SceneTest, IDisposable
{
    static readonly int screenWidth = Screen.width, screenHeight = Screen.height;
    static readonly int quality = QualitySettings.GetQualityLevel();

    public new void Dispose()
    {
        NewProcess();
        Screen.width = screenWidth;
        Screen.height = screenHeight;
        QualitySettings.SetQualityLevel(quality);
        ARManager.DepthScale = 1f;
        base.Dispose();
    }

    static void NewProcess()
    {
        Player.Reset();
        WebCamTexture.hostDevices.Clear();
        typeof(VideoSettings).GetField("camList", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Singleton<GraphicSettings>.Instance = null;
        Singleton<AudioSettings>.Instance = null;
        Singleton<InterfaceSettings>.Instance = null;
        Singleton<Stereo3DSettings>.Instance = null;
        Singleton<VideoSettings>.Instance = null;
        Singleton<ARSettings>.Instance = null;
    }

    static GUIManager NewStart(params string[] cameras)
    {
        NewProcess();
        WebCamTexture.hostDevices.AddRange(cameras.Select(name => new WebCamDevice(name)));
        return StartProgram();
    }

    static void ShiftS()
    {
        Input.PressKey(KeyCode.LeftShift);
        Player.Frame();
        Parts.Key(KeyCode.S);
        Input.ReleaseKey(KeyCode.LeftShift);
        Player.Frame();
    }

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
        return cam.WorldToScreenPoint(slider.fillLine.transform.TransformPoint(new Vector3(200f * part, 0f, 0f)));
    }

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
        Assert.Equal(new[] { "Первая тема", "RUS" }, new[] { Shown("0_ThemesPanel"), Shown("1_LanguagePanel") });
        Assert.False(GameObject.Find("GUI/RootPanel/SettingsPanel/ApplyButton").GetComponent<BoxCollider>().enabled);

        Choose("0_ThemesPanel", "Вторая тема");
        Click("Графика");
        Assert.Equal("Высокое", Shown("1_QualityPanel"));
        Choose("1_QualityPanel", "Низкое");
        Click("Видео");
        Assert.Equal(new[] { "Cam A", "Cam B" }, Choices("0_VideoResolutionPanel"));
        Choose("0_VideoResolutionPanel", "Cam B");
        Choose("1_CaptureDevicePanel", "1280x720");
        Click("Дополненная реальность");
        Assert.True(Press("2_MarkerScalePanel", 0.5f));
        Click("Применить");

        Assert.Equal(2.5f, ARManager.DepthScale, 3);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        EVAugmentReality ar = MonoSingleton<EVAugmentReality>.instance;
        Assert.Equal(new object[] { "Cam B", 1280, 720 }, new[] { "camDevice", "camWidth", "camHeight" }
            .Select(f => typeof(EVAugmentReality).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ar)));
        Assert.All(new[] { "InterfaceSettings", "GraphicSettings", "VideoSettings", "ARSettings" }, name => Assert.True(File.Exists(Saved(name))));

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
        GUIManager gui = NewStart();
        ShiftS();
        Click("Графика");
        Choose("1_QualityPanel", "Среднее");
        Click("Применить");
        Choose("1_QualityPanel", "Низкое");

        if (levelLoad)
        {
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
        Assert.False(effect.collider.enabled);

        Check("5_ShowAnimationOnMarkerAppearancePanel");
        Assert.True(effect.collider.enabled);
        Check("6_ShowEffectOnMarkerAppearancePanel");
        Assert.True(BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value);
        Assert.Equal("check_button_true", effect.GetComponent<UISprite>().spriteName);

        Check("5_ShowAnimationOnMarkerAppearancePanel");
        Assert.False(effect.collider.enabled);
        Assert.False(effect.Value);
        Assert.False(BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value);
    }
}
