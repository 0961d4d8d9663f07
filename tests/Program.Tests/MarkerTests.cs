// Tests of the AR markers: the program started, a work's scene made with its marker
// objects as it loads, and the tracker told where a marker is seen (VuforiaCamera, or the native
// tracker's ARWrapperCamera for the other AR system). The AR camera looks along +Z from the origin.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;
using static Parts;

/// <summary>
/// Tests start the program, then load a work's scene with test-made marker objects and report
/// marker poses through the tracker's static helpers, checking objects, indicators and state
/// machines frame by frame.
/// </summary>
public class MarkerTests : SceneTest
{
    /// <summary>
    /// Five units straight ahead of the AR camera; the zone tests treat this point as inside the
    /// detection zone, while x = 3 at the same depth is outside it.
    /// </summary>
    static readonly Vector3 InTheZone = new Vector3(0, 0, 5);

    /// Loads the work's scene, making its objects as it loads, then runs two frames.
    static void Load(string scene, Action make)
    {
        // Subscribed only for this load and removed after two frames, so the objects are made
        // once, for this scene alone, while it loads.
        Action<string> hook = name => { if (name == scene) make(); };
        Application.LevelLoaded += hook;
        Application.LoadLevel(scene);
        Player.Frames(2);
        Application.LevelLoaded -= hook;
    }

    static MarkerObject Marker(int number, params string[] models)
    {
        // Each model is a cube child of the marker, so it has a MeshRenderer that ActiveModels can
        // find.
        MarkerObject marker = new GameObject("Marker" + number).AddComponent<MarkerObject>();
        marker.MarkerNum = number;
        foreach (string model in models) Child(model, marker.transform, PrimitiveType.Cube);
        return marker;
    }

    /// A child of the marker with an ObjectSwitcher over the models.
    static ObjectSwitcher Layers(MarkerObject marker, params string[] models)
    {
        // The models are made as children of the switcher, which sits under the marker.
        return Add<ObjectSwitcher>("Layers", s => { foreach (string m in models) Child(m, s.transform, PrimitiveType.Cube); }, marker.transform);
    }

    static void Turned(Quaternion expected, Quaternion actual)
    {
        // Quaternion.Angle is in degrees, so the tolerance is one hundredth of a degree; the
        // message prints Euler angles to make failures readable.
        Assert.True(Quaternion.Angle(expected, actual) < 0.01f, "expected " + expected.eulerAngles + ", got " + actual.eulerAngles);
    }

    // Marker tracking

    [Fact]
    public void AMarkerTheTrackerFindsMovesItsObjectAndShowsOnTheIndicators()
    {
        GUIManager gui = StartProgram();
        MarkerObject marker = null;
        GUITexture lamp = null;
        Load("L0703", () =>
        {
            marker = Marker(0, "Model");
            marker.gameObject.AddComponent<MarkerGravity>();
            lamp = new GameObject("Lamp").AddComponent<GUITexture>();
            lamp.gameObject.AddComponent<MarkerIndikator>();
        });
        // MarkerDetected runs every frame: in Look it fires SEEN once marker 0 is detected, in
        // Seen it fires LOST once it is gone, so the active state follows the marker.
        PlayMakerFSM logic = RunFsm("Logic", f =>
        {
            f.AddState("Look", new MarkerDetected { MarkerNum = 0, trueEvent = new FsmEvent("SEEN"), storeResult = new FsmBool(), everyFrame = true }).AddTransition("SEEN", "Seen");
            f.AddState("Seen", new MarkerDetected { MarkerNum = 0, falseEvent = new FsmEvent("LOST"), storeResult = new FsmBool(), everyFrame = true }).AddTransition("LOST", "Look");
        });
        Assert.Equal("classic_marker_off", gui.MarkerIndicator.sprite.spriteName);
        // MarkerGravity changes the global Physics.gravity, so it is saved and restored in the
        // finally block for later tests.
        Vector3 gravity = Physics.gravity;
        try
        {
            Quaternion tilt = Quaternion.Euler(30, 0, 0);
            VuforiaCamera.Found(0, new Vector3(0.5f, 0.2f, 5), tilt);
            Player.Frame();
            Near(new Vector3(0.5f, 0.2f, 5), marker.transform.position);
            Turned(tilt, marker.transform.rotation);
            Assert.True(marker.MarkerDetected);
            Assert.Equal("classic_marker_on", gui.MarkerIndicator.sprite.spriteName);
            Assert.Equal(Color.green, lamp.color);
            Assert.Equal("Seen", logic.ActiveStateName);
            // Gravity follows the marker's tilt: 9.8 along the marker's down direction.
            Near(tilt * Vector3.up * -9.8f, Physics.gravity);

            VuforiaCamera.Lost(0);
            Player.Frame();
            Assert.False(marker.MarkerDetected);
            // A lost marker keeps its last pose.
            Near(new Vector3(0.5f, 0.2f, 5), marker.transform.position);
            Assert.Equal("classic_marker_off", gui.MarkerIndicator.sprite.spriteName);
            Assert.Equal(Color.red, lamp.color);
            Assert.Equal("Look", logic.ActiveStateName);
        }
        finally { Physics.gravity = gravity; }
    }

    [Fact]
    public void SmoothingMovesAFractionOfASmallShiftAndFollowsAJumpAtOnce()
    {
        Vector3 seen = Vector3.zero;
        Quaternion turned = Quaternion.identity;
        // The smoothing reads the seen position, rotation and detected flag through the three
        // delegates once per frame.
        ARManager.MarkerPosition marker = new ARManager.MarkerPosition(() => seen, () => turned, () => true);
        seen = new Vector3(0.005f, 0, 0);
        turned = Quaternion.Euler(0, 0.5f, 0);
        Player.Frame();
        // A small shift moves 4% of the way: 0.005 × 0.04 = 0.0002, and 0.5° × 0.04 = 0.02°.
        Near(new Vector3(0.0002f, 0, 0), marker.Position);
        Turned(Quaternion.Euler(0, 0.02f, 0), marker.Rotation);

        seen = new Vector3(1, 0, 0);
        turned = Quaternion.Euler(0, 30, 0);
        Player.Frame();
        // A jump of 1 unit and 30° is followed at once, with no smoothing.
        Near(seen, marker.Position);
        Turned(turned, marker.Rotation);
    }

    [Fact]
    public void TheBindingButtonFreezesTheMarkersObjectsAndLetsThemGo()
    {
        GUIManager gui = StartProgram();
        MarkerObject marker = null;
        Load("L0703", () => marker = Marker(0, "Model"));
        VuforiaCamera.Found(0, new Vector3(1, 0, 5), Quaternion.identity);
        Player.Frame();

        // The first click unbinds: later poses no longer move the marker's object, which stays
        // where it was last seen.
        Click("GUI/RootPanel/MarkerBindingButton");
        Assert.Equal("Модель отвязана от маркера", gui.InfoMessage.label.text);
        VuforiaCamera.Found(0, new Vector3(-1, 0, 5), Quaternion.Euler(0, 90, 0));
        Player.Frames(2);
        Near(new Vector3(1, 0, 5), marker.transform.position);
        Turned(Quaternion.identity, marker.transform.rotation);

        // A second click binds again, and one frame later the object takes the latest reported
        // pose.
        Click("GUI/RootPanel/MarkerBindingButton");
        Player.Frame();
        Near(new Vector3(-1, 0, 5), marker.transform.position);
        Turned(Quaternion.Euler(0, 90, 0), marker.transform.rotation);
    }

    [Fact]
    public void AMarkerKeptOnTheOriginsPlaneLiesOnItWithTheOriginsUp()
    {
        StartProgram();
        MarkerObject origin = null, other = null;
        Load("L0703", () =>
        {
            origin = Marker(0);
            other = Marker(1);
            other.gameObject.AddComponent<SetSamePlaneAndUp>().Origin = origin;
        });
        VuforiaCamera.Found(0, InTheZone, Quaternion.Euler(-30, 0, 0));
        VuforiaCamera.Found(1, new Vector3(1, 1, 6), Quaternion.Euler(0, 40, 10));
        Player.Frames(2);
        // The other marker's position lies in the origin marker's plane (zero to four decimal
        // places along its up) and shares its up.
        Assert.Equal(0f, Vector3.Dot(origin.transform.up, other.transform.position - origin.transform.position), 4);
        Near(origin.transform.up, other.transform.up);
    }

    [Fact]
    public void ADatasetOutsideThePackageLoadsFromTheDataFolderAndOnlyActivatedOnesAreTracked()
    {
        StartProgram();
        Directory.CreateDirectory(Application.persistentDataPath);
        // An extra dataset written to the data folder with one image target, extra0.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Extra.xml"),
            "<QCARConfig><Tracking><ImageTarget name=\"extra0\" /></Tracking></QCARConfig>");
        Add<DataSetLoadBehaviour>("Loader", d =>
        {
            // Both datasets are loaded but only Extra is activated, so the six Markers targets are
            // listed and never tracked.
            d.mDataSetsToLoad.AddRange(new[] { "Extra", "Markers" });
            d.mDataSetsToActivate.Add("Extra");
        });
        Player.Frame();
        VuforiaCamera.Found(6, InTheZone, Quaternion.identity);
        VuforiaCamera.Found(7, InTheZone, Quaternion.identity);
        TrackableBehaviour[] targets = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().ToArray();
        Assert.Equal(new[] { "marker0", "marker1", "marker2", "marker3", "marker4", "marker5", "extra0" }, targets.Select(t => t.name));
        Assert.Equal(new[] { "extra0" }, targets.Where(t => t.CurrentStatus == TrackableBehaviour.Status.TRACKED).Select(t => t.name));
    }

    [Fact]
    public void ASecondARCameraLeavesTheMarkersDatasetLoadedOnce()
    {
        StartProgram();
        ARManager first = ARManager.instance;
        var second = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SceneCamera"));
        Player.Frames(2);
        // A destroyed Unity object compares equal to null, so this shows the second camera was
        // destroyed within two frames.
        Assert.True(second == null);
        Assert.Same(first, ARManager.instance);
        // The Markers dataset's six targets are listed once, not once for each camera.
        Assert.Equal(Enumerable.Range(0, 6).Select(i => "marker" + i), TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().Select(t => t.name));
    }

    static void SetARManagerStatic(string name, object value)
    {
        // Sets a private static field of ARManager by name; GetField gives null for an unknown
        // name, and SetValue then throws.
        typeof(ARManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    [Fact]
    public void UnderTheOtherARSystemTheNativeTrackersMarkerMovesItsObject()
    {
        // The statics are set and a webcam device added before StartProgram, so ARManager starts
        // on the native tracker; the finally block puts all of it back.
        SetARManagerStatic("ForceVuforia", false);
        SetARManagerStatic("markers", null);
        WebCamTexture.hostDevices.Add(new WebCamDevice("Camera"));
        try
        {
            GUIManager gui = StartProgram();
            MarkerObject marker = null;
            Load("L0703", () => marker = Marker(0));
            Assert.Equal("non_classic_marker_off", gui.MarkerIndicator.sprite.spriteName);
            ARWrapperCamera.Found(0, new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
            Player.Frame();
            Near(new Vector3(1, 2, 3), marker.transform.position);
            Turned(Quaternion.Euler(0, 90, 0), marker.transform.rotation);
            Assert.Equal("non_classic_marker_on", gui.MarkerIndicator.sprite.spriteName);

            // Backslash switches the native detector to Natural, and the indicator changes to the
            // classic icons.
            Key(KeyCode.Backslash);
            Assert.Equal(EVAugmentReality.MarkerDetectorType.Natural, EVAugmentReality.MarkerDetector);
            Assert.Equal("classic_marker_on", gui.MarkerIndicator.sprite.spriteName);
            ARWrapperCamera.Lost(0);
            Player.Frame();
            Assert.False(marker.MarkerDetected);
        }
        finally
        {
            EVAugmentReality.MarkerDetector = EVAugmentReality.MarkerDetectorType.Aruco;
            EVAugmentReality.instance.Release();
            SetARManagerStatic("ForceVuforia", true);
            SetARManagerStatic("markers", null);
            WebCamTexture.hostDevices.Clear();
        }
    }

    // Marker detection zone

    PlayMakerFSM logic;

    /// A demonstration's scene: its markers, and the "logic" state machine the zone enables.
    void LoadDemo(Action make)
    {
        // The demo's "logic" machine gets one state and starts disabled; the detection zone
        // enables it when the marker is found. The field is set per test instance and read by the
        // asserts.
        Load("D0717", () =>
        {
            make();
            logic = new GameObject("logic").AddComponent<PlayMakerFSM>();
            logic.Fsm.AddState("Run");
            logic.enabled = false;
        });
    }

    /// <summary>
    /// The controller waits in Wait with MarkerDetectionZoneAction checking the given marker; the
    /// panel appears after the delay (2 s by default) and FOUND moves it to Found.
    /// </summary>
    static PlayMakerFSM Checking(int marker, float delay = 2)
    {
        return RunFsm("Controller", f =>
        {
            f.AddState("Wait", new MarkerDetectionZoneAction
            {
                choicedOptions = new[] { "StartChecking", "OnDetect", "DetectedMarkerNumber" }, Delay = new FsmFloat { Value = delay },
                OnDetect = new FsmEvent("FOUND"), OnlyThisState = new FsmBool { Value = true }, DetectedMarkerNumber = marker
            }).AddTransition("FOUND", "Found");
            f.AddState("Found");
        });
    }

    static bool PanelShown(GUIManager gui)
    {
        // The panel counts as shown only when both its sprite is enabled and its background object
        // is active.
        return gui.MarkerDetectionZone.GetComponent<UISprite>().enabled && gui.MarkerDetectionZone.BackGenerator.gameObject.activeSelf;
    }

    [Fact]
    public void AMarkerHeldInTheZoneForASecondStartsTheDemonstration()
    {
        GUIManager gui = StartProgram();
        MarkerObject marker = null;
        LoadDemo(() => marker = Marker(0, "Model"));
        GameObject model = marker.transform.Find("Model").gameObject;
        Assert.False(model.activeSelf);
        PlayMakerFSM controller = Checking(0);
        // 2.1 s passes the 2 s delay, so the panel shows and its sprite lerp runs.
        Seconds(2.1f);
        Assert.True(PanelShown(gui));
        Assert.True(gui.MarkerDetectionZone.GetComponent<UISpriteLerp>().enabled);

        VuforiaCamera.Found(0, InTheZone, Quaternion.identity);
        Seconds(0.9f);
        // After 0.9 s in the zone the controller still waits; at 1.1 s it has moved to Found, so
        // the marker must stay about a second.
        Assert.Equal("Wait", controller.ActiveStateName);
        Seconds(0.2f);
        Assert.Equal("Found", controller.ActiveStateName);
        Assert.False(PanelShown(gui));
        Assert.True(model.activeSelf && model.renderer.enabled);
        Assert.True(logic.enabled);
        Assert.True(gui.MeasureButton.collider.enabled);

        // Asked again, with the marker gone, the panel comes back after the action's delay.
        VuforiaCamera.Lost(0);
        // A new check with a 0.5 s delay and the marker gone: hidden at 0.4 s, shown at 0.6 s.
        Checking(0, 0.5f);
        Seconds(0.4f);
        Assert.False(PanelShown(gui));
        Seconds(0.2f);
        Assert.True(PanelShown(gui));
    }

    [Theory]
    [InlineData(3f, true)]
    [InlineData(0f, false)]
    public void AMarkerOutsideTheZoneOrLostStartsNothing(float x, bool seen)
    {
        GUIManager gui = StartProgram();
        LoadDemo(() => Marker(0, "Model"));
        PlayMakerFSM controller = Checking(0);
        VuforiaCamera.Found(0, new Vector3(x, 0, 5), Quaternion.identity);
        // x = 3 is seen but outside the zone; x = 0 is in the zone but lost at once; neither
        // leaves Wait in 2.5 s.
        if (!seen) VuforiaCamera.Lost(0);
        Seconds(2.5f);
        Assert.Equal("Wait", controller.ActiveStateName);
        Assert.True(PanelShown(gui));
        Assert.False(logic.enabled);
    }

    [Theory]
    [InlineData("without switcher", 0, "A B")]
    [InlineData("with switcher", 0, "A C")]
    [InlineData("checked marker without switcher", 1, "C")]
    public void TheStrategyShowsTheCheckedMarkersModels(string scene, int checkedMarker, string shown)
    {
        GUIManager gui = StartProgram();
        MarkerObject[] markers = null;
        LoadDemo(() =>
        {
            // Any scene value but "without switcher" builds marker 0 with layers A and B and
            // marker 1 with model C.
            if (scene == "without switcher") markers = new[] { Marker(0, "A", "B") };
            else
            {
                markers = new[] { Marker(0), Marker(1, "C") };
                Layers(markers[0], "A", "B");
            }
        });
        PlayMakerFSM controller = Checking(checkedMarker);
        // Before detection a plain marker's models are hidden, while marker 1's C is already
        // active.
        Assert.Equal(markers.Length > 1 ? new[] { "C" } : new string[0], ActiveModels(markers));

        VuforiaCamera.Found(checkedMarker, InTheZone, Quaternion.identity);
        Seconds(1.2f);
        Assert.Equal("Found", controller.ActiveStateName);
        // Marker 0 with a switcher shows only its first layer, A; checking marker 1 shows C and
        // leaves marker 0's layers hidden.
        Assert.Equal(shown.Split(' '), ActiveModels(markers));
        Assert.True(logic.enabled);
        Assert.True(gui.MeasureButton.collider.enabled);
    }

    static string[] ActiveModels(MarkerObject[] markers)
    {
        // Inactive renderers are gathered too, then only those active in the hierarchy and enabled
        // are kept; sorting by name makes the result independent of hierarchy order.
        return markers.SelectMany(m => m.GetComponentsInChildren<MeshRenderer>(true))
            .Where(r => r.gameObject.activeInHierarchy && r.enabled).Select(r => r.name).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void EachModelPlaysItsShowAnimationTheFirstTimeItShows()
    {
        GUIManager gui = StartProgram();
        InterfaceSettings.Instance.ShowAnimationOnMarkerAppearance.Value = true;
        ObjectSwitcher layers = null;
        LoadDemo(() =>
        {
            MarkerObject marker = Marker(0);
            layers = Layers(marker, "A", "B", "C");
            marker.gameObject.AddComponent<MarkerObjectFirstShowAnimation>();
        });
        Checking(0);
        Transform a = layers.transform.Find("A"), c = layers.transform.Find("C");
        VuforiaCamera.Found(0, InTheZone, Quaternion.identity);
        Seconds(1.1f);
        // On first show a model is moved under a "dummy" object whose animation plays; about a
        // second later it is back under the layers and the dummy is gone.
        Assert.Equal("dummy", a.parent.name);
        Assert.True(a.parent.animation.isPlaying);
        Seconds(1.1f);
        Assert.Same(layers.transform, a.parent);
        Assert.Null(GameObject.Find("dummy"));

        // Stepping back from A wraps to C, which plays its own first show animation under a new
        // dummy.
        layers.ActivatePrev();
        Assert.True(c.gameObject.activeSelf);
        Assert.Equal("dummy", c.parent.name);
        Seconds(1.1f);
        // A, already shown once, returns straight under the layers without a second animation.
        layers.ActivateNext();
        Assert.Same(layers.transform, a.parent);
    }
}
