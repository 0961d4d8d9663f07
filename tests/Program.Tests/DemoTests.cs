/*
 * Builds each demonstration's objects in code with the Parts helpers, steps time through Player,
 * Parts.Seconds or counted frames, and checks what the demo components change in between. Switched
 * makes an inactive root with one child per stage plus a switcher, so a test can attach and wire
 * its demo components before calling SetActive(true); Active then reads which stage child the
 * switcher shows. Many components get their fields inside a Parts.Add callback, before any of
 * their frames run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The demonstrations, started by the calls their scenes make (SendMessage from the demo
// framework or an FSM, animation events, flags an FSM sets).
public class DemoTests : SceneTest
{
    /// <summary>
    /// The root stays inactive while its children and switcher are added, so nothing on it runs
    /// until the caller activates it, which each test here does after wiring.
    /// </summary>
    static GameObject Switched<T>(string name, params string[] stages) where T : ObjectSwitcher
    {
        var root = new GameObject(name);
        root.SetActive(false);
        foreach (var s in stages) Parts.Child(s, root.transform);
        root.AddComponent<T>();
        return root;
    }

    /// <summary>
    /// Switched always adds an ObjectSwitcher or a type derived from it, and
    /// GetComponent&lt;ObjectSwitcher&gt; finds either.
    /// </summary>
    static string Active(GameObject root) { return root.GetComponent<ObjectSwitcher>().GetActiveGameObject().name; }

    static T Part<T>(string name, Transform parent) where T : Component { return Parts.Child(name, parent).AddComponent<T>(); }

    [Fact]
    public void Grade7DemosRunFromTheirCalls()
    {
        var turbine = new GameObject("Turbine").AddComponent<RevolvesAroundZ>();
        var engine = Parts.Add<Demo_07_19_Controller>("Engine", c =>
        {
            (c.turbine, c.turbineSpeedDelta) = (turbine, 0.05f);
            (c.burnerFlame, c.pusherSteam, c.boilingWater) = (Part<ParticleEmitter>("Flame", null), Part<ParticleSystem>("Steam", c.transform), Part<ParticleSystem>("Boil", c.transform));
            (c.lamp1, c.lamp2, c.lamp3) = (GameObject.CreatePrimitive(PrimitiveType.Sphere), GameObject.CreatePrimitive(PrimitiveType.Sphere), GameObject.CreatePrimitive(PrimitiveType.Sphere));
        });
        // The flame starts inactive so that Execute can be seen switching it on, and Stop
        // switching it off again.
        engine.burnerFlame.gameObject.SetActive(false);
        engine.SendMessage("Execute");
        Player.Frames(60);
        Assert.True(engine.burnerFlame.gameObject.activeSelf);
        // The turbine is expected to turn backwards, with the range allowing one turbineSpeedDelta
        // step of 0.05 past -1.
        Assert.InRange(turbine.speed, -1.05f, -1f);
        Assert.NotEqual(0f, turbine.transform.eulerAngles.z);
        // Lamp 3's tint alpha is expected to mirror the turbine speed with its sign reversed, for
        // example alpha 1 at speed -1.
        Assert.Equal(-turbine.speed, engine.lamp3.renderer.material.GetColor("_TintColor").a);
        engine.SendMessage("Stop");
        Assert.False(engine.burnerFlame.gameObject.activeSelf);

        var ac = Parts.Add<Demo_07_AC>("AC", d =>
        {
            (d.s, d.p) = (Part<ParticleEmitter>("Smoke", d.transform), Part<ParticleSystem>("Dust", d.transform));
            // A particle lifetime of 10 s keeps the smoke particles alive through the checks that
            // follow.
            d.s.minEnergy = d.s.maxEnergy = 10;
            // The clip fires activateSmoke at 0.2 s and deactivateSmoke at 0.6 s of its 1 s
            // length, so the checks at 0.3 s and 0.7 s fall one on each side of the window.
            Parts.Clip(d.gameObject, "Take 001", 1f, (0.2f, "activateSmoke", null), (0.6f, "deactivateSmoke", null));
        });
        Player.Frame();
        Assert.False(ac.p.enableEmission);
        ac.SendMessage("StartScene");
        Parts.Seconds(0.3f);
        Assert.True(ac.s.particleCount == 1000 && ac.p.enableEmission);
        Parts.Seconds(0.4f);
        Assert.False(ac.p.enableEmission);

        var rezerf = Switched<ObjectSwitcher>("Rezerf", "Stage1", "Stage2");
        // The flow particle system hangs under Stage1. After StartScene and NextStage it is
        // expected to emit while the switcher shows Stage2.
        var flow = Part<ParticleSystem>("Flow", rezerf.transform.GetChild(0));
        rezerf.AddComponent<Demo_07_Rezerf>().pflow = new[] { flow };
        rezerf.SetActive(true);
        Player.Frame();
        Assert.False(flow.enableEmission);
        rezerf.SendMessage("StartScene");
        rezerf.SendMessage("NextStage");
        Assert.True(flow.enableEmission && Active(rezerf) == "Stage2");
    }

    [Fact]
    public void Grade8WaterPoursPieceByPieceThenTheNextStagePlays()
    {
        var water = Switched<ObjectSwitcher>("Water", "1", "2");
        var dummy = Parts.Child("Dummy001", water.transform.GetChild(0));
        // Three pour pieces sit under Dummy001 in the first stage; init is expected to hide all of
        // them.
        var pours = Enumerable.Range(0, 3).Select(i => Parts.Child("W" + i, dummy.transform, PrimitiveType.Cube).renderer).ToArray();
        Parts.Clip(water.transform.GetChild(1).gameObject, "Take 001");
        var logic = water.AddComponent<Demo_08_05_logic>();
        (logic.s, logic.waterObject, logic.waterController) = (water.GetComponent<ObjectSwitcher>(), new GameObject("Jar"), water.AddComponent<Water_Dynamic>());
        Parts.Clip(logic.waterObject, "idle");
        Parts.Clip(logic.waterObject, "baloon");
        (logic.waterController.k, logic.waterController.s) = (logic, water.AddComponent<ParticleEmitter>());
        logic.waterController.s.maxEnergy = 0.7f;
        water.SetActive(true);
        Player.Frame();
        water.SendMessage("init");
        Assert.DoesNotContain(pours, r => r.enabled);
        water.SendMessage("startScene");
        // Right after startScene the emitter still has its configured maxEnergy of 0.7.
        Assert.Equal(0.7f, logic.waterController.s.maxEnergy);
        // At 0.15 s two of the three pieces show and ready is still false. By 0.25 s all three
        // show, ready is set and the emitter's maxEnergy has dropped to 0.
        Parts.Seconds(0.15f);
        Assert.Equal(new[] { true, true, false }, pours.Select(r => r.enabled));
        Assert.False(logic.ready);
        Parts.Seconds(0.1f);
        Assert.True(pours.All(r => r.enabled) && logic.ready && logic.waterController.s.maxEnergy == 0f);
        water.SendMessage("nextStage");
        // Once nextStage has switched to child "2", startScene is expected to play that child's
        // Take 001 clip.
        water.SendMessage("startScene");
        Assert.True(Active(water) == "2" && water.transform.GetChild(1).animation.isPlaying);
    }

    [Fact]
    public void TheBubblesRiseAtTheSlidersRateToTheAnimationsHeight()
    {
        var bubble = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        bubble.transform.position = Vector3.down * 50;
        var slider = new GameObject("Slider").AddComponent<Slider>();
        slider.value = 2.7f;
        // The expected temp of 2 is the slider's 2.7 without its fraction, and the expected four
        // children equal width × height × depth = 2 × 1 × 2.
        var aqua = Parts.Add<GenerateVolume>("Aqua", g => (g.obj, g.slider, g.width, g.height, g.depht) = (bubble, slider, 2, 1, 2));
        var jar = Parts.Add<D_08_14_SetBublleHeightByAnimation>("Jar", d =>
        {
            (d.animation, d.upDir, d.aqua) = ("fill", 2, aqua);
            Parts.Clip(d.gameObject, "fill", 4f).Play("fill");
        });
        var risen = 0f;
        // The highest bubble height over 100 frames is tracked, rather than only the value after
        // the last frame.
        for (var i = 0; i < 100; i++)
        {
            Player.Frame();
            risen = Math.Max(risen, aqua.transform.Cast<Transform>().Max(t => t.localPosition.y));
        }
        Assert.Equal((2, 4), (aqua.temp, aqua.transform.childCount));
        Assert.InRange(risen, 0.2f, 1f);
        Assert.Equal(1f, aqua.heightFly, 1); // 2 s of the 4 s clip, times upDir 2
    }

    [Fact]
    public void TheArrowKeysChangeTheBubblesRateAndTheImpulseArrowFollowsATurnedCart()
    {
        var slider = new GameObject("Slider").AddComponent<Slider>();
        slider.value = 20;
        var aqua = Parts.Add<GenerateVolume>("Aqua", g => (g.obj, g.slider, g.width, g.height, g.depht) = (new GameObject("Bubble"), slider, 1, 1, 1));
        // Holding the up arrow for five frames and then releasing it is expected to change temp
        // from the slider's 20 to 15.
        Input.PressKey(KeyCode.UpArrow);
        Player.Frames(5);
        Input.ReleaseKey(KeyCode.UpArrow);
        Player.Frame();
        Assert.Equal(15, aqua.temp);

        var arrow = Parts.Add<ArrowSetPosition>("Arrow", a =>
        {
            (a.StartPos, a.EndPos) = (Parts.Child("Start", a.transform).transform, Parts.Child("End", a.transform).transform);
            a.EndPos.localPosition = Vector3.up;
        });
        var cart = Parts.Add<D08_DrawImpuls>("Cart", d =>
        {
            d.ImpulseArrow = arrow;
            (d.transform.position, d.transform.rotation) = (new Vector3(2, 0, 0), Quaternion.Euler(0, 90, 0));
        });
        Player.Frame();
        // The impulse arrow is read back from the cart's first child once a frame has run; with no
        // movement yet it is expected to be hidden.
        var impulse = cart.transform.GetChild(0).GetComponent<ArrowSetPosition>();
        Assert.False(impulse.gameObject.activeSelf); // standing: no impulse
        cart.transform.position += new Vector3(0.1f, 0, 0);
        Player.Frame();
        // Moving 0.1 along x in one frame gives a velocity of 0.1 / deltaTime. The arrow end is
        // expected at the new position plus that velocity along world x, despite the turn; at a
        // deltaTime of 0.02, for example, it lands at 2.1 + 5 = 7.1.
        Parts.Near(new Vector3(2.1f + 0.1f / Time.deltaTime, 0, 0), impulse.EndPos.position);
    }

    [Fact]
    public void FreeFallResetsBeforeAndAfterTheGravity()
    {
        var bodies = Enumerable.Range(0, 6).Select(i => { var g = new GameObject("Body" + i); g.AddComponent<Rigidbody>().isKinematic = true; return g; }).ToArray();
        var fall = Parts.Add<D09_03_Logic>("D0903", d => (d.SheetOwn, d.SheetTwo, d.BallOwn, d.BallTwo, d.WeightOwn, d.WeightTwo) = (bodies[0], bodies[1], bodies[2], bodies[3], bodies[4], bodies[5]));
        Player.Frame();
        // activateNullPosition acts as a one-frame request: the component is expected to clear it
        // after handling it.
        fall.activateNullPosition = true;
        Player.Frame();
        Assert.False(fall.activateNullPosition);
        fall.activateGravity = true;
        Player.Frame();
        Assert.DoesNotContain(bodies, b => b.rigidbody.isKinematic);
        // BallOwn is moved off the origin during the fall. The reset is expected to make every
        // body kinematic again and put the ball back at the origin, where it was created.
        bodies[2].transform.position = Vector3.down;
        fall.activateNullPosition = true;
        Player.Frame();
        Assert.True(bodies.All(b => b.rigidbody.isKinematic) && bodies[2].transform.position == Vector3.zero);
    }

    [Fact]
    public void IceAndFireShowTheIceBlocksInTheirMaterial()
    {
        var blocks = Enumerable.Range(0, 2).Select(i => { var g = GameObject.CreatePrimitive(PrimitiveType.Cube); g.tag = "Ice"; return g; }).ToArray();
        var (ice, fire) = (new GameObject("Ice").AddComponent<ParticleSystem>(), new GameObject("Fire").AddComponent<ParticleSystem>());
        var demo = Parts.Add<Demo_08_07_logic>("D0807", d =>
            (d.iceTag, d.ice_partic, d.fire_partic, d.IceMtl, d.FireMtl) = ("Ice", new[] { ice }, new[] { fire }, new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse"))));
        Player.Frame();
        // Blocks carrying iceTag are expected to be hidden after the first frame.
        Assert.DoesNotContain(blocks, b => b.renderer.enabled);
        // EnableIce and EnableFire act within the message call. Each shows the blocks with its own
        // material, and fire also stops the ice particles.
        demo.SendMessage("EnableIce");
        Assert.All(blocks, b => Assert.True(b.renderer.enabled && b.renderer.sharedMaterial == demo.IceMtl));
        Assert.True(ice.enableEmission);
        demo.SendMessage("EnableFire");
        Assert.All(blocks, b => Assert.True(b.renderer.enabled && b.renderer.sharedMaterial == demo.FireMtl));
        Assert.True(fire.enableEmission && !ice.enableEmission);
    }

    [Fact]
    public void BrownianAndChaoticalSpheresEachStepRandomlyAFrameLengthAFrame()
    {
        Parts.Add<DemoBrownianMotion>("Brownian");
        Parts.Add<Demo_ChaoticalMotion>("Chaotical");
        Player.Frame();
        // The two demos are expected to create their spheres on the first frame, 20 in all; their
        // positions are recorded before one more frame is stepped.
        var spheres = Player.AllObjects().Where(g => g.name == "Sphere").Select(g => (g.transform, g.transform.position)).ToList();
        Player.Frame();
        var steps = spheres.Select(s => s.transform.position - s.position).ToList();
        Assert.Equal(20, steps.Count);
        // Every step is one default frame time long, so each sphere covers one unit per second.
        // Distinct steps show that not all spheres move the same way.
        Assert.All(steps, d => Assert.Equal(Player.DefaultDeltaTime, d.magnitude, 4));
        Assert.True(steps.Distinct().Count() > 1);
    }

    [Fact]
    public void Grade9SwitcherStartsTheJetVanThenTheExtinguisher()
    {
        var stages = Switched<ExecutableObjectSwitcher>("D0909", "1 JetVan", "2 Extinguisher");
        var van = stages.transform.GetChild(0).gameObject.AddComponent<Demo_09_09_Jet_Van>();
        (van.boiling, van.steam) = (van.gameObject.AddComponent<ParticleSystem>(), Part<ParticleSystem>("Steam", van.transform));
        var ext = stages.transform.GetChild(1).gameObject.AddComponent<Demo_09_09_Extinguisher>();
        var cap = Parts.Child("Cap", ext.transform);
        ext.fameParticle = Parts.Child("Jet", ext.transform);
        ext.fameParticle.SetActive(false);
        stages.SetActive(true);
        // Activating the root starts the first stage; within 10 frames the van's boiling emission
        // rate is expected to exceed 1.
        Player.Frames(10);
        Assert.True(van.boiling.emissionRate > 1f);
        // ActivateNext moves to the extinguisher, which within 5 frames is expected to show its
        // jet and turn its cap away from the identity rotation.
        stages.GetComponent<ObjectSwitcher>().ActivateNext();
        Player.Frames(5);
        Assert.True(ext.fameParticle.activeSelf);
        Assert.NotEqual(Quaternion.identity, cap.transform.localRotation);
    }

    [Fact]
    public void FissionStagesSplitTheAtomsAndChainTheNeutrons()
    {
        var logic = Switched<ObjectSwitcher>("D0918", "1", "2");
        var first = logic.transform.GetChild(0).gameObject.AddComponent<Demo_09_18_Basic_all>();
        Parts.Clip(first.gameObject, "Take 001");
        var blast = new GameObject("Blast").AddComponent<Demo_09_18_ParticleControll>();
        blast.ParticleObject = new[] { blast.gameObject.AddComponent<ParticleSystem>() };
        var second = logic.transform.GetChild(1).gameObject.AddComponent<Demo_09_18_Basic_all>();
        (second.reciver, second.message) = (blast.gameObject, "Call");
        logic.AddComponent<Demo_09_18_Logic>();
        logic.SetActive(true);
        logic.SendMessage("StartScene");
        Assert.True(first.animation.isPlaying);
        logic.SendMessage("NextStage");
        logic.SendMessage("StartScene");
        Assert.Equal(1000, blast.ParticleObject[0].particleCount);

        var world = new GameObject("World").transform;
        var neutron = Parts.Child("Neutron", new GameObject("Prefabs").transform, PrimitiveType.Sphere);
        // The template neutron's parent is inactive, so the template's own component never runs.
        neutron.transform.parent.gameObject.SetActive(false);
        neutron.transform.localScale = Vector3.one * 0.2f;
        neutron.AddComponent<Demo_09_18_neutron>().MovementSpeed = 1;
        // Each atom gets a sphere collider, an Animation, and a MeshRenderer used as HideMesh. Its
        // neutrons come from the template and its explosion is the blast.
        Demo_09_18_athom Atom(float x, Transform parent) => Parts.Add<Demo_09_18_athom>("Atom", a =>
        {
            (a.Explosion, a.NeutronPrefab, a.HideMesh) = (blast, neutron.GetComponent<Demo_09_18_neutron>(), a.gameObject.AddComponent<MeshRenderer>());
            a.gameObject.AddComponent<SphereCollider>();
            a.gameObject.AddComponent<Animation>();
            a.transform.position = new Vector3(x, 0, 0);
        }, parent);
        var hit = Atom(0, world);
        var next = Atom(1.5f, null); // the only atom in reach, after the neutrons in the scene's order
        var bullet = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        bullet.transform.position = Vector3.left * 10;
        Player.Frame();
        // The bullet's collider entering the first atom is expected to add two neutrons under
        // world at once.
        hit.SendMessage("OnTriggerEnter", bullet.collider);
        Assert.Equal(2, world.GetComponentsInChildren<Demo_09_18_neutron>().Length);
        Player.Frames(2);
        // Two frames later the atom has exploded and hidden its mesh, the bullet is destroyed, and
        // a neutron has targeted the next atom.
        Assert.True(hit.Exploded && !hit.HideMesh.enabled && bullet == null && next.Targeted);
        var flying = Assert.Single(world.GetComponentsInChildren<Demo_09_18_neutron>());
        // The single remaining neutron has moved 0.04 along x, which is MovementSpeed 1 times 0.04
        // s, for example two frames of 0.02 s.
        Assert.Equal(0.04f, flying.transform.position.x, 4);
    }

    [Fact]
    public void TwoTouchingCoresSplitIntoFragmentsAndNeutronsAroundThem()
    {
        var world = new GameObject("World").transform;
        // Two cores half a unit apart touch each other. After one frame each is expected to be
        // replaced under world by eight pieces in all, lying between x 1.5 and 5.
        foreach (var x in new[] { 3f, 3.5f })
        {
            var core = Parts.Child("Core", world, PrimitiveType.Sphere);
            core.transform.position = new Vector3(x, 0, 0);
            core.AddComponent<Demo_09_18_Core>().worldObject = world;
        }
        Player.Frame();
        var pieces = world.Cast<Transform>().Where(t => t.GetComponent<Demo_09_18_Core>() == null).ToList();
        Assert.Equal(8, pieces.Count);
        Assert.All(pieces, p => Assert.InRange(p.position.x, 1.5f, 5f));
        // No sphere is left loose at the scene root after the split.
        Assert.DoesNotContain(Player.AllObjects(), g => g.transform.parent == null && g.name == "Sphere");

        var rock = Parts.Child("Rock", world, PrimitiveType.Sphere); // listed before the core it touches
        rock.transform.position = new Vector3(10, 0, 0);
        var last = Parts.Child("Core", world, PrimitiveType.Sphere);
        last.transform.position = new Vector3(10.5f, 0, 0);
        last.AddComponent<Demo_09_18_Core>().worldObject = world;
        // A core touching a sphere that has no core component is expected to leave neither object
        // alive after a frame.
        Player.Frame();
        Assert.True(rock == null && last == null);
    }

    [Fact]
    public void ANeutronTakesTheNearestAtomNotYetTargeted()
    {
        var atoms = new[] { 1.5f, 1f }.Select(x =>
        {
            var a = GameObject.CreatePrimitive(PrimitiveType.Sphere).AddComponent<Demo_09_18_athom>();
            a.transform.position = new Vector3(x, 0, 0);
            return a;
        }).ToArray();
        Demo_09_18_neutron Neutron() => Parts.Add<Demo_09_18_neutron>("Neutron");
        Neutron();
        Player.Frame();
        // The first neutron marks the atom at x 1, the second the one at 1.5. A third, finding no
        // untargeted atom, is expected to be destroyed within its frame.
        Assert.Equal(new[] { false, true }, atoms.Select(a => a.Targeted));
        Neutron();
        Player.Frame();
        Assert.True(atoms.All(a => a.Targeted));
        var late = Neutron();
        Player.Frame();
        Assert.True(late == null);
    }
}
