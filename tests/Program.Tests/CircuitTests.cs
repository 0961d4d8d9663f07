/*
 * Runs the circuit lab end to end. Most tests build the board scene with Board, drive it with
 * simulated mouse input over Player frames, and check where components sit, how wires are routed,
 * how palette copies behave and what the meters read. Messages logged during a test go into the
 * log list, so tests can assert on them: no exceptions, counts of "OnWork", or LibTest's last
 * line. The log callback is set in the constructor and cleared in Dispose. Two tests call
 * CircuitLib directly with no scene. The FSM tests build PlayMaker machines with RunFsm, let a
 * frame pass and then read the active state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class CircuitTests : SceneTest, IDisposable
{
    /// <summary>
    /// Each entry pairs a message's LogType with its text, in arrival order. xUnit makes a new
    /// instance for each test, so each test starts with an empty list.
    /// </summary>
    readonly List<KeyValuePair<LogType, string>> log = new List<KeyValuePair<LogType, string>>();

    /// <summary>
    /// Clearing the field through reflection is needed because it is private and static; without
    /// it, one test's palette copies would carry over into the next.
    /// </summary>
    public CircuitTests()
    {
        // The palette's clone counts live in a static, as after a fresh start of the program.
        typeof(ElecticComponent).GetField("cloneMan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The callback gets text, stack trace and type; only the type and the text are kept.
        Application.RegisterLogCallback((text, stack, type) => log.Add(new KeyValuePair<LogType, string>(type, text)));
    }

    /// <summary>
    /// xUnit calls this after each test. The log callback is cleared first so that later tests
    /// don't write into this instance's list.
    /// </summary>
    void IDisposable.Dispose()
    {
        Application.RegisterLogCallback(null);
        // Inside this class an explicitly implemented interface method can't be called by its
        // simple name, so this call goes to another Dispose (one reachable from the base class)
        // and does not recurse.
        Dispose();
    }

    // The lab's scene: a top-down main camera, a table under the board and the palette, and the
    // board with the preset and the component prefabs.
    static PlayGround Board(TextAsset preset = null)
    {
        // An orthographic camera 20 units up, turned 90° about X to look straight down, so screen
        // points map onto the XZ plane. It is tagged MainCamera because PointAt converts points
        // through Camera.main.
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = 30;
        camera.transform.position = new Vector3(0, 20, -15);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        // A 200 by 200 box centred at -0.5 with height 1, so its top face is at y = 0, the height
        // of the grid points.
        BoxCollider table = new GameObject("Table").AddComponent<BoxCollider>();
        table.center = new Vector3(0, -0.5f, 0);
        table.size = new Vector3(200, 1, 200);

        GameObject board = new GameObject("Board");
        ConnectionPaintner paintner = board.AddComponent<ConnectionPaintner>();
        ParameterCalculator calculator = board.AddComponent<ParameterCalculator>();
        ElementInitializer initializer = board.AddComponent<ElementInitializer>();
        // With no preset, the one in Resources is used; the section test passes an edited copy
        // instead.
        initializer.source = preset ?? Resources.Load<TextAsset>("Circuits/Preset");
        // The prefabs are listed in the same type order as the types array in the palette test.
        initializer.prefabs = new[] { "Battery", "Resistor", "Switcher", "Lamp", "Ammeter", "Voltmeter" }
            .Select(name => Resources.Load<GameObject>("Circuits/" + name)).ToArray();
        // Hierarchy is Board, then Plane, then Wires. A test checks that the number of children
        // under ConnectionsPlace equals the total number of wire segments.
        GameObject plane = new GameObject("Plane");
        plane.transform.parent = board.transform;
        GameObject wires = new GameObject("Wires");
        wires.transform.parent = plane.transform;
        PlayGround playground = board.AddComponent<PlayGround>();
        playground.Plane = plane.transform;
        playground.ConnectionsPlace = wires;
        playground.ConnectionPaintner = paintner;
        playground.ParameterCalculator = calculator;
        playground.ElementInitializer = initializer;
        // Two frames let the new components run before the caller looks up the preset's
        // components.
        Player.Frames(2);
        return playground;
    }

    static T Placed<T>(string name) where T : ElecticComponent
    {
        // Single fails the test if no component of type T has this name, or if more than one does
        // (palette copies included).
        return UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);
    }

    static List<T> OnPalette<T>() where T : ElecticComponent
    {
        // Keeps only components that are off the board and parented under "palette". The order
        // follows FindObjectsOfType, so [0] is just one of the copies.
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => !c.IsOnPlaygroud && c.transform.parent.name == "palette").ToList();
    }

    static ContactPad Pad(ElecticComponent component, string name)
    {
        return component.contactPads.Single(p => p.name == name);
    }

    static void PointAt(Vector3 world)
    {
        // Turns a world point into a screen position, so the next press points at that spot.
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
    }

    static void Click(Component target)
    {
        // Press and release each get their own frame, so the board sees the button go down and
        // come up in separate updates.
        PointAt(target.transform.position);
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
    }

    static void Drag(Component target, Vector3 to)
    {
        // Press on the target, move one frame later, then release.
        PointAt(target.transform.position);
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        PointAt(to);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Mouse0);
        // Sixty frames let any movement after the drop finish before the caller checks positions.
        Player.Frames(60);
    }

    // The world position of the board's grid point [i][j] (one unit apart, the board 10 wide).
    static Vector3 GridPoint(int i, int j)
    {
        // For example, [2][2] gives (-2.5, 0, -2.5). Indices 0 to 9 span -4.5 to 4.5, centred on
        // the origin.
        return new Vector3(-4.5f + i, 0, -4.5f + j);
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // The tolerance is 0.001 units, and the message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + ", got " + actual);
    }

    // A wire runs from one pad's grid point to the other's, step by step, past no component's point.
    static void AssertWire(PlayGround playground, PlayGround.Path path, ContactPad from, ContactPad to)
    {
        // The path must have at least one segment, because First and Last throw on an empty list.
        // Its ends, converted from plane to world, must fall on the two pads.
        AssertNear(from.transform.position, playground.PlanePositionToGlobalPosition(path.Segments.First().A.Position));
        AssertNear(to.transform.position, playground.PlanePositionToGlobalPosition(path.Segments.Last().B.Position));
        for (int i = 0; i < path.Segments.Count; i++)
        {
            PlayGround.PathSegment segment = path.Segments[i];
            Assert.True(Math.Abs(segment.A.I - segment.B.I) <= 1 && Math.Abs(segment.A.J - segment.B.J) <= 1);
            Assert.False(segment.B.IsBusyByComponent());
            // Each segment must start at the very point object where the previous one ended (a
            // reference check, not just equal coordinates).
            if (i > 0) Assert.Same(path.Segments[i - 1].B, segment.A);
        }
    }

    [Fact]
    public void LibTestReducesItsNetworkToOneSerialLineOfParallels()
    {
        new GameObject("LibTest").AddComponent<LibTest>();
        Player.Frame();

        // LibTest logs its result within one frame, and the reduced network is the last line.
        string result = log.Last().Value;
        int firstId = int.Parse(Regex.Match(result, @"^SERIAL (\d+)-").Groups[1].Value);
        Func<int, int, string> line = (from, to) => "LINE " + (firstId + from) + "-" + (firstId + to);
        Func<int, int, int, string> serial = (from, via, to) =>
            "SERIAL " + (firstId + from) + "-" + (firstId + to) + " (" + line(from, via) + ", " + line(via, to) + ")";
        string expected = "SERIAL " + firstId + "-" + firstId + " (" + line(0, 1)
            + ", PARALLEL " + (firstId + 1) + "-" + (firstId + 4) + " [" + serial(1, 2, 4) + " | " + serial(1, 3, 4) + "]"
            + ", PARALLEL " + (firstId + 4) + "-" + (firstId + 7) + " [" + serial(4, 6, 7) + " | " + serial(4, 5, 7) + "]"
            + ", " + line(7, 0) + ")";
        Assert.Equal(expected, result);
        // Exactly ten messages come before the first one that starts with "---".
        Assert.Equal(10, log.TakeWhile(l => !l.Value.StartsWith("---")).Count());
    }

    // A branch inside a branch: B1 to R1, R1 to R2 and R6, R2 to R3 and R4 (back together at R5),
    // R5 and R6 to R7, R7 to B1. An element reports its input cleat once a line comes into it.
    [Fact]
    public void CalculateCircuitReducesABranchInsideABranch()
    {
        CircuitLib.Battery battery = new CircuitLib.Battery();
        CircuitLib.Resistor[] r = Enumerable.Range(0, 8).Select(i => new CircuitLib.Resistor()).ToArray();
        // A fresh element has no input cleat until a line comes into it.
        Assert.False(r[1].IsDefineInputCleat());
        battery.SetOutputCleat(CircuitLib.Element.Cleat.Second);
        // Connect runs from the source's Second cleat to the target's First cleat and returns the
        // new line.
        List<CircuitLib.CLine> lines = new List<CircuitLib.CLine> { battery.Connect(CircuitLib.Element.Cleat.Second, r[1], CircuitLib.Element.Cleat.First) };
        Assert.True(r[1].IsDefineInputCleat());
        foreach (int[] pair in new[] { new[] { 1, 2 }, new[] { 1, 6 }, new[] { 2, 3 }, new[] { 2, 4 }, new[] { 3, 5 }, new[] { 4, 5 }, new[] { 5, 7 }, new[] { 6, 7 } })
            lines.Add(r[pair[0]].Connect(CircuitLib.Element.Cleat.Second, r[pair[1]], CircuitLib.Element.Cleat.First));
        lines.Add(r[7].Connect(CircuitLib.Element.Cleat.Second, battery, CircuitLib.Element.Cleat.First));
        // Analize folds the lines into one, whose INFO describes the whole reduced tree.
        // Assert.Single below checks that exactly one line is left.
        CircuitLib.CalculateCircuit circuit = new CircuitLib.CalculateCircuit { Start = lines[0], AllLines = lines };
        circuit.Analize();

        // Index 0 stands for the battery; indices 1 to 7 are the resistors.
        Func<int, string> id = i => (i == 0 ? battery.ID : r[i].ID).ToString();
        Func<int, int, string> line = (from, to) => "LINE " + id(from) + "-" + id(to);
        // R2 to R5 reduce to two serial legs (through R3 and through R4) joined in parallel.
        string inner = "PARALLEL " + id(2) + "-" + id(5) + " [SERIAL " + id(2) + "-" + id(5) + " (" + line(2, 3) + ", " + line(3, 5)
            + ") | SERIAL " + id(2) + "-" + id(5) + " (" + line(2, 4) + ", " + line(4, 5) + ")]";
        Assert.Equal("SERIAL " + id(0) + "-" + id(0) + " (" + line(0, 1) + ", PARALLEL " + id(1) + "-" + id(7) + " [SERIAL "
            + id(1) + "-" + id(7) + " (" + line(1, 2) + ", " + inner + ", " + line(5, 7) + ") | SERIAL " + id(1) + "-" + id(7)
            + " (" + line(1, 6) + ", " + line(6, 7) + ")], " + line(7, 0) + ")", Assert.Single(lines).INFO);
    }

    // A preset may leave out a section: the board sets up what the others give.
    [Theory]
    [InlineData("PaletteElements", 3, 2, 0)]
    [InlineData("Elements|Connections", 0, 0, 10)]
    public void APresetWithoutASectionSetsUpTheRest(string sections, int placed, int wires, int copies)
    {
        // Removes each named section together with its tags. The backreference \1 makes the
        // closing tag match the opening one, Singleline lets .*? span lines, and the lazy match
        // stops at the first closing tag.
        string preset = Regex.Replace(Resources.Load<TextAsset>("Circuits/Preset").text, "<(" + sections + ")>.*?</\\1>", "", RegexOptions.Singleline);
        PlayGround playground = Board(new TextAsset(preset));
        Assert.DoesNotContain(log, l => l.Key == LogType.Exception);
        // Without PaletteElements the board places 3 components with 2 wires and has no copies.
        // Without Elements and Connections nothing is placed, and the 10 copies are 1+2+1+2+2+2.
        Assert.Equal(placed, playground.ComponentsOnMatrix.Count);
        Assert.Equal(wires, playground.AllPath.Count);
        Assert.Equal(copies, OnPalette<ElecticComponent>().Count);
    }

    [Fact]
    public void ThePupilBuildsOnThePresetAndWorksTheCircuit()
    {
        PlayGround playground = Board();

        ECBattery battery = Placed<ECBattery>("Battery");
        ECSwitcher switcher = Placed<ECSwitcher>("Switcher");
        ECLamp lamp = Placed<ECLamp>("Lamp");
        // The preset puts the battery at [2][2] and the lamp at [6][6]; the lamp's MinusPad sits
        // one step along J, at [6][7].
        AssertNear(GridPoint(2, 2), battery.transform.position);
        AssertNear(GridPoint(6, 6), lamp.transform.position);
        Assert.Equal(4f, battery.voltage);
        Assert.Equal(20f, lamp.resistance);
        AssertNear(GridPoint(6, 7), Pad(lamp, "MinusPad").transform.position);
        Assert.Equal(new ElecticComponent[] { battery, switcher, lamp }, playground.ComponentsOnMatrix);
        Assert.Equal(2, playground.AllPath.Count);
        AssertWire(playground, playground.AllPath[0], Pad(battery, "PlusPad"), Pad(switcher, "MinusPad"));
        AssertWire(playground, playground.AllPath[1], Pad(switcher, "PlusPad"), Pad(lamp, "MinusPad"));
        // Each segment of every path has its own child object under Wires.
        Assert.Equal(playground.AllPath.Sum(p => p.Segments.Count), playground.ConnectionsPlace.transform.childCount);

        // The palette: copies of each type in three columns, in the order the preset lists them.
        Type[] types = { typeof(ECBattery), typeof(ECResistor), typeof(ECSwitcher), typeof(ECLamp), typeof(ECAmmeter), typeof(ECVoltmeter) };
        List<ElecticComponent> palette = UnityEngine.Object.FindObjectsOfType<ElecticComponent>().Where(c => !c.IsOnPlaygroud).ToList();
        Assert.Equal(new[] { 1, 2, 1, 2, 2, 2 }, types.Select(t => palette.Count(c => c.GetType() == t)));
        // The 14 units are shared by 6 types, so width is about 2.333. Because k/3f is float
        // division, z moves 20/3 per type rather than per row. For k = 4 (ammeter): x = 1.167 +
        // 2.333 = 3.5 and z = -10 - 26.667 = -36.667.
        float width = 14f / types.Length;
        foreach (ElecticComponent copy in palette)
        {
            int k = Array.IndexOf(types, copy.GetType());
            AssertNear(new Vector3(width / 2 + width * (k % 3), 1, -10 - k / 3f * 20), copy.transform.localPosition);
        }

        ECResistor resistor = OnPalette<ECResistor>()[0];
        // A drop 0.3 and 0.2 units off the point snaps to [6][2]. The palette still holds 2
        // resistors afterwards, because a new copy takes the dragged one's place.
        Drag(resistor, GridPoint(6, 2) + new Vector3(0.3f, 0, 0.2f));
        AssertNear(GridPoint(6, 2), resistor.transform.position);
        Assert.Contains(resistor, playground.ComponentsOnMatrix);
        Assert.Equal(2, OnPalette<ECResistor>().Count);

        // Clicking two pads one after the other makes the third path.
        Click(Pad(resistor, "PlusPad"));
        Click(Pad(battery, "MinusPad"));
        Assert.Equal(3, playground.AllPath.Count);
        AssertWire(playground, playground.AllPath[2], Pad(resistor, "PlusPad"), Pad(battery, "MinusPad"));
        // A pad that a wire ends on turns yellow.
        Assert.Equal(Color.yellow, Pad(battery, "MinusPad").renderer.material.color);

        GameObject board = playground.gameObject;
        // Work sets the board to Work mode and finishes into Working. The SETUP event leads to
        // Setup, which finishes into "Set up".
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Work", new PlaygroundActions
            {
                playgroundBridgeObject = new FsmGameObject { Value = board },
                action = PlaygroundActions.Action.SetWorkMode,
                workMode = PlayGround.WorkMode.Work
            }).AddTransition("FINISHED", "Working").AddTransition("SETUP", "Setup");
            f.AddState("Working").AddTransition("SETUP", "Setup");
            f.AddState("Setup", new PlaygroundActions
            {
                playgroundBridgeObject = new FsmGameObject { Value = board },
                action = PlaygroundActions.Action.SetWorkMode,
                workMode = PlayGround.WorkMode.Setup
            }).AddTransition("FINISHED", "Set up");
            f.AddState("Set up");
        });
        Player.Frame();
        Assert.Equal("Working", fsm.ActiveStateName);
        int components = UnityEngine.Object.FindObjectsOfType<ElecticComponent>().Length;
        // Every ElecticComponent, palette copies included, logs "OnWork" once.
        Assert.Equal(components, log.Count(l => l.Value == "OnWork"));

        // In Work mode a click toggles the switch and turns its handle to (0, 90, 90). A drag
        // doesn't move the lamp, which stays at [6][6].
        Click(switcher);
        Assert.True(switcher.Switched);
        AssertNear(new Vector3(0, 90, 90), switcher.keyHandle.localEulerAngles);
        Drag(lamp, GridPoint(6, 2));
        AssertNear(GridPoint(6, 6), lamp.transform.position);

        // Back in Setup the switch is open again, and each component logs "OnSetup" once.
        fsm.SendEvent("SETUP");
        Player.Frame();
        Assert.Equal("Set up", fsm.ActiveStateName);
        Assert.False(switcher.Switched);
        Assert.Equal(components, log.Count(l => l.Value == "OnSetup"));
    }

    [Fact]
    public void ComponentActionsGetAndSetTheParametersThroughFsmFloats()
    {
        Board();
        ECLamp lamp = Placed<ECLamp>("Lamp");
        // Both states share these named FsmFloats: Get fills them, then the test changes them and
        // Set writes them back.
        FsmFloat resistance = new FsmFloat("resistance"), amperage = new FsmFloat("amperage"), voltage = new FsmFloat("voltage");
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Get", new ECComponentActions
            {
                ECComponentGameObject = new FsmGameObject { Value = lamp.gameObject },
                action = ECComponentActions.Action.GetParams,
                resistance = resistance, amperage = amperage, voltage = voltage
            }).AddTransition("FINISHED", "Got").AddTransition("SET", "Set");
            f.AddState("Got").AddTransition("SET", "Set");
            f.AddState("Set", new ECComponentActions
            {
                ECComponentGameObject = new FsmGameObject { Value = lamp.gameObject },
                action = ECComponentActions.Action.SetParams,
                resistance = resistance, amperage = amperage, voltage = voltage
            }).AddTransition("FINISHED", "Done");
            f.AddState("Done");
        });
        Player.Frame();
        Assert.Equal("Got", fsm.ActiveStateName);
        // The lamp reads its preset 20 Ω, with no current or voltage yet.
        Assert.Equal(new[] { 20f, 0f, 0f }, new[] { resistance.Value, amperage.Value, voltage.Value });

        resistance.Value = 5;
        amperage.Value = 0.5f;
        voltage.Value = 2.5f;
        fsm.SendEvent("SET");
        Player.Frame();
        Assert.Equal("Done", fsm.ActiveStateName);
        Assert.Equal(new[] { 5f, 0.5f, 2.5f }, new[] { lamp.resistance, lamp.amperage, lamp.voltage });
    }

    /// <summary>
    /// The three error events are named WRONG, SHORT and UNKNOWN, which WorkWatching uses as event
    /// and state names. workMode is Work, so a SetWorkMode built here enters Work.
    /// </summary>
    static PlaygroundActions BoardAction(PlayGround playground, PlaygroundActions.Action action)
    {
        return new PlaygroundActions
        {
            playgroundBridgeObject = new FsmGameObject { Value = playground.gameObject },
            action = action,
            workMode = PlayGround.WorkMode.Work,
            wrongConnectionEvent = new FsmEvent("WRONG"),
            shortCiruitEvent = new FsmEvent("SHORT"),
            unknownErrorEvent = new FsmEvent("UNKNOWN")
        };
    }

    // The preset's battery (4 V), switch and lamp (20 Ω), a resistor (10 Ω) and an ammeter from the
    // palette in one loop, a voltmeter across the resistor (reading 0 on one lead): in Work mode the
    // meters read Ohm's law, and a resistance set through the FSM counts from the next Work.
    [Fact]
    public void TheMetersReadTheLoopBuiltOnTheBoard()
    {
        PlayGround playground = Board();
        ECBattery battery = Placed<ECBattery>("Battery");
        ECSwitcher switcher = Placed<ECSwitcher>("Switcher");
        ECLamp lamp = Placed<ECLamp>("Lamp");
        // Lamp goes to [5][7], resistor to [5][4], ammeter to [8][1] and voltmeter to [8][4].
        Drag(lamp, GridPoint(5, 7));
        ECResistor resistor = OnPalette<ECResistor>()[0];
        Drag(resistor, GridPoint(5, 4));
        ECAmmeter ammeter = OnPalette<ECAmmeter>()[0];
        Drag(ammeter, GridPoint(8, 1));
        ECVoltmeter voltmeter = OnPalette<ECVoltmeter>()[0];
        Drag(voltmeter, GridPoint(8, 4));
        // Clicked in pairs: lamp+ to resistor-, resistor+ to ammeter-, ammeter+ to battery-, and
        // resistor- to the voltmeter's first lead. Together with the preset's battery+ to switch-
        // and switch+ to lamp- wires, this closes one loop.
        ContactPad[] wires =
        {
            Pad(lamp, "PlusPad"), Pad(resistor, "MinusPad"), Pad(resistor, "PlusPad"), Pad(ammeter, "MinusPad"),
            Pad(ammeter, "PlusPad"), Pad(battery, "MinusPad"), Pad(resistor, "MinusPad"), Pad(voltmeter, "MinusPad")
        };
        foreach (ContactPad pad in wires) Click(pad);

        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Work", BoardAction(playground, PlaygroundActions.Action.SetWorkMode)).AddTransition("FINISHED", "Working");
            f.AddState("Working").AddTransition("SET", "Set");
            f.AddState("Set", new ECComponentActions
            {
                ECComponentGameObject = new FsmGameObject { Value = resistor.gameObject },
                action = ECComponentActions.Action.SetParams,
                resistance = new FsmFloat { Value = 30 }
            }).AddTransition("FINISHED", "Work");
        });
        Player.Frame();
        // Checks the ammeter's reading, its element's current, the voltmeter's reading and the
        // resistor's voltage, each rounded to 4 places.
        Action<double, double> reads = (amperes, volts) => Assert.Equal(new[] { amperes, amperes, volts, volts },
            new[] { ammeter.amperage, ammeter.Element().Amperage, voltmeter.voltage, resistor.voltage }.Select(v => Math.Round(v, 4)));
        Click(switcher);
        Assert.Equal(0f, voltmeter.voltage);
        Click(Pad(voltmeter, "PlusPad"));
        Click(Pad(resistor, "PlusPad"));
        // 4 V over 20 + 10 Ω gives 0.1333 A. The resistor drops 10 × 0.1333 = 1.3333 V and the
        // lamp 2.6667 V.
        reads(0.1333, 1.3333);
        Assert.Equal(2.6667, Math.Round(lamp.voltage, 4));

        // Set changes the resistor to 30 Ω and goes back through Work: 4 / 50 = 0.08 A, and 30 ×
        // 0.08 = 2.4 V.
        fsm.SendEvent("SET");
        Player.Frame();
        Assert.Equal("Working", fsm.ActiveStateName);
        reads(0.08, 2.4);
        // With the switch open, every reading drops to 0.
        Click(switcher);
        reads(0, 0);
    }

    // The lab's state machine: the board's error events handed over, Work mode, then a state for the error.
    static PlayMakerFSM WorkWatching(PlayGround playground, string error)
    {
        // Errors runs first, so the board holds the events before Work starts. The error state
        // shares the event's name, and BACK returns to Working.
        return RunFsm("Logic", f =>
        {
            f.AddState("Errors", BoardAction(playground, PlaygroundActions.Action.SetErrorEvents)).AddTransition("FINISHED", "Work");
            f.AddState("Work", BoardAction(playground, PlaygroundActions.Action.SetWorkMode)).AddTransition("FINISHED", "Working");
            f.AddState("Working").AddTransition(error, error);
            f.AddState(error).AddTransition("BACK", "Working");
        });
    }

    [Fact]
    public void ASwitchStraightAcrossTheBatteryShortsItWhenClosed()
    {
        PlayGround playground = Board();
        // Together with the preset's battery+ to switch- wire, the switch now closes the battery
        // on itself.
        Click(Pad(Placed<ECSwitcher>("Switcher"), "PlusPad"));
        Click(Pad(Placed<ECBattery>("Battery"), "MinusPad"));
        PlayMakerFSM fsm = WorkWatching(playground, "SHORT");
        Player.Frame();
        Assert.Equal("Working", fsm.ActiveStateName);

        Click(Placed<ECSwitcher>("Switcher"));
        Assert.Equal("SHORT", fsm.ActiveStateName);
    }

    // A voltmeter in series lets the closed loop carry no current; an ammeter straight across the
    // battery (else a short circuit).
    [Fact]
    public void AMeterWiredWhereItCantMeasureIsAWrongConnection()
    {
        PlayGround playground = Board();
        ECBattery battery = Placed<ECBattery>("Battery");
        ECSwitcher switcher = Placed<ECSwitcher>("Switcher");
        ECVoltmeter voltmeter = OnPalette<ECVoltmeter>()[0];
        // Voltmeter goes to [5][1] and ammeter to [8][1].
        Drag(voltmeter, GridPoint(5, 1));
        ECAmmeter ammeter = OnPalette<ECAmmeter>()[0];
        Drag(ammeter, GridPoint(8, 1));
        // Lamp+ to voltmeter- and voltmeter+ to battery- put the voltmeter in series in the loop.
        foreach (ContactPad pad in new[] { Pad(Placed<ECLamp>("Lamp"), "PlusPad"), Pad(voltmeter, "MinusPad"), Pad(voltmeter, "PlusPad"), Pad(battery, "MinusPad") })
            Click(pad);
        PlayMakerFSM fsm = WorkWatching(playground, "WRONG");
        Player.Frame();
        Assert.Equal("Working", fsm.ActiveStateName);
        Click(switcher);
        Assert.Equal("WRONG", fsm.ActiveStateName);

        // Opens the switch and returns to Working. The next two clicks wire ammeter+ to battery+,
        // and the third selects ammeter-.
        Click(switcher);
        fsm.SendEvent("BACK");
        foreach (ContactPad pad in new[] { Pad(ammeter, "PlusPad"), Pad(battery, "PlusPad"), Pad(ammeter, "MinusPad") })
            Click(pad);
        Assert.Equal("Working", fsm.ActiveStateName);
        // Completing ammeter- to battery- puts the ammeter straight across the battery.
        Click(Pad(battery, "MinusPad"));
        Assert.Equal("WRONG", fsm.ActiveStateName);
    }

    // Each type goes its own way through Clone: a drag from the palette leaves a copy in its place.
    [Theory]
    [InlineData(typeof(ECResistor))]
    [InlineData(typeof(ECLamp))]
    [InlineData(typeof(ECAmmeter))]
    [InlineData(typeof(ECVoltmeter))]
    public void APaletteCopySnapsToTheNearestFreePointAndGoesBackOffTheBoard(Type type)
    {
        PlayGround playground = Board();
        // Matches the exact type, so subclasses don't count.
        Func<List<ElecticComponent>> onPalette = () => UnityEngine.Object.FindObjectsOfType<ElecticComponent>()
            .Where(c => c.GetType() == type && !c.IsOnPlaygroud).ToList();
        ElecticComponent copy = onPalette()[0];
        Vector3 start = copy.transform.position;

        // Next to the battery every point is taken: the nearest free one is [5][2].
        Drag(copy, GridPoint(3, 2));
        AssertNear(GridPoint(5, 2), copy.transform.position);
        Assert.Contains(copy, playground.ComponentsOnMatrix);
        // Each of these types starts with 2 copies, and the count stays 2: a new copy appears at
        // the start position.
        Assert.Equal(2, onPalette().Count);
        Assert.All(onPalette(), c => AssertNear(start, c.transform.position));

        // A drop off the board at x = 12 sends the copy back to its start, takes it off the board
        // and frees point [5][2].
        Drag(copy, new Vector3(12, 0, 0));
        AssertNear(start, copy.transform.position);
        Assert.DoesNotContain(copy, playground.ComponentsOnMatrix);
        Assert.False(playground.Points[5][2].IsBusy);

        ElecticComponent other = onPalette().First(c => c != copy);
        // A palette copy dropped off the board goes back and never joins the board.
        Drag(other, new Vector3(-12, 0, 0));
        AssertNear(start, other.transform.position);
        Assert.False(other.IsOnPlaygroud);
    }

    [Fact]
    public void TwoPadsOfTwoComponentsOnTheBoardMakeAConnection()
    {
        PlayGround playground = Board();
        ECBattery battery = Placed<ECBattery>("Battery");
        ECLamp lamp = Placed<ECLamp>("Lamp");

        // The first click selects the pad (green); a second click on the same pad deselects it
        // (blue).
        Click(Pad(battery, "MinusPad"));
        Assert.Equal(Color.green, Pad(battery, "MinusPad").renderer.material.color);
        Click(Pad(battery, "MinusPad"));
        Assert.Equal(Color.blue, Pad(battery, "MinusPad").renderer.material.color);

        // Battery- is selected; then a pad of the same component and a palette pad are clicked.
        // The count stays at the preset's 2, so neither click adds a connection.
        Click(Pad(battery, "MinusPad"));
        Click(Pad(battery, "PlusPad"));
        Click(Pad(OnPalette<ECResistor>()[0], "PlusPad"));
        Assert.Equal(2, playground.AllConnections.Count);

        // Battery- is still the selected end, so this click wires it to the lamp, with A being the
        // pad clicked first.
        Click(Pad(lamp, "PlusPad"));
        Assert.Equal(3, playground.AllConnections.Count);
        PlayGround.Connection connection = playground.AllConnections[2];
        Assert.Equal(new object[] { battery, Pad(battery, "MinusPad"), lamp, Pad(lamp, "PlusPad") },
            new object[] { connection.AComponent, connection.APad, connection.BComponent, connection.BPad });
        AssertWire(playground, playground.AllPath[2], Pad(battery, "MinusPad"), Pad(lamp, "PlusPad"));
    }

    // Wires between the same pads take other ways round until none is left, each no longer than its cap.
    [Fact]
    public void ManyWiresBetweenTheSamePadsShareNoSegmentAndStopAtTheCap()
    {
        PlayGround playground = Board();
        ECBattery battery = Placed<ECBattery>("Battery");
        ECSwitcher switcher = Placed<ECSwitcher>("Switcher");

        // Seven more pairs on top of the preset's 2 wires make 9 paths.
        for (int i = 0; i < 7; i++)
        {
            Click(Pad(battery, "PlusPad"));
            Click(Pad(switcher, "MinusPad"));
        }

        Assert.DoesNotContain(log, l => l.Key == LogType.Exception);
        Assert.Equal(9, playground.AllPath.Count);
        // No path is longer than 11 segments. At least one path has no segments, once no free
        // route is left.
        Assert.All(playground.AllPath, p => Assert.InRange(p.Segments.Count, 0, 11));
        Assert.Contains(playground.AllPath, p => p.Segments.Count == 0);
        List<PlayGround.Path> paths = playground.AllPath;
        // No segment of a path overlaps any earlier path.
        for (int k = 1; k < paths.Count; k++)
            Assert.DoesNotContain(paths[k].Segments, s => paths.Take(k).Any(p => p.IsSuperimposeWith(s)));
        // Path [3] is one of the new wires and must have at least one segment.
        AssertWire(playground, playground.AllPath[3], Pad(battery, "PlusPad"), Pad(switcher, "MinusPad"));
    }
}
