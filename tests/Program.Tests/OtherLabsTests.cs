// The labs L0706, L0708, L07_07, L07_08, L0710, L0714, L0912, L09_17 and L09_20,
// their objects made as the labs have them, run by frames, keys, clicks and PlayMaker states.
// Where a lab's scene sets a flag or calls a method (PlayMaker's Set Property, Call Method, Send
// Message), the test does it.
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class OtherLabsTests : SceneTest
{
    static Transform Child(string name, Transform parent, Vector3 localPosition)
    {
        // The new transform is parented first and then given its local position.
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        t.localPosition = localPosition;
        return t;
    }

    static GameObject At(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    /// An arrow with its two ends, which ArrowSetPosition needs set when it wakes.
    static ArrowSetPosition Arrow(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        ArrowSetPosition arrow = go.AddComponent<ArrowSetPosition>();
        arrow.StartPos = Child("Start", go.transform, Vector3.zero);
        // The arrow's End lies one unit above its Start.
        arrow.EndPos = Child("End", go.transform, Vector3.up);
        go.SetActive(true);
        return arrow;
    }

    static void Hold(KeyCode key, int frames)
    {
        // The key is held for the given frames and released, then one more frame runs so the
        // release is seen.
        Input.PressKey(key);
        Player.Frames(frames);
        Input.ReleaseKey(key);
        Player.Frame();
    }

    /// A mouse click at a point given as GUI coordinates (y down from the top).
    static void ClickGui(float x, float y)
    {
        // GUI y runs down from the top, so it becomes Screen.height - y. Press and release fall on
        // separate frames.
        Input.mousePosition = new Vector3(x, Screen.height - y, 0);
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
    }

    // L0706
    [Fact]
    public void L0706_PipeStopsAtItsEventTheFsmWaitsAndTheCursorIsReadAfterTheArrowKeys()
    {
        GameObject pipe = new GameObject("Pipe");
        // The 2 s Feed clip fires AnimationPause at 0.5 s with 1. playAutomatically is off, so
        // only the FSM's resume starts it.
        AnimationClip clip = new AnimationClip { name = "Feed", length = 2f };
        clip.AddEvent(new AnimationEvent { functionName = "AnimationPause", time = 0.5f, intParameter = 1 });
        Animation animation = pipe.AddComponent<Animation>();
        animation.playAutomatically = false;
        animation.AddClip(clip, "Feed");
        animation.clip = clip;
        L0706_Main main = pipe.AddComponent<L0706_Main>();
        RateCursorController cursor = new GameObject("Cursor").AddComponent<RateCursorController>();
        // The cursor's local y of 0.019 is where it starts on the scale.
        cursor.transform.localPosition = new Vector3(0, 0.019f, 0);
        FsmFloat rate = new FsmFloat();
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            // Feed resumes the clip. The pause event then brings WaitingEvent, moving the FSM to
            // Measure. Read stores the cursor's rate, and FINISHED resumes the clip.
            f.AddState("Feed", new L0706_Actions { MAIN = main, currentAction = L0706_Actions.Actions.AnimationResume })
                .AddTransition("WaitingEvent", "Measure");
            f.AddState("Measure").AddTransition("MEASURED", "Read");
            f.AddState("Read", new L0706_Actions { cursorController = cursor, cursorValue = rate, currentAction = L0706_Actions.Actions.GetRateValue })
                .AddTransition("FINISHED", "Resume");
            f.AddState("Resume", new L0706_Actions { MAIN = main, currentAction = L0706_Actions.Actions.AnimationResume });
        });
        main.fsm = fsm;

        Player.Frames(40);
        // After 40 frames of 0.02 s the clip has reached its event at 0.5 s and stands paused
        // there.
        Assert.Equal("Measure", fsm.ActiveStateName);
        Assert.Equal(0.5f, animation["Feed"].time, 2);

        Hold(KeyCode.DownArrow, 10);
        fsm.SendEvent("MEASURED");
        Assert.Equal("Resume", fsm.ActiveStateName);
        // Ten steps of 0.0002 down from the top of a scale whose tenth is 0.00082.
        Assert.Equal(2.44f, rate.Value, 2);
        Player.Frames(10);
        // Ten default frames of 0.02 s after the resume carry the clip from 0.5 to 0.7 s.
        Assert.Equal(0.7f, animation["Feed"].time, 2);
    }

    class L0708Lab
    {
        public GameObject aquarium, bodies, coin;
        public Transform startPos;
        public Rigidbody body;
        public L0708_Floater floater;
        public L0708_MarkerObjController marker;
    }

    /// The aquarium (water level 1 above its floor, hidden) and the bodies' switcher on its marker.
    static L0708Lab BuildL0708()
    {
        // StartPos stands 2 above the floor. The body hangs kinematic under Bodies, with Fg and Fa
        // arrows on its floater. The marker at x 1 starts disabled. The coin under Gold starts
        // inactive.
        L0708Lab lab = new L0708Lab();
        lab.aquarium = new GameObject("Aquarium");
        Transform water = Child("WaterLevel", lab.aquarium.transform, new Vector3(0, 1, 0));
        lab.aquarium.SetActive(false);
        lab.startPos = At("StartPos", new Vector3(0, 2, 0)).transform;
        lab.bodies = new GameObject("Bodies");
        lab.body = Child("Cube", lab.bodies.transform, Vector3.zero).gameObject.AddComponent<Rigidbody>();
        lab.body.isKinematic = true;
        lab.floater = lab.body.gameObject.AddComponent<L0708_Floater>();
        lab.floater.WaterLevel = water.gameObject;
        lab.floater.GravityForce = Arrow("Fg");
        lab.floater.ArchimForce = Arrow("Fa");
        lab.body.gameObject.AddComponent<L0708_ObjectController>();
        lab.bodies.AddComponent<ObjectSwitcher>();
        lab.bodies.AddComponent<MarkerObject>();
        L0708_SceneController scene = lab.bodies.AddComponent<L0708_SceneController>();
        scene.aquarium = lab.aquarium;
        scene.startPos = lab.startPos;
        lab.marker = At("Marker", new Vector3(1, 0, 0)).AddComponent<L0708_MarkerObjController>();
        lab.marker.enabled = false;
        scene.mObjController = lab.marker;
        scene.GoldGameObj = new GameObject("Gold").transform;
        lab.coin = Child("Coin", scene.GoldGameObj, Vector3.zero).gameObject;
        lab.coin.AddComponent<L0708_DisableOnCollision>();
        lab.coin.SetActive(false);
        return lab;
    }

    // L0708
    [Fact]
    public void L0708_MeasurementTakesTheActiveBodyIntoTheAquariumWhereTheKeysWeighItAndBringsItBack()
    {
        L0708Lab lab = BuildL0708();
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Select").AddTransition("START", "Measure");
            // START from Select or Stop runs Start. STOP runs Stop. CLEAR, only from Stop, clears
            // the current measures.
            f.AddState("Measure", new L0708_Controller { currentAction = L0708_Controller.Actions.Start }).AddTransition("STOP", "Stop");
            f.AddState("Stop", new L0708_Controller { currentAction = L0708_Controller.Actions.Stop }).AddTransition("START", "Measure").AddTransition("CLEAR", "Clear");
            f.AddState("Clear", new L0708_Controller { currentAction = L0708_Controller.Actions.ClearCurrentMeasures });
        });
        L0708_Table table = new GameObject("Table").AddComponent<L0708_Table>();
        // The table starts with one result row whose sign has not been answered.
        table.AddResults(1.3f, 12.753f, 9.81f);

        // START moves the body into the aquarium at startPos and shows the aquarium, the coin and
        // the marker. It hides Bodies and lets physics move the body.
        fsm.SendEvent("START");
        Assert.Same(lab.aquarium.transform, lab.body.transform.parent);
        Assert.True(lab.aquarium.activeSelf && lab.coin.activeSelf && lab.marker.enabled);
        Assert.False(lab.bodies.activeSelf || lab.body.isKinematic);
        Assert.Equal(lab.startPos.position, lab.body.transform.position);

        Hold(KeyCode.DownArrow, 3);
        // Three frames of Down leave the body's mass at 1.3.
        Assert.Equal(1.3f, lab.body.mass, 4);
        // Above the water only the marker's pull, across the plane.
        Assert.Equal(new Vector3(10, 0, 0), lab.body.addedForce);
        // Up takes a step off only while a mass is left.
        Hold(KeyCode.UpArrow, 15);
        Assert.Equal(0.1f, lab.body.mass, 4);
        // The coin's trigger meeting the body's new collider deactivates the coin.
        lab.coin.SendMessage("OnTriggerEnter", lab.body.gameObject.AddComponent<BoxCollider>());
        Assert.False(lab.coin.activeSelf);

        // STOP reverses all of START: the body goes back under Bodies as kinematic, and the
        // aquarium and marker are hidden.
        fsm.SendEvent("STOP");
        Assert.Same(lab.bodies.transform, lab.body.transform.parent);
        Assert.True(lab.bodies.activeSelf && lab.body.isKinematic);
        Assert.False(lab.aquarium.activeSelf || lab.marker.enabled);
        fsm.SendEvent("START");
        // A new START shows the coin again after it was taken.
        Assert.True(lab.coin.activeSelf);

        // An unanswered row fails the table until the results are cleared.
        Assert.False(table.IsCorrectTable());
        fsm.SendEvent("STOP");
        fsm.SendEvent("CLEAR");
        Assert.True(table.IsCorrectTable());
    }

    // Archimedes' force of a body of volume 100 and height 0.02 in water (density 1).
    [Theory]
    [InlineData(1.5f, 0f, false)]
    [InlineData(0.995f, 245.25f, true)]
    [InlineData(0.5f, 981f, true)]
    public void L0708_FloaterIsBuoyedOnlyBelowTheWaterLevelInProportionToItsDepth(float height, float force, bool arrows)
    {
        L0708Lab lab = BuildL0708();
        // One frame lets the scene controller start before its static instance is used.
        Player.Frame();
        L0708_SceneController.instance.StartMeasure();
        lab.body.transform.localPosition = new Vector3(0, height, 0);
        Player.Frame();

        // The water level is at 1. At 1.5 the body is above it and gets no force. At 0.995 it is
        // 0.005 deep, a quarter of its height of 0.02, giving 0.25 × 100 × 9.81 = 245.25. At 0.5
        // it is wholly under, giving 100 × 9.81 = 981.
        Assert.Equal(force, lab.body.addedForce.y, 2);
        // Both force arrows are shown only while some buoyancy acts.
        Assert.Equal(arrows, lab.floater.ArchimForce.gameObject.activeSelf);
        Assert.Equal(arrows, lab.floater.GravityForce.gameObject.activeSelf);
    }

    // The pupil opens the table, types the sign into the first row and the row is checked.
    [Theory]
    [InlineData(4.9f, 9.81f, "<", true)]
    [InlineData(4.9f, 9.81f, ">", false)]
    [InlineData(9.81f, 4.9f, ">", true)]
    [InlineData(5f, 5.005f, "=", true)]
    [InlineData(5f, 6f, "=", false)]
    public void L0708_TableChecksThePupilsSignAgainstGravityAndBuoyancy(float gravity, float archim, string sign, bool right)
    {
        L0708_Table table = new GameObject("Table").AddComponent<L0708_Table>();
        // The host click on "Таблица" makes the table visible before the results are added to its
        // first row.
        GUI.hostClick = "Таблица";
        Player.Frame();
        Assert.True(table.isVisible);
        table.AddResults(0.5f, gravity, archim);

        // The click at GUI (170, 62) falls on the first row's sign, so the typed sign goes there.
        ClickGui(170, 62);
        Input.inputString = sign;
        Player.Frame();

        // "<" is right when gravity is below buoyancy. "=" also holds for 5 against 5.005, a
        // difference of 0.005.
        Assert.Equal(right, table.IsCorrectInLine(1));
        Assert.Equal(right, table.IsCorrectTable());
    }

    [Fact]
    public void L0708_FullTableTakesNoSixthResultAndOffersDone()
    {
        L0708_Table table = new GameObject("Table").AddComponent<L0708_Table>();
        GUI.hostClick = "Таблица";
        Player.Frame();
        // Six results are offered, indices 0 to 5.
        for (int i = 0; i < 6; i++)
            table.AddResults(i, 1, 2);

        // The button under the table: "Готово" for five results; "Далее" would hide the table.
        GUI.hostClick = "Далее";
        Player.Frame();
        // The host click is cleared so later frames press nothing.
        GUI.hostClick = null;
        Assert.True(table.isVisible);
    }

    // L07_07
    [Fact]
    public void L07_07_FlagsSwitchBarsWeightsAndBoardAndTheDynamometersPullAndRollBack()
    {
        L07_07Engine engine = new GameObject("Engine").AddComponent<L07_07Engine>();
        engine.SecondGorizontalBar = new GameObject("Bar2");
        engine.SecondGorizontalBar.SetActive(false);
        engine.FirstWeight = new GameObject("Weight1");
        engine.FirstWeight.SetActive(false);
        // The board is a primitive cube, so it has a renderer whose material the texture flags
        // change.
        engine.Board = GameObject.CreatePrimitive(PrimitiveType.Cube);
        engine.RubberTex = new Texture2D(1, 1);
        engine.GlassTex = new Texture2D(1, 1);
        engine.PointTracking = At("Point", new Vector3(0.7f, 0, 0));
        engine.Cursor = At("Cursor", new Vector3(0, 1, 0));
        engine.GorizontalPrefab = new GameObject("Bar");
        engine.StartGorizontalPosition = At("BarStart", new Vector3(-1, 0, 0));
        engine.CaseDynamometrGorizontal = Child("Case", engine.GorizontalPrefab.transform, Vector3.zero).gameObject;
        engine.VerticalPrefab = At("Lift", new Vector3(0, 1.2f, 0));
        engine.StartVerticalPosition = At("LiftStart", new Vector3(0, 1.2f, 0));
        engine.CaseDynamometrVertical = Child("VCase", engine.VerticalPrefab.transform, new Vector3(0.25f, 0, 0)).gameObject;

        // Each Activate flag is handled on the next frame. The second bar turns on, the first
        // weight shows and the board gets rubber. The cursor moves to the point's x while keeping
        // its own y and z, giving (0.7,1,0).
        engine.ActivateSecondBar = engine.ActivateSwitchFirstWeight = engine.ActivateSetTextureBoardRubber = true;
        Player.Frame();
        Assert.True(engine.SecondGorizontalBar.activeSelf && engine.FirstWeight.activeSelf);
        Assert.Same(engine.RubberTex, engine.Board.renderer.material.mainTexture);
        Assert.Equal(new Vector3(0.7f, 1, 0), engine.Cursor.transform.position);
        // The second bar flag toggles the bar back off. The glass flag sets GlassTex with the
        // "Transparent/Parallax Diffuse" shader.
        engine.ActivateSecondBar = engine.ActivateSetTextureBoardGlass = true;
        Player.Frame();
        Assert.False(engine.SecondGorizontalBar.activeSelf);
        Assert.Same(engine.GlassTex, engine.Board.renderer.material.mainTexture);
        Assert.Equal("Transparent/Parallax Diffuse", engine.Board.renderer.material.shader.name);

        engine.ActivateAnimationGorizontalDynamometr = engine.ActivateAnimationVerticalDynamometr = true;
        // 800 frames let both dynamometers pull until their bars and cases settle inside the
        // checked ranges.
        Player.Frames(800);
        Assert.InRange(engine.GorizontalPrefab.transform.localPosition.x, 0.374f, 0.38f);
        Assert.InRange(engine.CaseDynamometrGorizontal.transform.localPosition.x, 0.247f, 0.249f);
        Assert.InRange(engine.VerticalPrefab.transform.localPosition.y, 1.435f, 1.446f);
        Assert.InRange(engine.CaseDynamometrVertical.transform.localPosition.x, 0.3f, 0.311f);

        engine.ActivateAnimationRollBackVertical = engine.ActivateRestartPositionGorizontalPrefab = true;
        // The horizontal bar is put back exactly at its start of (-1,0,0). The vertical one rolls
        // back down to about 1.16 over 100 frames.
        Player.Frames(100);
        Assert.Equal(new Vector3(-1, 0, 0), engine.GorizontalPrefab.transform.position);
        Assert.InRange(engine.VerticalPrefab.transform.localPosition.y, 1.16f, 1.17f);
        Assert.InRange(engine.CaseDynamometrVertical.transform.localPosition.x, 0.238f, 0.248f);
    }

    // L07_08
    [Fact]
    public void L07_08_BuildEndsOnceTheCubesStandInTheBodyDislocateBringsThemBackAndTheDynamoMovesTheTools()
    {
        GenerateCubs cubes = new GameObject("Cubes").AddComponent<GenerateCubs>();
        Vector3[] built = null;
        // When building completes, the cubes' local positions are captured, so the check sees the
        // built shape and not the one after dislocation.
        cubes.buildComplete += () => built = cubes.transform.Cast<Transform>().Select(t => t.localPosition).ToArray();
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Generate", new L07_08_CubeGeneratorActions
            {
                cubeGeneratorObject = new FsmGameObject { Value = cubes.gameObject },
                choicedOptions = new[] { "Generate" },
                successGenerateEvent = new FsmEvent("GENERATED")
            }).AddTransition("GENERATED", "Build");
            f.AddState("Build", new L07_08_CubeGeneratorActions
            {
                cubeGeneratorObject = new FsmGameObject { Value = cubes.gameObject },
                choicedOptions = new[] { "Build" },
                successBuildEvent = new FsmEvent("BUILT")
            }).AddTransition("BUILT", "Dislocate");
            f.AddState("Dislocate", new L07_08_CubeGeneratorActions
            {
                cubeGeneratorObject = new FsmGameObject { Value = cubes.gameObject },
                choicedOptions = new[] { "Dislocate" },
                successDislocateEvent = new FsmEvent("DISLOCATED")
            }).AddTransition("DISLOCATED", "Done");
            f.AddState("Done");
        });
        // Ten frames are enough for Generate to finish and send GENERATED.
        Player.Frames(10);
        Assert.Equal("Build", fsm.ActiveStateName);
        // The loop waits for the build to end but stops at 3000 frames, so a stuck build fails on
        // the assert instead of hanging.
        for (int i = 0; i < 3000 && fsm.ActiveStateName == "Build"; i++)
            Player.Frame();
        Assert.Equal("Dislocate", fsm.ActiveStateName);
        // Eight unit cells: four in a row along z from -2 to 1, and four around the cell at z -1,
        // one each above, below, left and right.
        var firstBody = new[]
        {
            new Vector3(0, 0, -2), new Vector3(0, 0, -1), new Vector3(0, 0, 0), new Vector3(0, 0, 1),
            new Vector3(0, 1, -1), new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(0, -1, -1)
        };
        // Both sides are sorted by their text, so the order of the children does not matter.
        Assert.Equal(firstBody.OrderBy(v => v.ToString()), built.OrderBy(v => v.ToString()));
        for (int i = 0; i < 3000 && fsm.ActiveStateName != "Done"; i++)
            Player.Frame();

        Assert.Equal("Done", fsm.ActiveStateName);
        // After dislocation every cube stands at local z -5.
        Assert.All(cubes.transform.Cast<Transform>(), t => Assert.Equal(-5f, t.localPosition.z));

        GameObject lab = new GameObject("Lab");
        L07_08_Dynamo dynamo = lab.AddComponent<L07_08_Dynamo>();
        dynamo.FirstDynamo = new GameObject("Dynamo1");
        dynamo.Tools = Child("Tools", lab.transform, new Vector3(0, 0.2f, 0)).gameObject;
        // SendMessage calls the methods as the scene's Send Message would. Dynamo1 is hidden, and
        // the tools are to move from 0.2 to 0.6.
        lab.SendMessage("FirstDymanoVisible", false);
        lab.SendMessage("SetToolsHeight", 1.5f);
        lab.SendMessage("MoveToolsToNewHeight", 0.6f);
        // 400 frames of 0.1 s give the move ample time. The height is checked to one decimal
        // place.
        Player.Frames(400, 0.1f);

        Assert.False(dynamo.FirstDynamo.activeSelf);
        Assert.Equal(0.6f, dynamo.Tools.transform.localPosition.y, 1);
    }

    // L0710: the sledge (200 kg) pulled with 600 N up a road of 10 m rising 2 m.
    [Fact]
    public void L0710_RopeFollowsTheChosenBodyAndTheFsmGetsTheWorksAndEfficiency()
    {
        Dotbind road = new GameObject("Road").AddComponent<Dotbind>();
        // Three bodies of mass 15000, 200 and 400 stand at z 0, 5 and 10. Each has a hook at local
        // (0,0.5,1). The road's three look-at targets get them in that order.
        GameObject[] hooks = new[] { 15000f, 200f, 400f }.Select((mass, i) =>
        {
            GameObject body = At("Body" + i, new Vector3(0, 0, i * 5));
            body.AddComponent<Rigidbody>().mass = mass;
            return Child("Hook", body.transform, new Vector3(0, 0.5f, 1)).gameObject;
        }).ToArray();
        road.lookAtPOsGrader = hooks[0];
        road.lookAtSledge = hooks[1];
        road.lookAtPOsSnowmobile = hooks[2];
        road.dotFinish = At("Finish", new Vector3(0, 2, 20));
        TubeRenderer tube = new GameObject("Rope").AddComponent<TubeRenderer>();
        // The tube has four vertices. Before a body is chosen, the last one already lies at the
        // finish.
        tube.vertices = Enumerable.Range(0, 4).Select(i => new TubeVertex()).ToArray();
        RopeDote rope = tube.gameObject.AddComponent<RopeDote>();
        rope.tubeRenderer = tube;
        // The start and both centre points share the winch at (0,2,21), which becomes the tube's
        // first vertex.
        rope.start = rope.center1 = rope.center2 = At("Winch", new Vector3(0, 2, 21)).transform;
        SnapToPoints snap = new GameObject("Snap").AddComponent<SnapToPoints>();
        // All snap dots are one object at (1,2,3), so each snapped object should end up there.
        snap.dotArchway = snap.dotFoliage03 = snap.dotFoliage04 = snap.dotWhipe = snap.dotArrowScale = At("Dot", new Vector3(1, 2, 3));
        snap.archway = snap.foliage003 = snap.foliage004 = snap.arrowScale = new GameObject("Archway");
        snap.whipe = new GameObject("Whip");
        FsmString[] texts = Enumerable.Range(0, 7).Select(i => new FsmString()).ToArray();
        FsmFloat n1 = new FsmFloat(), a1 = new FsmFloat(), a2 = new FsmFloat();
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Pull").AddTransition("PULLED", "Results");
            f.AddState("Results", new GetValuesForces
            {
                _n1 = n1, _a1 = a1, _a2 = a2, lengthRoad = texts[0], lenghHight = texts[1], powerTrust = texts[2],
                n = texts[3], a1 = texts[4], a2 = texts[5], v = texts[6]
            });
        });
        Assert.Equal(road.dotFinish.transform.position, tube.vertices[3].point);

        // goSledgeBool picks the sledge's hook, of mass 200, for a road of 10, a height of 2 and a
        // thrust of 600.
        road.goSledgeBool = true;
        road.lengthRoad = 10;
        road.lengthHight = 2;
        road.powerThrust = 600;
        Player.Frame();
        // Moving the sledge shows that the rope's end follows its hook from frame to frame.
        hooks[1].transform.parent.position += new Vector3(0, 0.6f, 3);
        Player.Frames(2);
        fsm.SendEvent("PULLED");

        Assert.Equal(hooks[1].transform.position, tube.vertices[3].point);
        Assert.Equal(new Vector3(0, 2, 21), tube.vertices[0].point);
        Assert.Equal(29, tube.crossSegments);
        Assert.Equal(new Vector3(1, 2, 3), snap.whipe.transform.position);
        // The full work is 600 × 10 = 6000 J, shown as "6 кДж". The useful work is 200 × 9.8 × 2 =
        // 3920 J, shown as "3.92 кДж". The efficiency 3.92/6 = 0.653 is shown as "0.65".
        Assert.Equal(new[] { "10 M", "2 M", "600 Н", "0.65", "6 кДж", "3.92 кДж", "3.06 M" }, texts.Select(s => s.Value));
        Assert.Equal(3.92f / 6f, n1.Value, 4);
        Assert.Equal(6f, a1.Value);
    }

    // L0714: arrows of 3 and 4 at a right angle (and a back arrow of 2, a forward one of 1).
    [Theory]
    [InlineData(1, "5")]
    [InlineData(2, "0.6")]
    [InlineData(3, "0.57")]
    public void L0714_StateCopiesTheStagesForcesAndResultantOnce(int stage, string resultant)
    {
        GameObject dot = new GameObject("Centre");
        // The left arrow lies 3 and the right one 4 from the centre, at a right angle. Their
        // resultant in stage 1 is √(9+16) = 5.
        GameObject left = At("Left", new Vector3(3, 0, 0)), right = At("Right", new Vector3(0, 0, 4));
        GameObject back = At("Back", new Vector3(0, 0, -2)), forward = At("Forward", new Vector3(-1, 0, 0));
        TextMesh[] texts = Enumerable.Range(0, 5).Select(i => new GameObject("Text" + i).AddComponent<TextMesh>()).ToArray();
        GameObject result = new GameObject("Result");
        // Only the flag for the chosen stage is set, and only that stage's component is given to
        // the action.
        GetValueL0714 action = new GetValueL0714
        {
            F1 = new FsmString(), F2 = new FsmString(), F3 = new FsmString(), F4 = new FsmString(), FRezult = new FsmString(),
            StageOwn = stage == 1, StageTwo = stage == 2, StageThree = stage == 3
        };
        if (stage == 1)
        {
            ReflectionTest s = action.Stage1 = result.AddComponent<ReflectionTest>();
            s.reflectObject = dot.transform; s.CentralDot = dot; s.LeftArrow = left; s.RightArrow = right;
            s.LeftText = texts[0]; s.RightText = texts[1]; s.RezultText = texts[4];
        }
        else if (stage == 2)
        {
            ReflectionStageTwo s = action.Stage2 = result.AddComponent<ReflectionStageTwo>();
            s.reflectObject = dot.transform; s.CentralDot = dot; s.LeftArrow = left; s.RightArrow = right; s.BackArrow = back;
            s.LeftText = texts[0]; s.RightText = texts[1]; s.BackText = texts[2]; s.RezultText = texts[4];
        }
        else
        {
            ReflectionStageThree s = action.Stage3 = result.AddComponent<ReflectionStageThree>();
            s.reflectObject = dot.transform; s.CentralDot = dot; s.LeftArrow = left; s.RightArrow = right; s.BackArrow = back;
            s.ForwardArrow = forward;
            s.LeftText = texts[0]; s.RightText = texts[1]; s.BackText = texts[2]; s.ForwardText = texts[3]; s.RezultText = texts[4];
        }
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Move").AddTransition("READ", "Read");
            f.AddState("Read", action);
        });

        fsm.SendEvent("READ");
        // The left arrow is moved after READ, yet F1 still reads "3". So the action copies the
        // values once on entry and does not follow later moves.
        left.transform.position = new Vector3(30, 0, 0);
        Player.Frame();

        // Stages that have no back or forward arrow leave F3 and F4 empty.
        Assert.Equal(new[] { "3", "4", stage > 1 ? "2" : "", stage > 2 ? "1" : "", resultant },
            new[] { action.F1, action.F2, action.F3, action.F4, action.FRezult }.Select(s => s.Value));
        Assert.EndsWith(" Н", texts[4].text);
    }

    // L0912: the line between two points and their distance, rounded to thousandths.
    [Theory]
    [InlineData(1f, "2.346")]
    [InlineData(100f, "234.567")]
    public void L0912_ShowsTheLineAndTheRoundedDistanceToTheMarker(float scale, string text)
    {
        GameObject ruler = new GameObject("Ruler");
        Transform start = Child("Start", ruler.transform, Vector3.zero);
        Transform end = Child("End", ruler.transform, Vector3.zero);
        // The marker lies at z 2.345671, and the end point ends up that far along x.
        L0912_SetLocalPositionOfTarget target = end.gameObject.AddComponent<L0912_SetLocalPositionOfTarget>();
        target.MarkerToDistance = At("Marker", new Vector3(0, 0, 2.345671f)).transform;
        L0912_ShowDistance show = new GameObject("Show").AddComponent<L0912_ShowDistance>();
        show.StickOrigin = Arrow("Stick");
        show.TwoSideArrowOrigin = Arrow("TwoSide");
        show.TextWithShadowOrigin = new GameObject("Text").AddComponent<TextMesh>();
        show.StartPoint = start;
        show.EndPoint = end;
        show.DistanceScale = scale;
        Player.Frames(2);

        Assert.Equal(2.345671f, end.position.x, 5);
        ArrowSetPosition line = Object.FindObjectsOfType<ArrowSetPosition>().Single(a => a.name == "TwoSide(Clone)");
        // The drawn line runs one unit below the points in z, from (0,0,-1) to (2.345671,0,-1).
        Assert.Equal(0f, Vector3.Distance(new Vector3(0, 0, -1), line.StartPos.position), 4);
        Assert.Equal(0f, Vector3.Distance(new Vector3(2.345671f, 0, -1), line.EndPos.position), 4);
        TextMesh shown = Object.FindObjectsOfType<TextMesh>().Single(t => t.name == "Text(Clone)");
        // The text is the distance times DistanceScale, rounded to thousandths. 2.345671 gives
        // "2.346", and 234.5671 gives "234.567".
        Assert.Equal(text, shown.text);
        Assert.Equal(float.Parse(text, System.Globalization.CultureInfo.InvariantCulture), show.GetDistance());
    }

    static GameObject Cube(string name, float x)
    {
        // A primitive cube comes with a collider, so the gun's ray can hit the paper, the lead and
        // the dosimeter.
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.name = name;
        cube.transform.position = new Vector3(x, 0, 0);
        return cube;
    }

    class L0917Lab
    {
        public GunLogic gun;
        public DozimetrLogic dozimetr;
        public L09_17Engine engine;
    }

    /// The gun's ray from the origin along x: the paper and the lead (hidden) at 5, the dosimeter at 10.
    static L0917Lab BuildL0917()
    {
        L0917Lab lab = new L0917Lab();
        GameObject gun = new GameObject("Gun");
        lab.gun = gun.AddComponent<GunLogic>();
        lab.gun.particledObject = Child("Particles", gun.transform, Vector3.zero).gameObject;
        // The paper and the lead share x 5 and start hidden. The arrow keys decide which of them
        // stands in the ray.
        GameObject paper = Cube("Paper", 5), lead = Cube("Plumbum", 5), meter = Cube("dosimetr", 10);
        paper.SetActive(false);
        lead.SetActive(false);
        lab.dozimetr = meter.AddComponent<DozimetrLogic>();
        lab.dozimetr.gunLogicObject = lab.gun;
        lab.dozimetr.textDoseRadiation = Child("Dose", meter.transform, Vector3.zero).gameObject.AddComponent<TextMesh>();
        lab.engine = new GameObject("Engine").AddComponent<L09_17Engine>();
        lab.engine.planePaper = paper;
        lab.engine.planePlumbum = lead;
        lab.engine.dozimetrLogic = lab.dozimetr;
        lab.dozimetr.mainEngine = lab.engine;
        RayCastLazer ray = new GameObject("Ray").AddComponent<RayCastLazer>();
        ray.gunLogicObject = lab.gun;
        ray.dozimetrLogicObject = lab.dozimetr;
        ray.paperLogicObject = paper.AddComponent<PaperLogic>();
        ray.plumbumLogicObject = lead.AddComponent<PlumbumLogic>();
        return lab;
    }

    // L09_17: the alpha ray (100) straight, through the paper (losing 5 to 20) and through the lead
    // (losing 10 to 100), the shields switched by the arrow keys; the FSM reads the dosimeter.
    [Theory]
    [InlineData(0, 100, 100)]
    [InlineData(1, 80, 95)]
    [InlineData(2, 0, 90)]
    public void L09_17_DosimeterReadsTheGunsRayThroughTheShieldTheKeysPut(int presses, int low, int high)
    {
        L0917Lab lab = BuildL0917();
        lab.gun.activateAlphaRay = true;
        // Presses alternate Right then Left. One press shows the paper, and a second leaves only
        // the lead shown.
        for (int i = 0; i < presses; i++)
            Hold(i % 2 == 0 ? KeyCode.RightArrow : KeyCode.LeftArrow, 1);
        Player.Frames(40);
        FsmInt dose = new FsmInt();
        // The FSM is started only after the 40 frames, so it reads the dosimeter as it stands
        // after the ray has run.
        RunFsm("Logic", f => f.AddState("Read", new PullingValuesL09_17
        {
            dozimetrFSM = new FsmGameObject { Value = lab.dozimetr.gameObject },
            valueNormalDozimetr = dose
        }));

        Assert.True(lab.gun.particledObject.activeSelf);
        Assert.Equal(presses == 1, lab.engine.planePaper.activeSelf);
        Assert.Equal(presses == 2, lab.engine.planePlumbum.activeSelf);
        Assert.InRange(dose.Value, low, high);
        int reading = lab.dozimetr.dozimetrValue;
        Assert.Equal(reading.ToString(), lab.dozimetr.textDoseRadiation.text);
        // The reading is also stored for the shield in the ray: index 0 has none, 1 is the paper
        // and 2 is the lead.
        int[] recorded = { reading, lab.dozimetr.paperDozimerValue, lab.dozimetr.plumbumDozimetrValue };
        Assert.Equal(reading, recorded[presses]);

        // The reset hides the shields, records nothing more and the keys start again at the paper.
        lab.engine.activateResetObject = true;
        Player.Frames(2);
        // All three results are compared at once as one tuple.
        Assert.Equal((false, 0, 0), (lab.engine.planePlumbum.activeSelf, lab.dozimetr.paperDozimerValue, lab.dozimetr.plumbumDozimetrValue));
        Hold(KeyCode.RightArrow, 1);
        Assert.True(lab.engine.planePaper.activeSelf);
    }

    // L09_20
    [Fact]
    public void L09_20_EachStepShowsTheNextSpectrumOnTheSpectroscopeAndTheBoardAndWrapsToArgon()
    {
        L09_20Engine engine = new GameObject("Engine").AddComponent<L09_20Engine>();
        engine.spector = GameObject.CreatePrimitive(PrimitiveType.Cube);
        engine.board = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // The spectra are in the order Ar, H, He, Kr, Ne, Xe as the engine's fields are filled.
        Texture[] spectra = Enumerable.Range(0, 6).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
        engine.Ar = spectra[0]; engine.H = spectra[1]; engine.He = spectra[2];
        engine.Kr = spectra[3]; engine.Ne = spectra[4]; engine.Xe = spectra[5];

        for (int step = 1; step <= 6; step++)
        {
            engine.activateNextTexture = true;
            Player.Frame();
            // Step n shows spectra[n % 6] on both the spectroscope and the board, so the sixth
            // step wraps back to Ar. Each step clears its own flag.
            Assert.Same(spectra[step % 6], engine.spector.renderer.material.GetTexture("_MainTex"));
            Assert.Same(spectra[step % 6], engine.board.renderer.material.GetTexture("_MainTex"));
            Assert.False(engine.activateNextTexture);
        }
    }
}
