/*
 * Builds the stereo and Leap Motion objects by hand with Parts.Add instead of starting the
 * program, and drives them with keys, IMGUI clicks, settings values, timed frames and reported
 * Leap events. One test sets the Stereo3DSettings singleton to null first and again in a finally,
 * so each settings test builds it afresh. The timed test counts whole frames via Parts.Seconds,
 * and the swipe test shows events reach handlers only during frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Stereo 3D and Leap Motion.
public class StereoLeapTests : SceneTest
{
    /// The SceneCamera as its prefab has it: a camera with a Stereo3D.
    static Stereo3D SceneCamera()
    {
        // The camera is added in the set callback, while the object is still inactive, so Stereo3D
        // finds it when it wakes.
        return Parts.Add<Stereo3D>("SceneCamera", s => s.gameObject.AddComponent<Camera>());
    }

    [Theory]
    [InlineData(0, Stereo3D.StereoMode.Off, null)]
    [InlineData(1, Stereo3D.StereoMode.Chess, "3d_list_chess_icon")]
    [InlineData(5, Stereo3D.StereoMode.Anaglyph, "3d_list_anaglif_icon")]
    public void AModeKeySetsTheSceneCamerasStereoModeAndIcon(int key, Stereo3D.StereoMode mode, string icon)
    {
        var stereo = SceneCamera();
        var list = Parts.Add<ModeOptionList>("ModeOptionList", l => l.currentIcon = Parts.Child("Icon", l.transform).AddComponent<UISprite>());
        // The icon starts in the opposite of its expected state, so the assert below can only pass
        // if the key changed it: hidden for Off, shown for the other modes.
        list.currentIcon.gameObject.SetActive(icon == null);
        list.ReceiveKeyDown(key);
        Assert.Equal(mode, stereo.stereoMode);
        Assert.Equal(icon != null, list.currentIcon.gameObject.activeSelf);
        if (icon != null) Assert.Equal(icon, list.currentIcon.spriteName);
    }

    [Fact]
    public void TheDebugPanelAndTheSettingsSetTheStereo3D()
    {
        var stereo = SceneCamera();
        stereo.gameObject.AddComponent<SwitchStereoMode>();
        Player.Frame();
        // A frame has already let SwitchStereoMode start; the next frame clicks its IMGUI button
        // with this label.
        GUI.hostClick = "Вертикальная стереопара";
        Player.Frame();
        Assert.Equal(Stereo3D.StereoMode.VerticalStereo, stereo.stereoMode);

        BaseSettings<Stereo3DSettings>.Instance = null;
        try
        {
            Stereo3DSettings.Instance.StereoMode.Value = Stereo3D.StereoMode.Interlaced;
            Stereo3DSettings.Instance.ZeroParallax.Value = 0.75f;
            Assert.Equal(Stereo3D.StereoMode.Interlaced, stereo.stereoMode);
            // A parallax of 0.75 maps through tan(value * pi / 2), giving tan(0.375 * pi).
            Assert.Equal(Mathf.Tan(0.375f * Mathf.PI), stereo.zeroParallax, 4);
        }
        finally
        {
            BaseSettings<Stereo3DSettings>.Instance = null;
        }
    }

    [Fact]
    public void DelayEnablingTurnsStereoOnAndLoadsTheFirstScene()
    {
        Application.scenesInBuild = new List<string> { "MainScene", "L0703" };
        var stereo = SceneCamera();
        stereo.enabled = false;
        stereo.gameObject.AddComponent<ModeOptionSpike>();
        stereo.gameObject.AddComponent<DelayEnablingStereo3D>();
        // Parts.Seconds rounds seconds to whole frames. At 0.9 s stereo is still off, and by 1.1 s
        // it is on.
        Parts.Seconds(0.9f);
        Assert.False(stereo.enabled);
        Parts.Seconds(0.2f);
        Assert.True(stereo.enabled);
        Assert.Equal(0, Application.loadedLevel);
        // By 2.2 s in all, the first scene after MainScene, build index 1, is loaded.
        Parts.Seconds(1.1f);
        Assert.Equal(1, Application.loadedLevel);
        // The null check also catches an object destroyed by the load.
        Assert.True(stereo != null && stereo.enabled); // kept across the load
    }

    [Theory]
    [InlineData(-0.9f, "left")]
    [InlineData(0.7f, "right")]
    public void ASwipeRaisesItsSideOnceOnTheMainThread(float x, string side)
    {
        var leap = Parts.Add<LeapMotionGestureHandler>("Leap");
        var raised = new List<string>();
        var thread = -1;
        leap.OnLeftSwipe += () => { raised.Add("left"); thread = Environment.CurrentManagedThreadId; };
        leap.OnRightSwipe += () => { raised.Add("right"); thread = Environment.CurrentManagedThreadId; };
        Leap.Controller.ReportSwipe(new Leap.Vector(x, 0.2f, 0));
        // Nothing is raised when the swipe is reported; the handlers run only in the next frames,
        // on the test's own thread.
        Assert.Empty(raised);
        Player.Frames(2);
        Assert.Equal(new[] { side }, raised);
        Assert.Equal(Environment.CurrentManagedThreadId, thread);
    }

    [Fact]
    public void RecordingAndImageKeysReachTheLeapScripts()
    {
        var go = new GameObject("HandController");
        go.AddComponent<HandController>();
        go.AddComponent<RecordingControls>();
        var images = go.AddComponent<LeapImageRetriever>();
        go.AddComponent<ImageRetrieverTypes>();
        var saved = new List<string>();
        Application.RegisterLogCallback((text, trace, type) =>
        {
            // The prefix is 20 characters long, so Substring(20) is the saved file's path.
            if (text.StartsWith("Recording saved to: ")) saved.Add(text.Substring(20));
        });
        try
        {
            Parts.Key(KeyCode.R);
            Leap.Controller.ReportFrame();
            Player.Frame();
            Leap.Controller.ReportFrame();
            Player.Frame();
            Parts.Key(KeyCode.S);
            Parts.Key(KeyCode.R);
            Leap.Controller.ReportFrame();
            Player.Frame();
            Parts.Key(KeyCode.Space);
            Parts.Key(KeyCode.S);
            Assert.Equal(2, saved.Count);
            // The first recording, from R to S, held the two reported frames. The second, though a
            // frame was reported after R, holds no line once Space came before S.
            Assert.Equal(2, File.ReadAllLines(saved[0]).Length);
            Assert.Empty(File.ReadAllLines(saved[1]));
        }
        finally
        {
            // The log callback is cleared and the files deleted even when an assert fails.
            Application.RegisterLogCallback(null);
            saved.ForEach(File.Delete);
        }

        // Alpha3 gives a black, transparent-black, undistorted image; Alpha1 puts back white with
        // neither flag.
        Parts.Key(KeyCode.Alpha3);
        Assert.Equal((Color.black, true, true), (images.imageColor, images.blackIsTransparent, images.undistortImage));
        Parts.Key(KeyCode.Alpha1);
        Assert.Equal((Color.white, false, false), (images.imageColor, images.blackIsTransparent, images.undistortImage));
    }
}
