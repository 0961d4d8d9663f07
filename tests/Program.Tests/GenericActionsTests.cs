/*
 * Exercises the lab's generic PlayMaker actions by building small state machines and checking the
 * variables, components and active state they leave. Helpers build typed variables and array
 * actions by reflection, so one theory covers int, string and GameObject lists. Chain links
 * actions into numbered states joined by FINISHED. Record copies a variable's value each time its
 * state is entered, so a test can see the sequence of values a loop produced. Tests that change
 * engine-wide settings, the platform or the log callback, set them back before they end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// A lab component with one member of each type that GetValueFromComponent maps.
public class ValueProbe : MonoBehaviour
{
    /// <summary>
    /// One field per variable slot of GetValueFromComponent; the theory pairs each member with the
    /// slot of its type, e.g. mat with fsmMaterial.
    /// </summary>
    public bool b; public Color color; public float f; public GameObject go; public int i; public Material mat;
    public Object obj; public Quaternion q; public Rect rect; public string s; public Texture tex; public Vector2 v2; public Vector3 v3;
    /// <summary>
    /// A property over v3, so the Property kind of lookup can be checked against the same
    /// fsmVector3 slot as the field v3.
    /// </summary>
    public Vector3 Position { get { return v3; } set { v3 = value; } }
}

public class GenericActionsTests : SceneTest
{
    /// Copies a variable's value into a list each time its state is entered.
    class Record : FsmStateAction
    {
        /// <summary>
        /// The variable read on entry; point it at the same instance another action writes to.
        /// </summary>
        public NamedVariable source;
        public List<object> seen;
        /// <summary>
        /// Finish lets a FINISHED transition leave the state, so a Record placed after other
        /// actions still lets the machine move on.
        /// </summary>
        public override void OnEnter() { seen.Add(Value(source)); Finish(); }
    }

    /// <summary>
    /// Reads the Value property by reflection, so one helper serves every Fsm variable type the
    /// tests pass in.
    /// </summary>
    static object Value(object variable) { return variable.GetType().GetProperty("Value").GetValue(variable); }

    /// <summary>
    /// Creates a variable of the given Fsm type with its parameterless constructor and sets Value
    /// by reflection; the list theory passes null for the storage variable that GetCurrent later
    /// overwrites.
    /// </summary>
    static NamedVariable Var(Type type, object value)
    {
        var variable = (NamedVariable)Activator.CreateInstance(type);
        type.GetProperty("Value").SetValue(variable, value);
        return variable;
    }

    /// An array action on the list with CurrentAction set by name and the other fields as given.
    static FsmStateAction Action(Type type, FsmObject list, string current, params (string field, object value)[] fields)
    {
        // Array actions are reached through the field names TargetArray and CurrentAction, so each
        // builder and iterator type passed in must declare them.
        var action = (FsmStateAction)Activator.CreateInstance(type);
        type.GetField("TargetArray").SetValue(action, list);
        var currentField = type.GetField("CurrentAction");
        // CurrentAction's enum type differs per action, so the name is parsed against that field's
        // own type, e.g. "RemoveAt".
        currentField.SetValue(action, Enum.Parse(currentField.FieldType, current));
        // Remaining fields are set by name; a misspelled name makes GetField return null and this
        // call throw.
        foreach (var (field, value) in fields) type.GetField(field).SetValue(action, value);
        return action;
    }

    static FsmGameObject GO(GameObject go) { return new FsmGameObject { Value = go }; }

    /// States "0", "1", ... running the steps one after another, then going to the state named end (if any).
    static void Chain(Fsm f, string end, params FsmStateAction[] steps)
    {
        // With three steps and end "Done": state 0 goes to 1, 1 to 2, and 2 to Done on FINISHED.
        for (int i = 0; i < steps.Length; i++)
        {
            FsmState state = f.AddState(i.ToString(), steps[i]);
            // With end null the last state gets no transition, so the machine stays there after
            // its step.
            if (i + 1 < steps.Length || end != null) state.AddTransition("FINISHED", i + 1 < steps.Length ? (i + 1).ToString() : end);
        }
    }


    /// <summary>
    /// A camera tagged MainCamera so Camera.main finds it; it sits at the origin with its default
    /// view along +z, where click targets are placed.
    /// </summary>
    static Camera MainCamera()
    {
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        return camera.AddComponent<Camera>();
    }

    [Theory]
    [InlineData(typeof(ArrayBuilderInt), typeof(ArrayIteratorInt), typeof(FsmInt))]
    [InlineData(typeof(ArrayBuilderString), typeof(ArrayIteratorString), typeof(FsmString))]
    [InlineData(typeof(ArrayBuilderGO), typeof(ArrayIteratorGO), typeof(FsmGameObject))]
    public void BuildersEditTheListAndIteratorsWalkItToTheEnd(Type builder, Type iterator, Type variable)
    {
        // Five samples per type; values[0] is added alone and values[1..4] go in through AddArray.
        object[] values = variable == typeof(FsmInt) ? new object[] { 5, 6, 7, 8, 9 }
            : variable == typeof(FsmString) ? new object[] { "a", "b", "c", "d", "e" }
            : Enumerable.Range(0, 5).Select(i => (object)new GameObject("Item" + i)).ToArray();
        var list = new FsmObject("list");
        // Storage the iterator writes each current element to, and the variable Record reads back.
        var item = Var(variable, null);
        var items = Array.CreateInstance(variable, 4);
        for (int i = 0; i < 4; i++) items.SetValue(Var(variable, values[i + 1]), i);
        var seen = new List<object>();
        PlayMakerFSM fsm = RunFsm("logic", f =>
        {
            // Trace for ints: Clear gives [], Add gives [5], AddArray gives [5,6,7,8,9], RemoveAt
            // 4 gives [5,6,7,8], and RemoveArrayAt {0,1} gives [6,8], since the second index is
            // taken from the list already shortened by the first.
            Chain(f, "Check", Action(builder, list, "Clear"), Action(builder, list, "Add", ("Item", Var(variable, values[0]))),
                Action(builder, list, "AddArray", ("Items", items)), Action(builder, list, "RemoveAt", ("RemoveIndex", new FsmInt { Value = 4 })),
                Action(builder, list, "RemoveArrayAt", ("RemoveIndexes", new FsmInt[] { 0, 1 })), Action(iterator, list, "Reset"));
            // IsComplete sends NEXT while an element remains and END past the last one, so the
            // Check, Get, Next loop runs once per element.
            f.AddState("Check", Action(iterator, list, "IsComplete", ("OnNext", new FsmEvent("NEXT")), ("OnEnd", new FsmEvent("END"))))
                .AddTransition("NEXT", "Get").AddTransition("END", "End");
            // Both actions run on entry, GetCurrent first, so Record copies the element just
            // stored in item.
            f.AddState("Get", Action(iterator, list, "GetCurrent", ("Storage", item)), new Record { source = item, seen = seen }).AddTransition("FINISHED", "Next");
            f.AddState("Next", Action(iterator, list, "Next")).AddTransition("FINISHED", "Check");
            f.AddState("End");
        });

        // Ending in End shows the loop left through END; seen holds the surviving elements in
        // order, 6 and 8 for ints.
        Assert.Equal("End", fsm.ActiveStateName);
        Assert.Equal(new[] { values[1], values[3] }, seen);
    }

    [Theory]
    [InlineData(FloatRound.Operation.None, 3f, "3")]
    [InlineData(FloatRound.Operation.One, 3.1f, "3.1")]
    [InlineData(FloatRound.Operation.Two, 3.14f, "3.14")]
    [InlineData(FloatRound.Operation.Three, 3.142f, "3.142")]
    [InlineData(FloatRound.Operation.Four, 3.1416f, "3.1416")]
    public void FloatRoundKeepsItsDecimalPlaces(FloatRound.Operation places, float rounded, string text)
    {
        // 3.14159 rounds to 3, 3.1, 3.14, 3.142 and 3.1416 for none through four places.
        var value = new FsmFloat { Value = 3.14159f };
        var result = new FsmFloat();
        var shown = new FsmString();
        RunFsm("logic", f => f.AddState("Round",
            new FloatRound { floatVariable = value, storeFloatResult = result, storeStringResult = shown, decimalPlaces = places }));

        Assert.Equal(rounded, result.Value);
        // The string result follows the current culture, so the expected text takes its decimal
        // separator, e.g. "3,14" where that is a comma.
        Assert.Equal(text.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), shown.Value);
    }

    [Fact]
    public void ArithmeticActionsStoreTheirResults()
    {
        FsmFloat F(float v) => new FsmFloat { Value = v };
        FsmFloat average = new FsmFloat(), quotient = new FsmFloat(), intQuotient = new FsmFloat(), product = new FsmFloat();
        PlayMakerFSM fsm = RunFsm("logic", f =>
        {
            // Expected: average of 1, 2 and 6 is 3; 7.5 / 2.5 is 3; the int division 7 / 2 is
            // stored as 3.5, not truncated; 3 × 0.5 is 1.5.
            Chain(f, "Done", new AverageValue { value1 = F(1), value2 = F(2), value3 = F(6), result = average },
                new DivFloatToFloat { dividend = F(7.5f), divisor = F(2.5f), result = quotient },
                new DivIntToInt_Float { dividend = 7, divisor = 2, result = intQuotient },
                new MultiplyIntToFloat { firstMultiplier = 3, secondMultiplier = F(0.5f), result = product });
            f.AddState("Done");
        });

        // Reaching Done shows each action finished, since every link of the chain waits for
        // FINISHED.
        Assert.Equal("Done", fsm.ActiveStateName);
        Assert.Equal((3f, 3f, 3.5f, 1.5f), (average.Value, quotient.Value, intQuotient.Value, product.Value));
    }

    [Theory]
    [InlineData("b", "fsmBool")] [InlineData("color", "fsmColor")] [InlineData("f", "fsmFloat")] [InlineData("go", "fsmGameObject")]
    [InlineData("i", "fsmInt")] [InlineData("mat", "fsmMaterial")] [InlineData("obj", "fsmObject")] [InlineData("q", "fsmQuaternion")]
    [InlineData("rect", "fsmRect")] [InlineData("s", "fsmString")] [InlineData("tex", "fsmTexture")] [InlineData("v2", "fsmVector2")]
    [InlineData("v3", "fsmVector3")] [InlineData("Position", "fsmVector3")]
    public void GetValueFromComponentSetsAMemberFromItsSlotAndGetsItBack(string member, string slot)
    {
        ValueProbe probe = new GameObject("Probe").AddComponent<ValueProbe>();
        var samples = new Dictionary<string, object>
        {
            { "fsmBool", true }, { "fsmColor", Color.red }, { "fsmFloat", 2.5f }, { "fsmGameObject", new GameObject("Other") },
            { "fsmInt", 7 }, { "fsmMaterial", new Material(Shader.Find("Diffuse")) }, { "fsmObject", new Object() },
            { "fsmQuaternion", Quaternion.Euler(0, 90, 0) }, { "fsmRect", new Rect(1, 2, 3, 4) }, { "fsmString", "text" },
            { "fsmTexture", new Texture() }, { "fsmVector2", new Vector2(1, 2) }, { "fsmVector3", new Vector3(1, 2, 3) }
        };
        // Position is a property and needs the Property kind; every other member is a field.
        var kind = member == "Position" ? GetValueFromComponent.FieldType.Property : GetValueFromComponent.FieldType.Field;
        // Set and get actions differ only in action; both name the component by its type name and
        // the member by name.
        GetValueFromComponent Step(GetValueFromComponent.Action action) => new GetValueFromComponent
        {
            GAME_OBJECT = GO(probe.gameObject), action = action, filedType = kind,
            CHOICED_COMPONENT = "ValueProbe", CHOICED_PROPERTY_INFO = member
        };
        GetValueFromComponent set = Step(GetValueFromComponent.Action.Set), get = Step(GetValueFromComponent.Action.Get);
        // Every slot of the set action gets its sample, each wrapped in a variable of that slot's
        // type; the asserts then check the member took the value from its own slot.
        foreach (var sample in samples)
            typeof(GetValueFromComponent).GetField(sample.Key).SetValue(set, Var(typeof(GetValueFromComponent).GetField(sample.Key).FieldType, sample.Value));
        RunFsm("logic", f =>
        {
            // Set runs first so the following Get reads what Set wrote.
            f.AddState("Set", set).AddTransition("FINISHED", "Get");
            f.AddState("Get", get);
        });

        // Reads the member back directly, through the field by reflection or through the Position
        // property.
        Assert.Equal(samples[slot], kind == GetValueFromComponent.FieldType.Field ? typeof(ValueProbe).GetField(member).GetValue(probe) : probe.Position);
        // Get writes into its own slot, which started empty, so this checks the read path too.
        Assert.Equal(samples[slot], Value(typeof(GetValueFromComponent).GetField(slot).GetValue(get)));
    }

    [Fact]
    public void GetValueFromComponentGetsATextureSubclassAnEngineObjectAndANullReference()
    {
        ValueProbe probe = new GameObject("Probe").AddComponent<ValueProbe>();
        (probe.tex, probe.obj, probe.go) = (new Texture2D(2, 2), new Material(Shader.Find("Diffuse")), null);
        GetValueFromComponent Get(string member) => new GetValueFromComponent
        {
            GAME_OBJECT = GO(probe.gameObject), action = GetValueFromComponent.Action.Get, CHOICED_COMPONENT = "ValueProbe", CHOICED_PROPERTY_INFO = member
        };
        GetValueFromComponent tex = Get("tex"), obj = Get("obj"), go = Get("go");
        // Seeded with another object so the test can tell the null read from the probe's go
        // overwrote the slot.
        go.fsmGameObject = GO(new GameObject("Before"));
        PlayMakerFSM fsm = RunFsm("logic", f => { Chain(f, "Done", tex, obj, go); f.AddState("Done"); });

        Assert.Equal("Done", fsm.ActiveStateName);
        // tex holds a Texture2D and obj a Material, so the Texture and Object slots must take
        // subclasses of their types.
        Assert.Equal(new object[] { probe.tex, probe.obj, null }, new object[] { tex.fsmTexture.Value, obj.fsmObject.Value, go.fsmGameObject.Value });
    }

    [Fact]
    public void Set3dTextFollowsItsStringEveryFrameOnTheOwner()
    {
        // The string is shared with the action, so a change to its Value is seen on a later frame.
        var caption = new FsmString("caption") { Value = "1.5 Н" };
        // Added straight to a new object, not through RunFsm; with no gameObject set, Set3dText
        // works on this owner and its TextMesh.
        PlayMakerFSM fsm = new GameObject("Label").AddComponent<PlayMakerFSM>();
        TextMesh mesh = fsm.gameObject.AddComponent<TextMesh>();
        fsm.Fsm.AddState("Show", new Set3dText { text = caption, everyFrame = true });
        Player.Frame();
        Assert.Equal("1.5 Н", mesh.text);
        caption.Value = "2 Н";
        // With everyFrame true a second frame picks up the new caption.
        Player.Frame();
        Assert.Equal("2 Н", mesh.text);
    }

    [Fact]
    public void SwitcherActionsChooseStepAndReadTheActiveObject()
    {
        var switcherObject = new GameObject("Bodies");
        // Three children in order A, B, C; the switcher is added after they are parented.
        GameObject[] bodies = new[] { "A", "B", "C" }.Select(n => new GameObject(n)).ToArray();
        foreach (var body in bodies) body.transform.parent = switcherObject.transform;
        ObjectSwitcher switcher = switcherObject.AddComponent<ObjectSwitcher>();
        var current = new FsmGameObject("current");
        // Trace: C is made current, SwitchToNext wraps from the last child to A, which is stored,
        // then SwitchToPrevious wraps back to C.
        RunFsm("logic", f => Chain(f, null, new SetGameObjectAsCurrent { SwitcherGameObject = GO(switcherObject), ObjectToSet = GO(bodies[2]) },
            new ObjectSwitcherActions { objectSwitcherGO = GO(switcherObject), option = ObjectSwitcherActions.Option.SwitchToNext },
            new GetCurrentGameObjectFromSwitch { oSwitcher = switcher, storeResult = current },
            new ObjectSwitcherActions { objectSwitcherGO = GO(switcherObject), option = ObjectSwitcherActions.Option.SwitchToPrevious }));

        Assert.Same(bodies[0], current.Value);
        // Only C stays active after switching back, so switching hides the other children.
        Assert.Equal(new[] { false, false, true }, bodies.Select(b => b.activeSelf));
    }

    [Fact]
    public void CallEventOnClickSendsItsEventToTheFsm()
    {
        PlayMakerFSM fsm = RunFsm("logic", f =>
        {
            f.AddState("Idle").AddTransition("SHOW", "Shown");
            f.AddState("Shown");
        });
        var button = new GameObject("Button");
        var call = button.AddComponent<CallEventOnClick>();
        (call.evnt, call.fsm) = (new FsmEvent("SHOW"), fsm);
        // Clicking the button sends SHOW to the given fsm, taking it from Idle to Shown.
        UICamera.Click(button);
        Assert.Equal("Shown", fsm.ActiveStateName);
    }

    [Fact]
    public void ClickOnObjectPMControllerSendsOneEventAClickAfterReArmingAndKeepsOtherHandlers()
    {
        // Camera at the origin looking along +z toward the cubes at z = 10.
        MainCamera();
        // Two cubes at x = -2 and x = 2 so a click on one cannot land on the other; each carries
        // its own ClickOnObject.
        GameObject[] targets = new[] { -2f, 2f }.Select(x =>
        {
            var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.transform.position = new Vector3(x, 0, 10);
            cube.AddComponent<ClickOnObject>();
            return cube;
        }).ToArray();
        int own = 0;
        // A handler added outside the controller; it must still fire on both clicks of the right
        // cube.
        targets[1].GetComponent<ClickOnObject>().action += () => own++;
        var clicked = new FsmGameObject("clicked");
        var seen = new List<object>();
        var errors = new List<string>();
        // Any exception logged during the clicks is collected, and the list must stay empty.
        Application.RegisterLogCallback((text, trace, type) => { if (type == LogType.Exception) errors.Add(text); });
        RunFsm("logic", f =>
        {
            // In List mode each target pairs with the event at the same index: the left cube sends
            // LEFT, the right RIGHT, and the clicked cube goes into storeClickedObject.
            f.AddState("Wait", new ClickOnObjectPMController
            {
                action = ClickOnObjectPMController.Action.List,
                listTarget = targets.Select(GO).ToArray(),
                listEvent = new[] { new FsmEvent("LEFT"), new FsmEvent("RIGHT") },
                storeClickedObject = clicked
            }).AddTransition("LEFT", "Left").AddTransition("RIGHT", "Right");
            // Each click's state arms the targets again.
            f.AddState("Left", new Record { source = clicked, seen = seen }).AddTransition("FINISHED", "Wait");
            f.AddState("Right", new Record { source = clicked, seen = seen }).AddTransition("FINISHED", "Wait");
        });
        // Right twice, then left; the second right click only counts if re-entering Wait armed the
        // targets again.
        Parts.Click(targets[1]);
        Parts.Click(targets[1]);
        Parts.Click(targets[0]);
        // Removes the callback so later tests log without it.
        Application.RegisterLogCallback(null);

        Assert.Equal(new object[] { targets[1], targets[1], targets[0] }, seen);
        Assert.Equal(2, own);
        Assert.Empty(errors);
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer, "Standalone")]
    [InlineData(RuntimePlatform.Android, "Other")]
    public void StandaloneCheckTellsAStandalonePlayerFromTheRest(RuntimePlatform platform, string expected)
    {
        // Application.platform is changed for this test and restored in finally even when an
        // assertion fails, so later tests see the old value.
        RuntimePlatform old = Application.platform;
        Application.platform = platform;
        try
        {
            PlayMakerFSM fsm = RunFsm("logic", f =>
            {
                // YES leads to Standalone and NO to Other; a WindowsPlayer counts as standalone
                // and Android does not.
                f.AddState("Check", new StandaloneCheck { OnStandalone = new FsmEvent("YES"), OnNonStandalone = new FsmEvent("NO") })
                    .AddTransition("YES", "Standalone").AddTransition("NO", "Other");
                f.AddState("Standalone");
                f.AddState("Other");
            });
            Assert.Equal(expected, fsm.ActiveStateName);
        }
        finally
        {
            Application.platform = old;
        }
    }

    [Fact]
    public void EnableDefferedLightingSetsTheMainCameraPathAndFinishes()
    {
        Camera camera = MainCamera();
        PlayMakerFSM fsm = RunFsm("logic", f => { Chain(f, "Done", new EnableDefferedLightingOnMainCamera()); f.AddState("Done"); });
        // The action finishes in the same run and leaves the main camera on deferred lighting.
        Assert.Equal(("Done", RenderingPath.DeferredLighting), (fsm.ActiveStateName, camera.renderingPath));
    }

    /// <summary>
    /// Adds clips with the given lengths; the name given to AddClip is the one tests use with
    /// IsPlaying and the indexer.
    /// </summary>
    static Animation Clips(GameObject go, params (string name, float length)[] clips)
    {
        Animation animation = go.AddComponent<Animation>();
        foreach (var (name, length) in clips) animation.AddClip(new AnimationClip { length = length }, name);
        return animation;
    }

    [Fact]
    public void AnimationActionsPlayOnTheOwnerAndSendErrorThenFinishEvents()
    {
        // Added without RunFsm so the animation actions default to this object as owner.
        PlayMakerFSM fsm = new GameObject("Door").AddComponent<PlayMakerFSM>();
        Animation animation = Clips(fsm.gameObject, ("open", 0.5f));
        AnimationActions Play(string clip) => new AnimationActions
        {
            animName = clip, choicedOptions = new[] { "PlayAnimation" },
            finishEvent = new FsmEvent("DONE"), animationErrorEvent = new FsmEvent("ERROR")
        };
        // shut is not a clip, so this state sends ERROR and moves on to Play.
        fsm.Fsm.AddState("Wrong", Play("shut")).AddTransition("ERROR", "Play");
        fsm.Fsm.AddState("Play", Play("open")).AddTransition("DONE", "Done");
        fsm.Fsm.AddState("Done");
        Player.Frames(10);
        // After ten frames Play has started open and the 0.5 s clip is still running.
        Assert.Equal("Play", fsm.ActiveStateName);
        Assert.True(animation.IsPlaying("open"));
        Player.Frames(20);
        // Twenty more frames let the clip end, which sends DONE.
        Assert.Equal("Done", fsm.ActiveStateName);
        // The action leaves a DummyForCoroutines component on the owner.
        Assert.NotNull(fsm.GetComponent<DummyForCoroutines>());
    }

    [Fact]
    public void AnimationActionsPlayBackwardBetweenFramesAfterTheDelay()
    {
        var door = new GameObject("Door");
        // A 2 s clip on a separate object, reached through SpecifyGameObject.
        Animation animation = Clips(door, ("open", 2f));
        PlayMakerFSM fsm = RunFsm("logic", f =>
        {
            // Plays from frame 30 back to frame 6 after a 0.2 s delay.
            f.AddState("Play", new AnimationActions
            {
                gameObject = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = GO(door) },
                animName = "open", choicedOptions = new[] { "PlayAnimationByFrame" }, finishEvent = new FsmEvent("DONE"),
                startFrame = 30, endFrame = 6, delay = new FsmFloat { Value = 0.2f }
            }).AddTransition("DONE", "Done");
            f.AddState("Done");
        });
        Player.Frames(8);
        // During the delay the clip is held at time 1 with speed 0.
        Assert.Equal((1f, 0f), (animation["open"].time, animation["open"].speed));
        Player.Frames(30);
        Assert.Equal("Play", fsm.ActiveStateName);
        // Time has fallen below 1, so the clip runs backward while the state still waits.
        Assert.True(animation["open"].time < 1f);
        Player.Frames(20);
        Assert.Equal("Done", fsm.ActiveStateName);
        // At the end the clip is stopped and its speed is back to 1.
        Assert.Equal((false, 1f), (animation.IsPlaying("open"), animation["open"].speed));
    }

    [Fact]
    public void FrameAnimatorEndsAnIntervalOfAllClipsOnce()
    {
        var model = new GameObject("Model");
        Animation animation = Clips(model, ("idle", 2f), ("turn", 2f));
        // Two clips with idle as the default clip, and the controller is given an empty
        // animationName.
        animation.clip = animation.GetClip("idle");
        PlayMakerFSM fsm = new GameObject("logic").AddComponent<PlayMakerFSM>();
        // Plays frames 3 to 15 and sends DONE to fsm once the interval ends.
        fsm.Fsm.AddState("Play", new FrameAnimatorActionController { anim = animation, START_FRAME = 3, END_FRAME = 15, fsmEvent = new FsmEvent("DONE"), fsm = fsm, animationName = "" })
            .AddTransition("DONE", "Next");
        // Next also leaves on DONE, so a second DONE would land in TooFar; staying in Next shows
        // the event came once.
        fsm.Fsm.AddState("Next").AddTransition("DONE", "TooFar");
        fsm.Fsm.AddState("TooFar");
        Player.Frames(10);
        Assert.Equal("Play", fsm.ActiveStateName);
        Player.Frames(15);
        Assert.Equal("Next", fsm.ActiveStateName);
        Assert.False(animation.isPlaying);
        // No object named AnimationListener remains after the interval.
        Assert.Null(GameObject.Find("AnimationListener"));
    }

    [Fact]
    public void FrameAnimatorPlaysAPausedClipAgain()
    {
        var model = new GameObject("Model");
        Animation animation = Clips(model, ("lift", 2f));
        // Each interval plays frames 0 to 6 of lift and pauses there.
        FrameAnimatorActionController Interval() => new FrameAnimatorActionController
        {
            anim = animation, START_FRAME = 0, END_FRAME = 6, withPause = new FsmBool { Value = true }, animationName = "lift"
        };
        // The second interval starts on a clip the first left paused.
        PlayMakerFSM fsm = RunFsm("logic", f => { Chain(f, "Done", Interval(), Interval()); f.AddState("Done"); });
        Player.Frames(30);
        Assert.Equal("Done", fsm.ActiveStateName);
        // After both, lift still counts as playing with speed 0: paused, not stopped.
        Assert.True(animation.IsPlaying("lift"));
        Assert.Equal(0f, animation["lift"].speed);
    }

    [Fact]
    public void GetAnimationNameFromObjectNamesTheClipAtItsIndex()
    {
        var model = new GameObject("Model");
        Clips(model, ("a", 1f), ("b", 1f), ("c", 1f));
        var second = new FsmString();
        var past = new FsmString { Value = "none" };
        // Index 1 of a, b, c is b; index 3 is past the last clip, and its storage keeps "none".
        RunFsm("logic", f => Chain(f, null, new GetAnimationNameFromObject { sourceGameObject = GO(model), animationIndex = 1, nameStorage = second },
            new GetAnimationNameFromObject { sourceGameObject = GO(model), animationIndex = 3, nameStorage = past }));
        Assert.Equal(("b", "none"), (second.Value, past.Value));
    }

    [Fact]
    public void FsmTypesOperatorMapsValueTypesToTheirVariableTypes()
    {
        Assert.Equal(typeof(FsmFloat), FsmTypesOperator.GetFsmTypeByCommonType(typeof(float)));
        Assert.Equal(typeof(FsmGameObject), FsmTypesOperator.GetFsmTypeByCommonType(typeof(GameObject)));
        // double has no variable type and maps to null.
        Assert.Null(FsmTypesOperator.GetFsmTypeByCommonType(typeof(double)));
        // The string lists hold full type names, PlayMaker types in one and engine types in the
        // other.
        Assert.Contains("HutongGames.PlayMaker.FsmVector3", FsmTypesOperator.GetPlaymakerTypesAsString());
        Assert.Contains("UnityEngine.Quaternion", FsmTypesOperator.GetCommonTypesAsString());
    }
}
