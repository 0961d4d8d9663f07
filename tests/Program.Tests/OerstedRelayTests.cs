// Oersted and relay: the switch, battery and compass of the Oersted machine; the relay with its
// cleats, button and lamp.
using UnityEngine;
using Xunit;

public class OerstedRelayTests : ElectroLabTest
{
    static OerstedMachine3 Machine()
    {
        // The switch, battery and compass are clickable at x -6, -4 and -2. The three field
        // objects sit at 2, 4 and 6 and start inactive. The four electron objects start inactive
        // with "Take 001" set as their clip. One frame runs before returning so every component
        // has started.
        var machine = Part("Oersted").AddComponent<OerstedMachine3>();
        machine.switcher = Clickable("Switch", -6).AddComponent<OerstedMachine2Switcher>();
        machine.battery = Clickable("Battery", -4).AddComponent<OerstedMachine2Battery>();
        machine.compass = Clickable("Compass", -2).AddComponent<OerstedMachine3Compass>();
        // The pivot is a separate part placed at the compass's position, while the needle is a
        // child of the compass.
        machine.compass.rotationPoint = Part("Pivot").transform;
        machine.compass.rotationPoint.position = machine.compass.transform.position;
        machine.compass.arrow = Part("Needle", machine.compass.transform).transform;
        GameObject Field(string name, float x)
        {
            var go = Clickable(name, x);
            go.AddComponent<ClickOnObject>();
            go.SetActive(false);
            return go;
        }
        machine.magneticFieldCircle1 = Field("Circle1", 2);
        machine.magneticFieldCircle2 = Field("Circle2", 4);
        machine.magneticFieldCilynder = Field("Cylinder", 6);
        GameObject Electrons(string name)
        {
            var go = Part(name, null, "Take 001");
            go.animation.clip = go.animation.GetClip("Take 001");
            go.SetActive(false);
            return go;
        }
        machine.plusWireElectrons = Electrons("PlusWire");
        machine.plusConductorElectrons = Electrons("PlusConductor");
        machine.minusWireElectrons = Electrons("MinusWire");
        machine.minusConductorElectrons = Electrons("MinusConductor");
        Player.Frame();
        return machine;
    }

    /// <summary>
    /// The needle's angle is its local z rotation, which the tests compare with 0, 180 and 270
    /// degrees.
    /// </summary>
    static float Needle(OerstedMachine3 machine) { return machine.compass.arrow.localEulerAngles.z; }

    /// <summary>
    /// Counting as running needs both conditions: the object is active and its clip is playing.
    /// </summary>
    static bool Running(GameObject electrons) { return electrons.activeSelf && electrons.animation.isPlaying; }

    [Fact]
    public void SwitchAndBatteryRunElectronsFieldAndCompass()
    {
        var machine = Machine();
        var runs = 0;
        machine.onRun += () => runs++;

        // Switching on with plus polarity runs the plus electrons and leaves the minus ones off.
        // It shows both circles, turns circle1 to (0,90,90) and leaves the needle at 0.
        Click(machine.switcher.gameObject);
        Player.Frames(12);
        Assert.True(machine.switcher.IsSwitched);
        Assert.True(Running(machine.plusWireElectrons) && Running(machine.plusConductorElectrons));
        Assert.False(machine.minusWireElectrons.activeSelf);
        Assert.True(machine.magneticFieldCircle1.activeSelf && machine.magneticFieldCircle2.activeSelf);
        Assert.Equal(Quaternion.Euler(0, 90, 90), machine.magneticFieldCircle1.transform.localRotation);
        Assert.Equal(0f, Needle(machine), 2);

        // The battery click turns off the plus electrons in the same frame. After 35 frames the
        // polarity is minus and the minus electrons run. Circle2 faces (0,-90,90) and the needle
        // points at 180.
        Click(machine.battery.gameObject);
        Assert.False(machine.plusWireElectrons.activeSelf);
        Player.Frames(35);
        Assert.False(machine.battery.IsPlus);
        Assert.True(Running(machine.minusWireElectrons) && Running(machine.minusConductorElectrons));
        Assert.False(machine.plusWireElectrons.activeSelf);
        Assert.Equal(Quaternion.Euler(0, -90, 90), machine.magneticFieldCircle2.transform.localRotation);
        Assert.Equal(180f, Needle(machine), 2);

        // Flipping the compass with minus polarity brings the needle back to 0, the same result as
        // the theory's row with both turned.
        Click(machine.compass.gameObject);
        Player.Frames(20);
        Assert.False(machine.compass.IsDown);
        Assert.Equal(0f, Needle(machine), 2);

        // Clicking circle1 shows the cylinder field. Switching off hides the electrons, circle1
        // and the cylinder, and leaves the needle at 270. Switching on again shows the cylinder at
        // once, so the choice of field outlasts the switch. By the end, onRun has fired exactly
        // once.
        Click(machine.magneticFieldCircle1);
        Assert.True(machine.magneticFieldCilynder.activeSelf);
        Click(machine.switcher.gameObject);
        Player.Frames(12);
        Assert.False(machine.minusWireElectrons.activeSelf || machine.magneticFieldCircle1.activeSelf || machine.magneticFieldCilynder.activeSelf);
        Assert.Equal(270f, Needle(machine), 2);
        Click(machine.switcher.gameObject);
        Assert.True(machine.magneticFieldCilynder.activeSelf);
        Assert.Equal(1, runs);
    }

    [Theory]
    [InlineData(false, false, 0f)]
    [InlineData(true, false, 180f)]
    [InlineData(false, true, 180f)]
    [InlineData(true, true, 0f)]
    public void NeedlePointsByPolarityAndCompassSide(bool turnBattery, bool turnCompass, float needle)
    {
        // Battery and compass each flip the needle by 180 degrees, so turning both cancels out.
        // The 25 frames let those turns finish before the switch closes the circuit.
        var machine = Machine();
        if (turnBattery) Click(machine.battery.gameObject);
        if (turnCompass) Click(machine.compass.gameObject);
        Player.Frames(25);
        Click(machine.switcher.gameObject);
        Player.Frames(12);
        Assert.Equal(needle, Needle(machine), 2);
    }

    [Fact]
    public void RelayOpensOnTheCleatAndItsButtonSwitchesTheLamp()
    {
        // The clip's events call StartAnimation at time 0 and EndAnimation at time 1 on the
        // relay's object. The relay gets it under the name "magnetic".
        var clip = new AnimationClip { name = "magnetic" };
        clip.AddEvent(new AnimationEvent { functionName = "StartAnimation", time = 0 });
        clip.AddEvent(new AnimationEvent { functionName = "EndAnimation", time = 1 });
        var relay = Part("Relay").AddComponent<Relay>();
        relay.gameObject.AddComponent<Animation>().AddClip(clip, "magnetic");
        relay.cleat1 = Part("Cleat1").AddComponent<Cleat>();
        relay.cleat2 = Part("Cleat2").AddComponent<Cleat>();
        var core = Clickable("Core", 4);
        relay.cleat1.target = relay.cleat2.target = core;
        relay.button = Clickable("Button", 0).AddComponent<ClickOnObject>();
        relay.lamp = Part("Lamp").AddComponent<RelayLamp>();
        var glow = relay.lamp.lightingMaterial = new Material(Shader.Find("Particles/Additive"));
        relay.cover = Part("Cover");
        Player.Frame();
        // The lamp's glow starts fully transparent.
        Assert.Equal(0f, glow.GetColor("_TintColor").a);

        // Before a cleat has touched the core, a button click does not start the relay's
        // animation.
        Click(relay.button.gameObject);
        Assert.False(relay.animation.isPlaying);

        // A cleat's trigger meeting the core opens the relay and turns the cover to (-90,180,180).
        relay.cleat1.SendMessage("OnTriggerEnter", core.collider);
        Assert.True(relay.IsOpen);
        Assert.Equal(Quaternion.Euler(-90, 180, 180), relay.cover.transform.localRotation);

        // The first click presses the button to z 0.25, and 60 frames later the lamp is on with
        // glow alpha 1. The next click lets the button back to 0.27 and the glow goes out.
        Click(relay.button.gameObject);
        Assert.Equal(0.25f, relay.button.transform.localPosition.z);
        Player.Frames(60);
        Assert.True(relay.lamp.IsSwitched);
        Assert.Equal(1f, glow.GetColor("_TintColor").a);

        Click(relay.button.gameObject);
        Player.Frames(60);
        Assert.Equal(0.27f, relay.button.transform.localPosition.z);
        Assert.Equal(0f, glow.GetColor("_TintColor").a);

        // After a third click, the core leaving the cleat closes the relay. The lamp goes off, the
        // cover turns to (-180,180,180) and the glow is 0.
        Click(relay.button.gameObject);
        Player.Frames(60);
        relay.cleat1.SendMessage("OnTriggerExit", core.collider);
        Player.Frames(15);
        Assert.False(relay.IsOpen || relay.lamp.IsSwitched);
        Assert.Equal(Quaternion.Euler(-180, 180, 180), relay.cover.transform.localRotation);
        Assert.Equal(0f, glow.GetColor("_TintColor").a);
    }
}
