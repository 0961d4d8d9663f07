// The GUI services a lab drives (dialog, messages, header, text boxes, timer, lab
// buttons, zoom zone, help) through its PlayMaker actions, and the hotkeys, run in a lab's scene
// loaded from the program's start.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the program through the base class's helpers, drives keys, clicks or a
/// PlayMaker FSM built in code, then asserts on the GUIManager's widgets; tests that change statics
/// such as DepthScale, the platform or the resolution put them back before leaving.
/// </summary>
public class LabGuiTests : SceneTest
{
    /// The program started and the lab's (empty) scene loaded, the GUI reset for it.
    static GUIManager Lab(string scene)
    {
        // The GUIManager from the start is kept and used after later loads too, as the help test
        // does after going to MainScene, so the GUI is not looked up again per scene.
        GUIManager gui = StartProgram();
        // LoadLevel only begins the load; WaitForLevel must follow before the test touches any
        // object of the new scene.
        gui.SceneLoaderGui.LoadLevel(scene);
        WaitForLevel(scene);
        return gui;
    }


    /// The action with those options ticked (its empty variable fields are filled when its state is added).
    static T Ticked<T>(T action, params string[] options) where T : ParentActions
    {
        // choicedOptions names which of the action's option groups it applies, as paths like
        // "Button Setting/FirstButton" or "FIRST/Text".
        action.choicedOptions = options;
        return action;
    }

    static string[] Shown(string under)
    {
        // Only labels that are visible and have non-empty text are kept, in
        // GetComponentsInChildren order, so tests compare exact ordered arrays and hidden buttons
        // or blank labels drop out.
        return GameObject.Find(under).GetComponentsInChildren<UILabel>().Where(l => l.isVisible && l.text != "").Select(l => l.text).ToArray();
    }

    static void Key(KeyCode key, params KeyCode[] held)
    {
        // Modifiers are pressed before the key and released after it so the key's frame sees them
        // held; the extra frame lets handlers that run per frame react before asserts.
        foreach (KeyCode k in held) Input.PressKey(k);
        Parts.Key(key);
        foreach (KeyCode k in held) Input.ReleaseKey(k);
        Player.Frame();
    }

    // Hotkeys
    [Fact]
    public void HotkeysReachTheStereoModeTheSettingsTheZoomZoneTheDepthTheMeasureButtonAndThePause()
    {
        GUIManager gui = Lab("L0905");
        // DepthScale is static and outlives the test, so it starts from a known 1 and is set back
        // at the end; the hotkey's step is then checked as 1 → 1.05.
        ARManager.DepthScale = 1f;
        // A bare camera carrying a ZoomCamera component gives the zoom zone a camera whose local y
        // can be read back below.
        Camera zoomCamera = new GameObject("ZoomCamera").AddComponent<Camera>();
        gui.ZoomZone.Visible = true;
        gui.ZoomZone.ZoomCamera = zoomCamera.gameObject.AddComponent<ZoomCamera>();
        int measures = 0;
        gui.MeasureButton.SetVisible(true);
        gui.MeasureButton.Click += () => measures++;
        // The magnet gets CENTER and ORIENTEER transforms and starts at z = 1, so the later move
        // to 0.5 toward the coil at the origin is a move in.
        InductionDeviceMagnet magnet = new GameObject("Magnet").AddComponent<InductionDeviceMagnet>();
        magnet.CENTER = new GameObject("Coil").transform;
        magnet.ORIENTEER = magnet.transform;
        magnet.transform.position = new Vector3(0, 0, 1);
        int movesIn = 0;
        magnet.onStartMoveIn += () => movesIn++;

        // Keys go in the same order as the asserts below: Shift+3 stereo mode, right Shift+S
        // settings, Ctrl+PageUp zone scale 1 → 1.1, Ctrl+Up zoom camera y → -0.5, PageDown depth,
        // Return the measure button, Space pause.
        Key(KeyCode.Alpha3, KeyCode.LeftShift);
        Key(KeyCode.S, KeyCode.RightShift);
        Key(KeyCode.PageUp, KeyCode.LeftControl);
        Key(KeyCode.UpArrow, KeyCode.LeftControl);
        Key(KeyCode.PageDown);
        Key(KeyCode.Return);
        Key(KeyCode.Space);
        // The move happens while timeScale is 0, so onStartMoveIn stays at 0 until the second
        // Space resumes time, after which it has fired exactly once.
        magnet.transform.position = new Vector3(0, 0, 0.5f);
        Player.Frame();

        Assert.Equal(Stereo3D.StereoMode.VerticalStereo, ModeOptionList.Stereo.stereoMode);
        Assert.True(gui.SettingsPanel.Visible);
        Assert.Equal(1.1f, gui.ZoomZone.transform.localScale.x, 4);
        Assert.Equal(-0.5f, zoomCamera.transform.localPosition.y, 4);
        Assert.Equal(1.05f, ARManager.DepthScale, 4);
        Assert.Equal(1, measures);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, movesIn);
        Key(KeyCode.Space);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, movesIn);
        ARManager.DepthScale = 1f;
    }

    [Fact]
    public void AHeldAndroidMenuKeyOpensTheSettingsOnce()
    {
        GUIManager gui = Lab("L0703");
        // The platform is switched only inside try, so later tests run as LinuxPlayer again even
        // if a step throws.
        Application.platform = RuntimePlatform.Android;
        try
        {
            // The key is held over two frames; a toggle on every held frame would open and then
            // close the panel, so a visible panel shows it opened once.
            Input.PressKey(KeyCode.Menu);
            Player.Frames(2);
            Input.ReleaseKey(KeyCode.Menu);
            Player.Frame();
        }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; }

        Assert.True(gui.SettingsPanel.Visible);
    }

    [Fact]
    public void CtrlRPutsEverySettingBackToItsDefaultAndSavesIt()
    {
        GUIManager gui = Lab("L0703");
        // A music level of 0.25 and a flipped demo-controls flag are saved first, so the reset
        // must change the live values and also overwrite what was saved.
        AudioSettings.Instance.MusicLevel.Value = 0.25f;
        InterfaceSettings.Instance.ShowDemoControls.Value = !InterfaceSettings.Instance.ShowDemoControls.Default;
        AudioSettings.Instance.Save();
        // The screen size is recorded and set back in finally, so whatever the reset does to
        // resolution does not carry over to later tests.
        int width = Screen.width, height = Screen.height;

        try { Key(KeyCode.R, KeyCode.LeftControl); }
        finally { Screen.SetResolution(width, height, false); }

        Assert.Equal(1f, AudioSettings.Instance.MusicLevel.Value);
        Assert.Equal(InterfaceSettings.Instance.ShowDemoControls.Default, InterfaceSettings.Instance.ShowDemoControls.Value);
        // Loading from storage after the reset still gives 1, proving the defaults were saved and
        // not only applied in memory.
        AudioSettings.Instance.Load();
        Assert.Equal(1f, AudioSettings.Instance.MusicLevel.Value);
    }

    [Theory]
    [InlineData("L0905", "Выйти в главное меню?")]
    [InlineData("MainScene", "Выйти из приложения?")]
    public void EscAsksBeforeLeavingTheLabOrTheProgram(string scene, string question)
    {
        // For MainScene the program's start is used as is; any other scene is loaded as a lab.
        GUIManager gui = scene == "MainScene" ? StartProgram() : Lab(scene);

        Key(KeyCode.Escape);
        // The dialog shows the question followed by the two button texts; the first Esc is
        // answered "Нет", which only hides it.
        Assert.Equal(new[] { question, "Да", "Нет" }, Shown("GUI/RootPanel/Dialog"));
        Click("Нет");
        Assert.False(gui.Dialog.IsVisible());
        Key(KeyCode.Escape);
        // The second Esc answered "Да" quits from the main scene and loads MainScene from a lab.
        Click("Да");

        Assert.False(gui.Dialog.IsVisible());
        if (scene == "MainScene") Assert.True(Application.isQuitting);
        else WaitForLevel("MainScene");
    }

    [Fact]
    public void BackspaceRestartsTheLabButNotWhileTypingInAField()
    {
        GUIManager gui = Lab("L0703");
        gui.StartButton.SetVisible(true);
        // A new UIInput holding "12" is selected so the Backspace lands while a field has focus.
        UIInput cell = new GameObject("Cell").AddComponent<UIInput>();
        UICamera.selectedObject = cell.gameObject;
        cell.value = "12";

        // Both the typed backspace character and the Backspace key code are fed, as a real press
        // gives both.
        Input.inputString = "\b";
        Key(KeyCode.Backspace);
        // Five frames give a restart time to happen; the field went from "12" to "1" and Cell
        // still exists, so the lab was not reloaded.
        Player.Frames(5);
        Assert.Equal("1", cell.value);
        Assert.NotNull(GameObject.Find("Cell"));

        // With no selection the same key reloads L0703, and the fresh scene has no Cell.
        UICamera.selectedObject = null;
        Key(KeyCode.Backspace);
        WaitForLevel("L0703");
        Assert.Null(GameObject.Find("Cell"));
    }

    [Fact]
    public void TheInSceneMenuClosedByAnotherWidgetOpensOnTheNextClick()
    {
        Lab("L0703");
        // The menu opened by a click is closed by Return going to another widget, so ButtonsList
        // is gone.
        Click("GUI/RootPanel/Menu");
        Key(KeyCode.Return);
        Assert.Null(GameObject.Find("GUI/RootPanel/Menu/ButtonsList"));

        // One click must be enough to open the menu again after that outside close.
        Click("GUI/RootPanel/Menu");

        Assert.NotNull(GameObject.Find("GUI/RootPanel/Menu/ButtonsList"));
    }

    // Dialogs and messages
    [Theory]
    [InlineData("Да", "Yes")]
    [InlineData("Нет", "No")]
    [InlineData("GUI/RootPanel/Dialog/CloseButton", "Closed")]
    public void DialogActionsButtonsAndCloseRaiseTheStatesEventsAndTheDialogHidesOnExit(string click, string state)
    {
        // Each row clicks one of the two buttons or the close button and expects the state its
        // event leads to, with the dialog hidden once Ask is left.
        GUIManager gui = Lab("L0703");
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // visibleCancelOnExit ties the dialog's visibility to the Ask state, and each button
            // and the close button carry their own event.
            f.AddState("Ask", Ticked(new DialogActions
            {
                visible = new FsmBool { Value = true }, visibleCancelOnExit = new FsmBool { Value = true },
                content = new FsmString { Value = "Груз на месте?" }, hint = new FsmString { Value = "Проверьте крючок" },
                enableCloseButton = new FsmBool { Value = true },
                firstButtonText = new FsmString { Value = "Да" }, firstButtonEvent = new FsmEvent("YES"),
                secondButtonText = new FsmString { Value = "Нет" }, secondButtonEvent = new FsmEvent("NO"),
                closeEvent = new FsmEvent("CLOSED"),
            }, "Visible", "Content", "Hint", "Enable Close Button", "Button Setting/FirstButton", "Button Setting/SecondButton", "Close Event"))
                .AddTransition("YES", "Yes").AddTransition("NO", "No").AddTransition("CLOSED", "Closed");
            f.AddState("Yes"); f.AddState("No"); f.AddState("Closed");
        });
        // One frame lets the dialog fill in; its labels read content, hint, then both button
        // texts.
        Player.Frame();
        Assert.Equal(new[] { "Груз на месте?", "Проверьте крючок", "Да", "Нет" }, Shown("GUI/RootPanel/Dialog"));

        Click(click);

        Assert.Equal(state, fsm.ActiveStateName);
        Assert.False(gui.Dialog.IsVisible());
    }

    [Fact]
    public void ADialogForOneStateClosesAtTheEndOfItsLifeTimeWithItsEventAndGivesBackTheDialogBefore()
    {
        GUIManager gui = Lab("L0703");
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // Show finishes at once, so the machine is already in Note when the content is first
            // read.
            f.AddState("Show", Ticked(new DialogActions { visible = new FsmBool { Value = true }, content = new FsmString { Value = "Опыт 1" } },
                "Visible", "Content")).AddTransition("FINISHED", "Note");
            // forOneState with a 1 s life: still shown at 0.9 s, closed by 1.1 s, CLOSED moves to
            // After, and the dialog comes back visible with Show's "Опыт 1".
            f.AddState("Note", Ticked(new DialogActions
            {
                content = new FsmString { Value = "Запишите результат" }, lifeTime = new FsmFloat { Value = 1f },
                forOneState = new FsmBool { Value = true }, closeEvent = new FsmEvent("CLOSED"),
            }, "Content", "LifeTime", "Close Event")).AddTransition("CLOSED", "After");
            f.AddState("After");
        });
        Assert.Equal("Запишите результат", gui.Dialog.contentLabel.text);

        Parts.Seconds(0.9f);
        Assert.True(gui.Dialog.IsVisible());
        Parts.Seconds(0.2f);

        Assert.Equal("After", fsm.ActiveStateName);
        Assert.True(gui.Dialog.IsVisible());
        Assert.Equal("Опыт 1", gui.Dialog.contentLabel.text);
    }

    // A state's close event comes while it is active, once a close, and only when a shown dialog closes.
    [Fact]
    public void AStatesCloseEventComesOnceWhileItIsActiveAndOnlyWhenAShownDialogCloses()
    {
        GUIManager gui = Lab("L0703");
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // Wait only listens for CLOSED and never shows a dialog itself.
            f.AddState("Wait", Ticked(new DialogActions { closeEvent = new FsmEvent("CLOSED") }, "Close Event"))
                .AddTransition("CLOSED", "Closed").AddTransition("ASK", "Ask");
            f.AddState("Ask", Ticked(new DialogActions { visible = new FsmBool { Value = true }, closeEvent = new FsmEvent("CLOSED") },
                "Visible", "Close Event")).AddTransition("CLOSED", "Closed");
            f.AddState("Closed").AddTransition("CLOSED", "Again");
            f.AddState("Again");
        });
        // A second FSM hides a dialog that was never shown; Wait must not get CLOSED from it, so
        // the machine stays in Wait.
        RunFsm("Other", f => f.AddState("Hide", Ticked(new DialogActions { visible = new FsmBool { Value = false } }, "Visible")));
        Assert.Equal("Wait", fsm.ActiveStateName);

        // Ask shows the dialog and closing it sends CLOSED once; a second delivery would go on
        // from Closed to Again.
        fsm.SendEvent("ASK");
        Click("GUI/RootPanel/Dialog/CloseButton");
        Assert.Equal("Closed", fsm.ActiveStateName);
    }

    [Fact]
    public void ANewLifeTimeOnAShownDialogCountsFromWhenItIsSet()
    {
        GUIManager gui = Lab("L0703");
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // Show gives 2 s; at 1.5 s Next sets 1 s, counted from then: at 2.4 s in total it is
            // still shown, so the old 2 s end did not hide it, and by 2.6 s it is gone.
            f.AddState("Show", Ticked(new DialogActions { visible = new FsmBool { Value = true }, lifeTime = new FsmFloat { Value = 2f } },
                "Visible", "LifeTime")).AddTransition("NEXT", "Next");
            f.AddState("Next", Ticked(new DialogActions { lifeTime = new FsmFloat { Value = 1f } }, "LifeTime"));
        });
        Parts.Seconds(1.5f);
        fsm.SendEvent("NEXT");
        Parts.Seconds(0.9f);
        Assert.True(gui.Dialog.IsVisible());
        Parts.Seconds(0.2f);
        Assert.False(gui.Dialog.IsVisible());
    }

    // Hidden while it fades, the message shows whole when shown again and fades out at the end of its life time.
    [Fact]
    public void AMessageHiddenWhileItFadesShowsWholeAgainAndHidesAfterItsLifeTime()
    {
        GUIManager gui = Lab("L0703");
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // With a 1 s life the label is fading by 1.2 s, so its alpha is below 1.
            f.AddState("Warn", Ticked(new InfoMessageActions { visible = new FsmBool { Value = true }, lifeTime = new FsmFloat { Value = 1f } },
                "Visible", "LifeTime")).AddTransition("HIDE", "Hide");
            f.AddState("Hide", Ticked(new InfoMessageActions { visible = new FsmBool { Value = false } }, "Visible")).AddTransition("SHOW", "Show");
            f.AddState("Show", Ticked(new InfoMessageActions { visible = new FsmBool { Value = true } }, "Visible"));
        });
        Parts.Seconds(1.2f);
        Assert.True(gui.InfoMessage.label.alpha < 1f);

        // Hiding and at once showing again must bring alpha back to 1, and the message still hides
        // itself within 2 s.
        fsm.SendEvent("HIDE");
        fsm.SendEvent("SHOW");
        Assert.Equal(1f, gui.InfoMessage.label.alpha);
        Parts.Seconds(2f);
        Assert.False(gui.InfoMessage.IsVisible());
    }

    [Fact]
    public void InfoMessageActionsShowTheMessageWithItsButtonForItsLifeTimeEachTimeItIsShown()
    {
        GUIManager gui = Lab("L0703");
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Warn", Ticked(new InfoMessageActions
            {
                visible = new FsmBool { Value = true }, content = new FsmString { Value = "Весы перегружены" },
                icon = InfoMessageActions.Icons.Warning, lifeTime = new FsmFloat { Value = 1f },
                buttonVisible = new FsmBool { Value = true }, buttonText = new FsmString { Value = "Снять груз" },
                buttonClickEvent = new FsmEvent("UNLOAD"),
            }, "Visible", "Content", "Icon", "LifeTime", "Button")).AddTransition("AGAIN", "Again");
            f.AddState("Again", Ticked(new InfoMessageActions { visible = new FsmBool { Value = true } }, "Visible")).AddTransition("UNLOAD", "Unload");
            f.AddState("Unload");
        });
        // The message text comes before the button text; the icon is the warning sprite.
        Assert.Equal(new[] { "Весы перегружены", "Снять груз" }, Shown("GUI/RootPanel/InfoMessage"));
        Assert.Equal(InfoMessage.WARNING_ICON, gui.InfoMessage.icon.spriteName);
        // 2.2 s is well past the 1 s life, so the message is hidden by then.
        Parts.Seconds(2.2f);
        Assert.False(gui.InfoMessage.IsVisible());

        // Again ticks only Visible, yet the message is fully opaque at 0.9 s and its button still
        // sends UNLOAD, which Again's transition takes.
        fsm.SendEvent("AGAIN");
        Parts.Seconds(0.9f);
        Assert.Equal(1f, gui.InfoMessage.label.alpha);
        Click("Снять груз");
        Assert.Equal("Unload", fsm.ActiveStateName);
        // Moving to Unload leaves the message up; it runs out its life on its own.
        Parts.Seconds(1.5f);
        Assert.False(gui.InfoMessage.IsVisible());
    }

    [Fact]
    public void HeaderActionsEveryFrameFollowTheTextsButSetTheVisibilityOnce()
    {
        GUIManager gui = Lab("L0703");
        // top is the same FsmString the action holds, so changing its Value is picked up on the
        // next frame through everyFrame.
        var top = new FsmString { Value = "Опыт 1" };
        RunFsm("Logic", f => f.AddState("Title", Ticked(new HeaderActions
        {
            visible = new FsmBool { Value = true }, topText = top, bottomText = new FsmString { Value = "Взвесьте тело" },
            everyFrame = new FsmBool { Value = true },
        }, "Visible", "SetTopText", "SetBottomText")));
        Assert.Equal(new[] { "Опыт 1", "Взвесьте тело" }, Shown("GUI/RootPanel/Header"));

        top.Value = "Опыт 2";
        // The header hidden by hand stays hidden after a frame, so visibility is set once while
        // the texts follow every frame.
        gui.Header.SetVisible(false);
        Player.Frame();

        Assert.Equal("Опыт 2", gui.Header.UpLabel.text);
        Assert.False(gui.Header.IsVisible());
    }

    [Fact]
    public void TextInfosActionsFillTheBoxesAndAHintShowsAsATooltipWhileThePointerStays()
    {
        GUIManager gui = Lab("L0703");
        // ShowAll shows every box, including the second, which has no text; Shown skips its empty
        // label, so activeSelf is checked for it.
        RunFsm("Logic", f => f.AddState("Info", Ticked(new TextInfosActions
        {
            firstText = new FsmString { Value = "m = 120 г" }, firstHint = new FsmString { Value = "Масса тела" },
            thirdText = new FsmString { Value = "V = 40 мл" },
        }, "ShowAll", "FIRST/Text", "FIRST/Hint", "THIRD/Text")));
        Assert.Equal(new[] { "m = 120 г" }, Shown("GUI/RootPanel/TextInfoOne"));
        Assert.Equal(new[] { "V = 40 мл" }, Shown("GUI/RootPanel/TextInfoThree"));
        Assert.True(gui.TextInfoSecond.gameObject.activeSelf);

        // Hovering the first box shows no tooltip at 1.9 s and its hint by 2.1 s; ending the hover
        // hides the tooltip on the next frame.
        UICamera.Hover(gui.TextInfoOne.gameObject, true);
        Parts.Seconds(1.9f);
        Assert.False(gui.Tooltip.gameObject.activeSelf);
        Parts.Seconds(0.2f);
        Assert.Equal(new[] { "Масса тела" }, Shown("GUI/RootPanel/Tooltip"));

        UICamera.Hover(gui.TextInfoOne.gameObject, false);
        Player.Frame();
        Assert.False(gui.Tooltip.gameObject.activeSelf);
    }

    // Lab buttons
    [Theory]
    [InlineData("GUI/RootPanel/StartButton", "L0703")]
    [InlineData("GUI/RootPanel/UpButton", "MainScene")]
    public void DemoInitShowsTheLabButtonsAndStartReloadsTheLabWhileUpGoesBackToTheMenu(string button, string scene)
    {
        GUIManager gui = Lab("L0703");
        // DemoInit alone makes the measure, start and up buttons shown.
        RunFsm("Logic", f => f.AddState("Init", new DemoInit()));
        Assert.True(gui.MeasureButton.IsVisible() && gui.StartButton.gameObject.activeSelf && gui.UpButton.gameObject.activeSelf);

        // Either button starts a load; the Logic object made in the lab is gone afterwards, even
        // when the same lab is reloaded.
        Click(button);

        Assert.True(gui.SceneLoaderGui.IsLoading);
        WaitForLevel(scene);
        Assert.Null(GameObject.Find("Logic"));
    }

    [Fact]
    public void TimerActionsBeginPauseResumeAndStopTheStopwatchAndReadIt()
    {
        GUIManager gui = Lab("L0703");
        var time = new FsmFloat();
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // Run shows the timer and begins it; after 1 s Pause stores 1 in time.
            f.AddState("Run", Ticked(new TimerActions { visible = new FsmBool { Value = true } }, "Visible", "Begin")).AddTransition("NEXT", "Pause");
            f.AddState("Pause", Ticked(new TimerActions { time = time }, "Pause", "CurrentTime")).AddTransition("NEXT", "Resume");
            f.AddState("Resume", Ticked(new TimerActions { time = time, everyFrame = new FsmBool { Value = true } }, "Resume", "CurrentTime")).AddTransition("NEXT", "Stop");
            f.AddState("Stop", Ticked(new TimerActions(), "Stop"));
        });
        Parts.Seconds(1f);
        fsm.SendEvent("NEXT");
        Assert.Equal(1f, time.Value, 2);
        // This second passes while paused and is not counted; Resume reads every frame, giving 1 +
        // 0.5 = 1.5.
        Parts.Seconds(1f);
        fsm.SendEvent("NEXT");
        Parts.Seconds(0.5f);
        Assert.Equal(1.5f, time.Value, 2);
        fsm.SendEvent("NEXT");
        // After Stop one more second leaves 1.5, the timer stays shown and its label starts with
        // "00:01".
        Parts.Seconds(1f);

        Assert.Equal(1.5f, gui.Timer.GetCurrentTime(), 2);
        Assert.True(gui.Timer.gameObject.activeSelf);
        Assert.StartsWith("00:01", gui.Timer.timeLabel.text);
    }

    [Fact]
    public void ZoomZoneActionsSetTheZoneItsCameraScrollsAndOrbitsThenTheResetFreesIt()
    {
        GUIManager gui = Lab("L0703");
        GameObject model = new GameObject("Model");
        Camera camera = new GameObject("ZoomCamera").AddComponent<Camera>();
        // The camera sits 4 units from the model at the origin along -z; rotable lets Ctrl with
        // the arrow keys orbit it.
        camera.transform.position = new Vector3(0, 0, -4);
        RotableZoomCamera zoom = camera.gameObject.AddComponent<RotableZoomCamera>();
        zoom.bindedCamera = camera;
        zoom.bindedObject = model;
        zoom.rotable = true;
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // The zone goes to (100, 50) at scale 2, anchored to the top right with a (-10, -10)
            // offset, and gets the camera to drive.
            f.AddState("Zoom", Ticked(new ZoomZoneActions
            {
                visible = new FsmBool { Value = true }, zoneCamera = new FsmGameObject { Value = camera.gameObject },
                position = new FsmVector2 { Value = new Vector2(100, 50) }, scale = new FsmVector2 { Value = new Vector2(2, 2) },
                bindSide = UIAnchor.Side.TopRight, sideOffset = new FsmVector2 { Value = new Vector2(-10, -10) },
            }, "Visible", "SetZoneCamera", "SetPosition", "SetScale", "Anchor")).AddTransition("DONE", "Done");
            f.AddState("Done", Ticked(new ZoomZoneActions(), "ResetCamera", "ResetAnchor"));
        });
        Assert.True(gui.ZoomZone.Visible);
        Assert.Equal(new Vector3(100, 50, 0), gui.ZoomZone.transform.localPosition);
        Assert.True(gui.ZoomZone.anchor.enabled);
        Assert.Equal(UIAnchor.Side.TopRight, gui.ZoomZone.anchor.side);

        // After the scroll, fieldOfView is 70; Ctrl+Left orbits 5° at the same distance 4, so x =
        // -4·sin 5° ≈ -0.349 and y stays 0.
        UICamera.Scroll(gui.ZoomZone.gameObject, 1f);
        Key(KeyCode.LeftArrow, KeyCode.RightControl);
        Assert.Equal(70f, camera.fieldOfView);
        Assert.Equal(4f, camera.transform.position.magnitude, 4);
        Assert.Equal(-4f * Mathf.Sin(5f * Mathf.Deg2Rad), camera.transform.position.x, 3);
        Assert.Equal(0f, camera.transform.position.y, 3);
        // Ctrl+Up then tilts the camera upward, y above 0.3, about 4·sin 5° ≈ 0.35, with x kept.
        Key(KeyCode.UpArrow, KeyCode.RightControl);
        Assert.Equal(-4f * Mathf.Sin(5f * Mathf.Deg2Rad), camera.transform.position.x, 3);
        Assert.True(camera.transform.position.y > 0.3f);

        // DONE resets both camera and anchor: the zone hides, its anchor is off and it holds no
        // zoom camera.
        fsm.SendEvent("DONE");
        Assert.False(gui.ZoomZone.Visible);
        Assert.False(gui.ZoomZone.anchor.enabled);
        Assert.Null(gui.ZoomZone.zoomCamera);
    }

    // Help dialog
    [Fact]
    public void TheHelpButtonTogglesTheHelpWithTheCommonHintsThenTheLabsOwn()
    {
        // L0711 is used for its own hints; help starts hidden.
        GUIManager gui = Lab("L0711");
        Assert.False(gui.HelpDialog.Visible);

        Click("GUI/RootPanel/HelpButton");

        // Key names open with the common Shift+digit and Shift+S entries and end with the four
        // navigation keys, and the lab's own hint text is among the shown labels.
        string[] keys = gui.HelpDialog.GetComponentsInChildren<KeyHelpWidget>().Select(w => w.KeyNameLabel.text).ToArray();
        Assert.Equal(new[] { "Shift+0 … Shift+5", "Shift+S" }, keys.Take(2));
        Assert.Equal(new[] { "Esc", "Tab", "← / →", "↑ / ↓" }, keys.Skip(keys.Length - 4));
        Assert.Contains("Выбрать грузы или динамометр", Shown("GUI/RootPanel/HelpDialog"));
        Click("GUI/RootPanel/HelpButton");
        Assert.False(gui.HelpDialog.Visible);

        // In the main menu the help button itself is hidden.
        gui.SceneLoaderGui.LoadLevel("MainScene");
        WaitForLevel("MainScene");
        Assert.False(gui.HelpButtonObject.Visible);
    }

    [Fact]
    public void EveryModuleTheMenuNamesShipsHintsTheHelpReads()
    {
        // Every Work element in the menu XML names a scene whose resource folder must hold a hints
        // text; Cast fails if Parse yields anything other than KeyHelpHint, and each hint needs a
        // description.
        var menu = new XmlDocument();
        menu.LoadXml(Resources.Load<TextAsset>("XML/MainMenu").text);
        HelpDialogParser parser = new GameObject("Parser").AddComponent<HelpDialogParser>();

        foreach (XmlElement work in menu.SelectNodes("//Work"))
        {
            TextAsset hints = Resources.Load<TextAsset>(work.GetAttribute("scene") + "/hints");
            Assert.NotNull(hints);
            Assert.All(parser.Parse(hints.text).Cast<KeyHelpHint>(), hint => Assert.False(string.IsNullOrEmpty(hint.Description)));
        }
    }
}
