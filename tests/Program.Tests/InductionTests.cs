// Induction: the InductionDevice with its magnet, coils, ammeter, lamp and field; the coil
// engine, the electric motor and the gimlet rule.
using System.Linq;
using UnityEngine;
using Xunit;

public class InductionTests : ElectroLabTest
{
    /// <summary>
    /// Handles a test needs on the device built by Build.
    /// </summary>
    class Device
    {
        public InductionDevice device;
        public InductionDeviceMagnet magnet;
        public InductionDeviceElectrons first, second;
        public Transform needle;
        public Material shine;
        public InductionDeviceMagneticField field;
        public InductionDeviceMagneticFieldPart part;
    }

    /// <summary>
    /// Builds the device as a tree under InductionDevice: a magnet with three stage clips, two
    /// wires, ammeter, lamp and field, each linked to the same magnet.
    /// </summary>
    static Device Build()
    {
        var d = new Device();
        var root = Part("InductionDevice").transform;
        d.magnet = Part("Magnet", root, "base_stage", "rotate_stage", "changing_speed_stage").AddComponent<InductionDeviceMagnet>();
        // The magnet starts 1 unit along z from CoilCenter at the origin; Move changes this
        // distance.
        d.magnet.transform.position = new Vector3(0, 0, 1);
        d.magnet.magnetOne = Part("MagnetOne", d.magnet.transform);
        d.magnet.magnetTwo = Part("MagnetTwo", d.magnet.transform);
        d.magnet.ORIENTEER = d.magnet.transform;
        d.magnet.CENTER = Part("CoilCenter", root).transform;

        InductionDeviceElectrons Wire(string name)
        {
            // Each wire gets a Take 001 clip, whose speed the tests read, and one In and one Out
            // arrow, each with its own material.
            var wire = Part(name, root, "Take 001").AddComponent<InductionDeviceElectrons>();
            wire.magnet = d.magnet;
            wire.arrowsIn = new[] { Shown("In", wire.transform) };
            wire.arrowsOut = new[] { Shown("Out", wire.transform) };
            return wire;
        }
        d.first = Wire("FirstWire");
        d.second = Wire("SecondWire");

        var ammeter = Part("Ammeter", root).AddComponent<InductionDeviceAMMeter>();
        ammeter.magnet = d.magnet;
        // The needle is kept so tests can read its yaw.
        ammeter.arrow = d.needle = Part("Needle", ammeter.transform).transform;

        var lamp = Part("Lamp", root).AddComponent<InductionDeviceLamp>();
        lamp.magnet = d.magnet;
        lamp.shines = new[] { Shown("Shine", lamp.transform) };
        // The lamp's glow is read through this material's _TintColor alpha.
        d.shine = lamp.shines[0].renderer.material;

        d.field = Part("Field", root).AddComponent<InductionDeviceMagneticField>();
        d.field.magnet = d.magnet;
        d.field.shellRenderer = Shown("Shell", d.field.transform).GetComponent<MeshRenderer>();
        // The field part has its own Take 001 clip and one arrow whose child Back is shown instead
        // of the arrow when the magnet moves out.
        d.part = Part("FieldPart", d.field.transform, "Take 001").AddComponent<InductionDeviceMagneticFieldPart>();
        var arrow = Shown("FieldArrow", d.part.transform);
        Shown("Back", arrow.transform);
        d.part.arrows = new[] { arrow };
        d.field.parts = new[] { d.part };

        d.device = root.gameObject.AddComponent<InductionDevice>();
        d.device.firstWire = d.first;
        d.device.secondWire = d.second;
        d.device.magnet = d.magnet;
        d.device.ammeter = ammeter;
        d.device.magneticField = d.field;
        // The second wire starts hidden; stage two shows it in place of the first.
        d.second.gameObject.SetActive(false);
        Player.Frame();
        return d;
    }

    /// <summary>
    /// Signed yaw in -180..180, e.g. 346.5 degrees reads as -13.5.
    /// </summary>
    static float Yaw(Transform t) { return Mathf.DeltaAngle(0, t.localEulerAngles.y); }
    static float ClipSpeed(Component c) { return c.animation["Take 001"].speed; }

    /// <summary>
    /// Moves the magnet by step along z once per frame; a negative step brings it from z = 1 toward
    /// the coil center.
    /// </summary>
    static void Move(InductionDeviceMagnet magnet, float step, int frames)
    {
        for (var i = 0; i < frames; i++)
        {
            magnet.transform.position += new Vector3(0, 0, step);
            Player.Frame();
        }
    }

    [Fact]
    public void InductionDeviceStepsThroughItsFiveStages()
    {
        var d = Build();
        // One row per NextStage: whether the second magnet shows, whether the second coil replaces
        // the first, which magnet clip plays, and the field's y scale.
        var expected = new (bool two, bool otherCoil, string clip, float scaleY)[]
        {
            (true, false, "base_stage", 0.1f),
            (false, true, "base_stage", 0.07f),
            (false, false, "changing_speed_stage", 0.07f),
            (false, false, "rotate_stage", 0.07f),
            (false, false, "base_stage", 0.07f),
        };
        foreach (var stage in expected)
        {
            d.device.SendMessage("NextStage");
            Player.Frame();
            Assert.Equal(stage.two, d.magnet.magnetTwo.activeSelf);
            Assert.Equal(stage.otherCoil, d.second.gameObject.activeSelf);
            Assert.NotEqual(stage.otherCoil, d.first.gameObject.activeSelf);
            Assert.True(d.magnet.animation.IsPlaying(stage.clip), stage.clip);
            // Scale compared to four decimals.
            Assert.Equal(stage.scaleY, d.field.transform.localScale.y, 4);
        }

        // From the fifth stage, PreviousStage returns to the fourth, rotate_stage.
        d.device.SendMessage("PreviousStage");
        Assert.True(d.magnet.animation.IsPlaying("rotate_stage"));
        // SetStage 1 jumps straight to the first row, with two magnets.
        d.device.SendMessage("SetStage", 1);
        Assert.True(d.magnet.magnetTwo.activeSelf);
    }

    [Fact]
    public void MovingTheMagnetDrivesNeedleLampElectronsAndField()
    {
        var d = Build();
        // Twelve frames at 0.05 inward take the magnet from z = 1 to 0.4.
        Move(d.magnet, -0.05f, 12);
        // Moving in turns the needle to -13.5 degrees, lights the lamp to alpha 0.175, runs the
        // electrons at speed 0.25 with In arrows, and the field part at 0.5.
        Assert.Equal(-13.5f, Yaw(d.needle), 2);
        Assert.Equal(0.175f, d.shine.GetColor("_TintColor").a, 3);
        Assert.Equal(0.25f, ClipSpeed(d.first), 3);
        Assert.True(d.first.arrowsIn[0].activeSelf && !d.first.arrowsOut[0].activeSelf);
        Assert.Equal(1f, d.first.arrowsIn[0].renderer.material.color.a);
        Assert.Equal(0.5f, ClipSpeed(d.part), 3);
        Assert.True(d.part.arrows[0].renderer.enabled);

        // Three frames back out flip every sign: needle +13.5, speeds -0.25 and -0.5, Out arrows
        // and the field arrow's Back child.
        Move(d.magnet, 0.05f, 3);
        Assert.Equal(13.5f, Yaw(d.needle), 2);
        Assert.Equal(-0.25f, ClipSpeed(d.first), 3);
        Assert.True(d.first.arrowsOut[0].activeSelf && !d.first.arrowsIn[0].activeSelf);
        Assert.Equal(-0.5f, ClipSpeed(d.part), 3);
        Assert.True(d.part.arrows[0].transform.GetChild(0).renderer.enabled && !d.part.arrows[0].renderer.enabled);

        // Twelve frames standing still let needle, lamp and arrows fall back to zero.
        Player.Frames(12);
        Assert.Equal(0f, Yaw(d.needle));
        Assert.Equal(0f, d.shine.GetColor("_TintColor").a);
        Assert.Equal(0f, d.first.arrowsOut[0].renderer.material.color.a);
    }

    [Theory]
    [InlineData(-0.05f, InductionDeviceMagnet.Move.MOVE_IN, 0)]
    [InlineData(0.05f, InductionDeviceMagnet.Move.MOVE_OUT, 1)]
    [InlineData(0.004f, InductionDeviceMagnet.Move.STANDING, 2)]
    public void MagnetMoveIsClassifiedByTheChangeOfDistance(float step, InductionDeviceMagnet.Move move, int raised)
    {
        // A bare magnet with only CENTER and ORIENTEER set.
        var magnet = Part("Magnet").AddComponent<InductionDeviceMagnet>();
        magnet.CENTER = Part("CoilCenter").transform;
        magnet.ORIENTEER = magnet.transform;
        magnet.transform.position = new Vector3(0, 0, 1);
        var events = new int[3];
        magnet.onStartMoveIn += () => events[0]++;
        magnet.onStartMoveOut += () => events[1]++;
        magnet.onStartStanding += () => events[2]++;
        Player.Frame();
        // Two frames inward raise onStartMoveIn once before the step under test.
        Move(magnet, -0.05f, 2);
        // A step of 0.004 counts as standing and 0.05 as moving out; moving in again raises no
        // second event.
        Move(magnet, step, 1);

        Assert.Equal(move, magnet.CurrentMove);
        // Expected counts, e.g. {1, 0, 1} for standing.
        Assert.Equal(new[] { 1, raised == 1 ? 1 : 0, raised == 2 ? 1 : 0 }, events);
    }

    [Fact]
    public void CoilEngineFollowsItsFlags()
    {
        var engine = Part("CoilEngine").AddComponent<СoilEngine>();
        // Fills every public GameObject field with a child named after it, so the component has
        // all its parts.
        foreach (var field in typeof(СoilEngine).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            field.SetValue(engine, Part(field.Name, engine.transform));
        // dotMum3 is offset so the plug's move onto it can be seen.
        engine.dotMum3.transform.localPosition = new Vector3(0.3f, 0, 0);
        Player.Frame();
        // Before any flag is set, text2 shows and text1 and magnet2 are hidden.
        Assert.True(engine.text2.activeSelf && !engine.text1.activeSelf && !engine.magnet2.activeSelf);

        // Sets four flags at once; 100 frames let every change settle.
        engine.insertedIsMum3 = engine.changeValueCoils3600 = engine.activateMagnet2 = engine.animationN = true;
        engine.angleRage = 30;
        engine.angleBool = true;
        Player.Frames(100);
        Assert.Equal(engine.dotMum3.transform.localPosition, engine.plugPluse.transform.localPosition);
        // Only the third rope stays shown.
        Assert.Equal(new[] { false, false, true }, new[] { engine.rope1, engine.rope2, engine.rope3 }.Select(r => r.activeSelf));
        Assert.True(engine.text1.activeSelf && !engine.text2.activeSelf && engine.magnet2.activeSelf);
        var magnet = engine.magnet.transform.localPosition;
        // The magnet has moved, to x above -0.9 and y below 0.44.
        Assert.True(magnet.x > -0.9f && magnet.y < 0.44f, magnet.ToString());
        // Asked for 30 the arrow ends at 31.5 degrees.
        Assert.Equal(31.5f, engine.arrow.transform.localEulerAngles.z, 2);

        engine.angleRage = -15;
        engine.angleBool = true;
        Player.Frames(40);
        // Asked for -15 it ends at -16.5; DeltaAngle makes 343.5 read as -16.5.
        Assert.Equal(-16.5f, Mathf.DeltaAngle(0, engine.arrow.transform.localEulerAngles.z), 2);
        // resetObject puts the arrow back to 0 in one frame.
        engine.resetObject = true;
        Player.Frame();
        Assert.Equal(0f, engine.arrow.transform.localEulerAngles.z);
    }

    [Fact]
    public void CoilEngineArrowGoesToEachAskedAngle()
    {
        var engine = Part("CoilEngine").AddComponent<СoilEngine>();
        foreach (var field in typeof(СoilEngine).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            field.SetValue(engine, Part(field.Name, engine.transform));
        Player.Frame();
        // Asks for an angle, runs the frames and returns the arrow's signed z angle.
        float Ask(float angle, int frames)
        {
            engine.angleRage = angle;
            engine.angleBool = true;
            Player.Frames(frames);
            return Mathf.DeltaAngle(0, engine.arrow.transform.localEulerAngles.z);
        }

        // Zero asked at zero, then up; then down to a smaller positive angle.
        Ask(0, 3);
        // Rising to 30 ends at 31.5, falling to 10 ends at 9.
        Assert.Equal(31.5f, Ask(30, 40), 2);
        Assert.Equal(9f, Ask(10, 40), 2);
        // Reversed while still rising, and reset while rising.
        Ask(30, 3);
        // Asked for -15 three frames after 30, it still ends at -16.5.
        Assert.Equal(-16.5f, Ask(-15, 60), 2);
        Ask(0, 3);
        // Reset right after asking for 0 returns the arrow to exactly 0.
        engine.resetObject = true;
        Player.Frames(40);
        Assert.Equal(0f, engine.arrow.transform.localEulerAngles.z);
    }

    [Fact]
    public void MotorShowsItsStagesAndTurnsTheFrameAClick()
    {
        // A clickable motor at x = 0, which Click hits through the main camera.
        var motor = Clickable("Motor", 0).AddComponent<ElecticMotorBuilding>();
        motor.gameObject.AddComponent<Animation>();
        // Take 001 lasts 1 s and the other clips 0.1 s.
        foreach (var clip in new[] { "idle", "default", "Take 001", "rotate1", "rotate2", "rotate3", "rotate4" })
            motor.animation.AddClip(new AnimationClip { name = clip, length = clip == "Take 001" ? 1 : 0.1f }, clip);
        motor.arrowsStorage = Part("Arrows");
        var cone = Part("Cone1", motor.arrowsStorage.transform);
        var line = Part("Line", motor.arrowsStorage.transform);
        motor.magnetLines = Part("MagnetLines");
        Player.Frame();
        // At start idle plays and the arrows and magnet lines are hidden.
        Assert.True(motor.animation.IsPlaying("idle") && !cone.activeSelf && !motor.magnetLines.activeSelf);

        motor.SendMessage("SetFirstStage");
        Assert.True(motor.animation.IsPlaying("default"));
        motor.SendMessage("SetSecondStage");
        Player.Frames(10);
        // The second stage shows arrows and lines with Take 001.
        Assert.True(motor.animation.IsPlaying("Take 001") && cone.activeSelf && line.activeSelf && motor.magnetLines.activeSelf);
        motor.SendMessage("SetThirdStage");
        // A click right after SetThirdStage does not start rotate1.
        Click(motor.gameObject);
        Assert.False(motor.animation.IsPlaying("rotate1"));

        // After 50 frames each click plays the next rotation, wrapping from rotate4 to rotate1;
        // each pass clicks twice and waits six frames.
        Player.Frames(50);
        foreach (var rotation in new[] { "rotate1", "rotate2", "rotate3", "rotate4", "rotate1" })
        {
            Click(motor.gameObject);
            Assert.True(motor.animation.IsPlaying(rotation), rotation);
            Click(motor.gameObject);
            Player.Frames(6);
        }
    }

    [Fact]
    public void GimletShowsItsFieldOnAClickAndTurnsBackOnEnter()
    {
        var rule = Part("Rule").AddComponent<BuravchikRuleController>();
        // The gimlet is clickable at x = 0 and has a ClickOnObject.
        rule.newBuravchik = Clickable("Gimlet", 0);
        rule.newBuravchik.AddComponent<ClickOnObject>();
        rule.magneticField = Part("Field");
        rule.cilinder = Part("Cylinder");
        rule.arrow = Part("Arrow");
        rule.arrow2 = Part("Arrow2");
        // Field and cylinder start hidden; each click toggles both.
        rule.magneticField.SetActive(false);
        rule.cilinder.SetActive(false);
        Player.Frame();

        Click(rule.newBuravchik);
        Assert.True(rule.magneticField.activeSelf && rule.cilinder.activeSelf);
        Click(rule.newBuravchik);
        Assert.False(rule.magneticField.activeSelf || rule.cilinder.activeSelf);

        // Returns how far the gimlet turned about z over ten frames, signed.
        float Turn()
        {
            var before = rule.newBuravchik.transform.eulerAngles.z;
            Player.Frames(10);
            return Mathf.DeltaAngle(before, rule.newBuravchik.transform.eulerAngles.z);
        }
        // It turns by +5 degrees per ten frames, and after ClickOnEnter by -5, with the field
        // turned to 180 degrees.
        Assert.Equal(5f, Turn(), 2);
        rule.SendMessage("ClickOnEnter");
        Assert.Equal(-5f, Turn(), 2);
        Assert.Equal(180f, rule.magneticField.transform.localEulerAngles.z, 2);
    }
}
