using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J35 to J37: the demonstrations, each started by the calls its scene makes (the demo framework's
// or an FSM's SendMessage, animation events, flags an FSM sets).
public class DemoTests : SceneTest
{
    static GameObject Switched<T>(string name, params string[] stages) where T : ObjectSwitcher
    {
        var root = new GameObject(name);
        root.SetActive(false);
        foreach (var s in stages) Parts.Child(s, root.transform);
        root.AddComponent<T>();
        return root;
    }

    static string Active(GameObject root) { return root.GetComponent<ObjectSwitcher>().GetActiveGameObject().name; }

    static ParticleEmitter Emitter(string name, Transform parent)
    {
        var e = Parts.Child(name, parent).AddComponent<ParticleEmitter>();
        e.minEnergy = e.maxEnergy = 10;
        return e;
    }

    [Fact]
    public void Grade7DemosRunFromTheirCalls()
    {
        var turbine = new GameObject("Turbine").AddComponent<RevolvesAroundZ>();
        var flame = new GameObject("Flame");
        flame.SetActive(false);
        var engine = Parts.Add<Demo_07_19_Controller>("Engine", c =>
        {
            c.turbine = turbine;
            c.burnerFlame = flame.AddComponent<ParticleEmitter>();
            c.pusherSteam = Parts.Child("Steam", c.transform).AddComponent<ParticleSystem>();
            c.boilingWater = Parts.Child("Boiling", c.transform).AddComponent<ParticleSystem>();
            c.lamp1 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            c.lamp2 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            c.lamp3 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            c.turbineSpeedDelta = 0.05f;
        });
        engine.pusherSteam.emissionRate = 5;
        Player.Frame();
        engine.SendMessage("Execute");
        Player.Frames(60);
        Assert.True(flame.activeSelf);
        Assert.InRange(turbine.speed, -1.05f, -1f);
        Assert.NotEqual(0f, turbine.transform.eulerAngles.z);
        Assert.Equal(-turbine.speed, engine.lamp3.renderer.material.GetColor("_TintColor").a);
        engine.SendMessage("Stop");
        Assert.False(flame.activeSelf);

        var ac = Parts.Add<Demo_07_AC>("AC", d =>
        {
            d.s = Emitter("Smoke", d.transform);
            d.p = Parts.Child("Dust", d.transform).AddComponent<ParticleSystem>();
            Parts.Clip(d.gameObject, "Take 001", 1f, (0.2f, "activateSmoke", null), (0.6f, "deactivateSmoke", null));
        });
        Player.Frame();
        Assert.False(ac.p.enableEmission);
        ac.SendMessage("StartScene");
        Parts.Seconds(0.3f);
        Assert.Equal(1000, ac.s.particleCount);
        Assert.True(ac.p.enableEmission);
        Parts.Seconds(0.4f);
        Assert.False(ac.p.enableEmission);

        var ax = Parts.Add<Demo_07_ax_scene>("AX", d =>
        {
            d.emit = new[] { Emitter("Spark", d.transform) };
            Parts.Clip(d.gameObject, "start", 0.5f, (0.1f, "Pulse", null), (0.4f, "PlayAnim", "idle"));
            Parts.Clip(d.gameObject, "idle");
        });
        ax.SendMessage("StartScene");
        Parts.Seconds(0.45f);
        Assert.InRange(ax.emit[0].particleCount, 20, 39);
        Assert.True(ax.animation.IsPlaying("idle"));

        var rezerf = Switched<ObjectSwitcher>("Rezerf", "Stage1", "Stage2");
        var flow = Parts.Child("Flow", rezerf.transform.GetChild(0)).AddComponent<ParticleSystem>();
        rezerf.AddComponent<Demo_07_Rezerf>().pflow = new[] { flow };
        rezerf.SetActive(true);
        Player.Frame();
        Assert.False(flow.enableEmission);
        rezerf.SendMessage("StartScene");
        rezerf.SendMessage("NextStage");
        Assert.True(flow.enableEmission);
        Assert.Equal("Stage2", Active(rezerf));
    }

    [Fact]
    public void Grade7StagesAreSetByTheirFlagsAndTheRaceDrawsItsTrack()
    {
        var stages = Enumerable.Range(1, 6).Select(i =>
        {
            var g = new GameObject("Stage" + i);
            Parts.Clip(g, "Take 001");
            g.transform.position = Vector3.one * i;
            g.SetActive(false);
            return g;
        }).ToArray();
        var logic = Parts.Add<D0717Logic>("D0717", l =>
        {
            for (var i = 0; i < 6; i++) typeof(D0717Logic).GetField("PrefabStage" + (i + 1)).SetValue(l, stages[i]);
            l.PrefabStage5ScaleObject = Parts.Child("Scale5", stages[4].transform);
        });
        logic.ActivateSetStageTwo = true;
        logic.ActivateSetStageFive = true;
        Player.Frame();
        Assert.True(stages[1].activeSelf && stages[1].animation.isPlaying);
        Assert.Equal((Vector3.zero, Vector3.one * 0.7f), (stages[1].transform.localPosition, stages[1].transform.localScale));
        Assert.True(stages[4].activeSelf && stages[4].animation.isPlaying);
        Assert.Equal(Vector3.one * 2, logic.PrefabStage5ScaleObject.transform.localScale);
        logic.ActivateStopStartAnimation = true;
        Player.Frame();
        Assert.DoesNotContain(stages, s => s.animation.isPlaying);
        logic.ActivateCollapseAllObject = true;
        Player.Frame();
        Assert.DoesNotContain(stages, s => s.activeSelf);

        var colors = new[] { Color.red, Color.green, Color.blue };
        var segment = new GameObject("Segment");
        segment.AddComponent<LineRenderer>();
        segment.transform.position = Vector3.one * 50;
        var race = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        race.SetActive(false);
        var spawn = race.AddComponent<D07xx_SpawnByTime>();
        spawn.spawnObj = segment;
        spawn.spObj = new System.Collections.Generic.List<GameObject>();
        spawn.paren = new GameObject("Track");
        Parts.Clip(spawn.paren, "Take 001");
        spawn.sceneObj = new GameObject("Scene");
        Parts.Clip(spawn.sceneObj, "Take 001");
        spawn.StartPosition = new GameObject("Start").transform;
        spawn.EndPostion = new GameObject("End").transform;
        spawn.EndPostion.position = new Vector3(-1, 0, 0);
        spawn.step = 0.25f;
        spawn.sColor = colors;
        spawn.timer = new GameObject("Timer", typeof(MeshRenderer)).AddComponent<TextMesh>();
        spawn.timer.renderer.sharedMaterial = new Material(Shader.Find("GUI/Text Shader"));
        race.SetActive(true);
        Player.Frame();
        Assert.Equal(4, spawn.spObj.Count);
        race.SendMessage("StartScene");
        race.transform.position = new Vector3(-0.6f, 0, 0);
        Parts.Seconds(2.1f);
        Assert.Equal("00:02", spawn.timer.text);
        Assert.Equal(new[] { false, true, true, true }, spawn.spObj.Select(s => s.activeSelf));
        Assert.Equal(Color.blue, race.renderer.material.color);
    }

    [Fact]
    public void Grade8SwitcherDemosPlayAndStepTheirStages()
    {
        var demo = Switched<ObjectSwitcher>("D08", "A", "B");
        foreach (Transform t in demo.transform) Parts.Clip(t.gameObject, "Take 001");
        demo.AddComponent<Demo_08_>();
        demo.SetActive(true);
        demo.SendMessage("StartScene");
        demo.SendMessage("NextStage");
        demo.SendMessage("StartScene");
        Assert.True(demo.transform.Cast<Transform>().All(t => t.animation.isPlaying));
        Assert.Equal("B", Active(demo));

        var heat = Switched<ObjectSwitcher>("Transc", "A", "B");
        var a = heat.transform.GetChild(0).gameObject;
        Parts.Clip(a, "idle");
        Parts.Clip(a, "Take 001");
        var rod = a.AddComponent<Demo_transcalency>();
        rod.flame_element = new[] { Emitter("Flame", a.transform) };
        rod.flame_light = a.AddComponent<Light>();
        var b = heat.transform.GetChild(1).gameObject;
        Parts.Clip(b, "heat");
        b.AddComponent<Demo_transc_bigPrevStart>().startAnimation = "heat";
        heat.AddComponent<Demo_transc_main>();
        heat.SetActive(true);
        Player.Frame();
        Assert.True(a.animation.IsPlaying("idle") && !rod.flame_light.enabled);
        heat.SendMessage("startScene");
        Assert.True(a.animation.IsPlaying("Take 001") && rod.flame_light.enabled && rod.flame_element[0].emit);
        heat.SendMessage("nextStage");
        Assert.True(b.animation.IsPlaying("heat"));

        var scaled = Parts.Add<Demo_transc_scaled>("Scaled", s =>
        {
            Parts.Clip(s.gameObject, "idle");
            Parts.Clip(s.gameObject, "Take 001");
            s.target = new GameObject("Target").transform;
            s.target.position = Vector3.one * 5;
        });
        Player.Frame();
        Assert.True(scaled.animation.IsPlaying("idle"));
        scaled.target.position = new Vector3(0.05f, 0, 0);
        Player.Frame();
        Assert.True(scaled.animation.IsPlaying("Take 001"));

        var water = Switched<ObjectSwitcher>("Water", "1", "2");
        var dummy = Parts.Child("Dummy001", water.transform.GetChild(0));
        var pours = Enumerable.Range(0, 3).Select(i => Parts.Child("W" + i, dummy.transform, PrimitiveType.Cube).renderer).ToArray();
        Parts.Clip(water.transform.GetChild(1).gameObject, "Take 001");
        var logic = water.AddComponent<Demo_08_05_logic>();
        logic.s = water.GetComponent<ObjectSwitcher>();
        logic.waterObject = new GameObject("Jar");
        Parts.Clip(logic.waterObject, "idle");
        Parts.Clip(logic.waterObject, "baloon", 1f, (0.1f, "turnon", null));
        var jet = logic.waterObject.AddComponent<Demo_08_05_dwater>();
        jet.s = logic.waterObject.AddComponent<ParticleEmitter>();
        logic.waterController = water.AddComponent<Water_Dynamic>();
        logic.waterController.k = logic;
        logic.waterController.s = water.AddComponent<ParticleEmitter>();
        logic.waterController.s.maxEnergy = 0.7f;
        water.SetActive(true);
        Player.Frame();
        water.SendMessage("init");
        Assert.DoesNotContain(pours, r => r.enabled);
        water.SendMessage("startScene");
        Assert.Equal(0.7f, logic.waterController.s.maxEnergy);
        Parts.Seconds(0.15f);
        Assert.Equal(new[] { true, true, false }, pours.Select(r => r.enabled));
        Assert.False(logic.ready);
        Assert.Equal(0.7f, jet.s.maxEnergy);
        Parts.Seconds(0.1f);
        Assert.True(pours.All(r => r.enabled) && logic.ready);
        Assert.Equal(0f, logic.waterController.s.maxEnergy);
        water.SendMessage("nextStage");
        water.SendMessage("startScene");
        Assert.Equal("2", Active(water));
        Assert.True(water.transform.GetChild(1).animation.isPlaying);
    }

    [Fact]
    public void Grade8MotionDemosMoveTheirBodiesAndDrawTheirImpulse()
    {
        var gas = new GameObject("Gas");
        var balls = Enumerable.Range(0, 3).Select(i =>
        {
            var ball = Parts.Child("Ball" + i, gas.transform, PrimitiveType.Sphere);
            ball.AddComponent<Rigidbody>();
            return ball.AddComponent<Demo_rndmDir_movement>();
        }).ToArray();
        gas.AddComponent<D08_03_MotionControll>();
        Parts.Add<Demo_08_04>("Cold", d => d.p = gas.transform);
        Player.Frame();
        Assert.All(balls, b => Assert.Equal(Vector3.zero, b.rigidbody.addedForce));
        gas.SendMessage("Run");
        Player.Frame();
        Assert.All(balls, b => Assert.NotEqual(Vector3.zero, b.rigidbody.addedForce));
        var random = GameObject.CreatePrimitive(PrimitiveType.Sphere).AddComponent<SphericalNormalRandom>();
        new GameObject("Brownian").AddComponent<DemoBrownianMotion>();
        new GameObject("Chaos").AddComponent<Demo_ChaoticalMotion>();
        Player.Frame();
        Assert.Equal(1f, random.rigidbody.addedForce.magnitude, 4);
        Assert.Equal(20, Player.AllObjects().Count(g => g.name == "Sphere" && g.transform.localScale == Vector3.one * 0.2f));

        var arrow = Parts.Add<ArrowSetPosition>("Arrow", s =>
        {
            s.StartPos = Parts.Child("S", s.transform).transform;
            s.EndPos = Parts.Child("E", s.transform).transform;
            s.EndPos.localPosition = Vector3.up;
        });
        arrow.transform.position = Vector3.down * 50;
        var carts = new[] { typeof(D08_DrawImpuls), typeof(D08_DrawImpulsFixedDirection), typeof(D08_DrawInpuls) }.Select(t =>
        {
            var cart = new GameObject(t.Name, typeof(Rigidbody));
            cart.rigidbody.mass = 2;
            t.GetField("ImpulseArrow").SetValue(cart.AddComponent(t), arrow);
            return cart;
        }).ToArray();
        for (var i = 1; i <= 3; i++)
        {
            foreach (var c in carts) c.transform.position = new Vector3(0.02f * i, 0, 0);
            Player.Frame();
        }
        foreach (var c in carts)
        {
            var drawn = c.GetComponentInChildren<ArrowSetPosition>();
            Parts.Near(c.transform.position + new Vector3(2, 0, 0), drawn.EndPos.position);
            Parts.Near(Vector3.right, drawn.transform.rotation * Vector3.up);
        }
        Player.Frame();
        Assert.False(carts[0].GetComponentsInChildren<ArrowSetPosition>(true)[0].gameObject.activeSelf);

        var label = GameObject.CreatePrimitive(PrimitiveType.Cube);
        label.AddComponent<numbers>().number = Parts.Child("Text", label.transform).AddComponent<TextMesh>();
        label.GetComponent<numbers>().number.text = "30";
        var gate = new GameObject("Gate").AddComponent<spresp>();
        Player.Frames(10);
        Assert.Equal(-0.2f, label.transform.position.x, 4);
        gate.SendMessage("OnTriggerEnter", label.collider);
        Assert.Equal("40", label.GetComponent<numbers>().number.text);
        Assert.Equal(Vector3.zero, label.transform.position);

        var heater = new GameObject("Heater").AddComponent<Demo_convection>();
        heater.waterObjects = new GameObject("Water");
        var drop = Parts.Child("Drop", heater.waterObjects.transform, PrimitiveType.Sphere);
        drop.transform.position = new Vector3(0, 1, 0);
        Player.Frame();
        Assert.Equal(new Color(Mathf.Cos(2), 0.2f, Mathf.Sin(2)), drop.renderer.material.color);
    }

    [Fact]
    public void TheBubblesRiseAtTheSlidersRateToTheAnimationsHeight()
    {
        var bubble = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        bubble.transform.position = Vector3.down * 50;
        var slider = new GameObject("Slider").AddComponent<Slider>();
        slider.value = 2.7f;
        var aqua = Parts.Add<GenerateVolume>("Aqua", g =>
        {
            g.obj = bubble;
            g.slider = slider;
            (g.width, g.height, g.depht) = (2, 1, 2);
        });
        var jar = Parts.Add<D_08_14_SetBublleHeightByAnimation>("Jar", d =>
        {
            d.animation = "fill";
            d.upDir = 2;
            d.aqua = aqua;
            Parts.Clip(d.gameObject, "fill", 4f);
        });
        jar.gameObject.animation.Play("fill");
        var risen = 0f;
        for (var i = 0; i < 100; i++)
        {
            Player.Frame();
            risen = Math.Max(risen, aqua.transform.Cast<Transform>().Max(t => t.localPosition.y));
        }
        Assert.Equal(2, aqua.temp);
        Assert.Equal(4, aqua.transform.childCount);
        Assert.InRange(risen, 0.2f, 1f);
        Assert.Equal(1f, aqua.heightFly, 1); // 2 s of the 4 s clip, times upDir 2
    }

    [Fact]
    public void IceAndFireShowTheIceBlocksInTheirMaterial()
    {
        var blocks = Enumerable.Range(0, 2).Select(i => { var g = GameObject.CreatePrimitive(PrimitiveType.Cube); g.tag = "Ice"; return g; }).ToArray();
        var ice = new GameObject("IceParticles").AddComponent<ParticleSystem>();
        var fire = new GameObject("FireParticles").AddComponent<ParticleSystem>();
        var demo = Parts.Add<Demo_08_07_logic>("D0807", d =>
        {
            (d.iceTag, d.ice_partic, d.fire_partic) = ("Ice", new[] { ice }, new[] { fire });
            (d.IceMtl, d.FireMtl) = (new Material(Shader.Find("Diffuse")) { name = "Ice" }, new Material(Shader.Find("Diffuse")) { name = "Fire" });
        });
        Player.Frame();
        Assert.DoesNotContain(blocks, b => b.renderer.enabled);
        demo.SendMessage("EnableIce");
        Assert.All(blocks, b => Assert.True(b.renderer.enabled && b.renderer.sharedMaterial == demo.IceMtl));
        Assert.True(ice.enableEmission);
        demo.SendMessage("EnableFire");
        Assert.All(blocks, b => Assert.True(b.renderer.enabled && b.renderer.sharedMaterial == demo.FireMtl));
        Assert.True(fire.enableEmission && !ice.enableEmission);
    }

    [Fact]
    public void Grade9DemosRunTheirStages()
    {
        var stages = Switched<ExecutableObjectSwitcher>("D0909", "1 JetVan", "2 Extinguisher");
        var van = stages.transform.GetChild(0).gameObject.AddComponent<Demo_09_09_Jet_Van>();
        (van.boiling, van.fire, van.steam) = (van.gameObject.AddComponent<ParticleSystem>(), null, Parts.Child("Steam", van.transform).AddComponent<ParticleSystem>());
        var ext = stages.transform.GetChild(1).gameObject.AddComponent<Demo_09_09_Extinguisher>();
        var cap = Parts.Child("Cap", ext.transform);
        ext.fameParticle = Parts.Child("Jet", ext.transform);
        ext.fameParticle.SetActive(false);
        stages.SetActive(true);
        Assert.Equal(1f, van.boiling.emissionRate);
        Player.Frames(10);
        Assert.True(van.boiling.emissionRate > 1f);
        stages.GetComponent<ObjectSwitcher>().ActivateNext();
        Player.Frames(5);
        Assert.True(ext.fameParticle.activeSelf);
        Assert.NotEqual(Quaternion.identity, cap.transform.localRotation);

        var bodies = new[] { "SheetOwn", "SheetTwo", "BallOwn", "BallTwo", "WeightOwn", "WeightTwo" }
            .Select(n => { var g = new GameObject(n, typeof(Rigidbody)); g.rigidbody.isKinematic = true; g.rigidbody.drag = 1; return g; }).ToArray();
        var fall = Parts.Add<D09_03_Logic>("D0903", l => { for (var i = 0; i < 6; i++) typeof(D09_03_Logic).GetField(bodies[i].name).SetValue(l, bodies[i]); });
        Player.Frame();
        fall.activateGravity = true;
        Player.Frame();
        Assert.DoesNotContain(bodies, b => b.rigidbody.isKinematic);
        bodies[2].transform.position = Vector3.down;
        fall.activateStageTwoParameters = true;
        fall.activateNullPosition = true;
        Player.Frame();
        Assert.All(bodies, b => Assert.True(b.rigidbody.isKinematic && b.transform.position == Vector3.zero));
        Assert.Equal(new[] { 3f, 80, 3, 100, 80, 80 }, bodies.Select(b => b.rigidbody.drag));

        var sun = new GameObject("Sun");
        var earth = Parts.Child("Earth", sun.transform);
        earth.transform.localPosition = Vector3.right;
        earth.AddComponent<Demo_09_07_Earth_Rotater>();
        Parts.Seconds(1f);
        Parts.Near(Quaternion.AngleAxis(2f, Vector3.up) * Vector3.right, earth.transform.position);

        var root = Path.Combine(Path.GetTempPath(), "b14res" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "XML/Localization/RUSSIAN"));
        File.WriteAllText(Path.Combine(root, "XML/Localization/RUSSIAN/STRINGS.xml"),
            "<Strings><String><Id>m0</Id><Value>Дерево</Value></String><String><Id>m1</Id><Value>Стекло</Value></String><String><Id>m2</Id><Value>Медь</Value></String></Strings>");
        Resources.Root = root;
        try
        {
            var mats = Enumerable.Range(0, 4).Select(i => new Material(Shader.Find("Diffuse"))).ToArray();
            var box = Parts.Add<Demo_09_17_logic>("D0917", d =>
            {
                (d.materialInBoxID, d.output) = (new[] { "m0", "m1", "m2" }, new GameObject("Out").AddComponent<TextMesh>());
                d.inDemoTexture = Enumerable.Range(0, 3).Select(i => new Texture2D(1, 1)).ToArray();
                (d.lighting, d.deskLight, d.lightMaterial, d.lightInMtl) = (mats[0], mats[1], mats[2], mats[3]);
            });
            Player.Frame();
            Assert.Equal("Дерево", box.output.text);
            box.SendMessage("StartScene");
            Assert.Equal(("Стекло", Color.white), (box.output.text, mats[2].GetColor("_TintColor")));
            box.SendMessage("NextStage");
            box.SendMessage("NextStage");
            Assert.Equal("Стекло", box.output.text);
            Assert.Equal(box.inDemoTexture[1], mats[0].GetTexture("_MainTex"));
        }
        finally
        {
            Resources.Root = null;
            Directory.Delete(root, true);
        }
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
        logic.SendMessage("SlowMotion");
        Assert.Equal(0.2f, Time.timeScale);
        logic.SendMessage("ReturnScale");
        Assert.Equal(1f, Time.timeScale);

        var world = new GameObject("World").transform;
        var neutron = Parts.Child("Neutron", new GameObject("Prefabs").transform, PrimitiveType.Sphere);
        neutron.transform.parent.gameObject.SetActive(false);
        neutron.transform.localScale = Vector3.one * 0.2f;
        neutron.AddComponent<Demo_09_18_neutron>().MovementSpeed = 1;
        Demo_09_18_athom Atom(float x, Transform parent) => Parts.Add<Demo_09_18_athom>("Atom", a =>
        {
            a.gameObject.AddComponent<SphereCollider>();
            a.gameObject.AddComponent<Animation>();
            (a.Explosion, a.NeutronPrefab, a.HideMesh) = (blast, neutron.GetComponent<Demo_09_18_neutron>(), a.gameObject.AddComponent<MeshRenderer>());
            a.transform.position = new Vector3(x, 0, 0);
        }, parent);
        var hit = Atom(0, world);
        var next = Atom(1.5f, null); // the only atom in reach, after the neutrons in the scene's order
        var bullet = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        bullet.transform.position = Vector3.left * 10;
        Player.Frame();
        hit.SendMessage("OnTriggerEnter", bullet.collider);
        Assert.Equal(2, world.GetComponentsInChildren<Demo_09_18_neutron>().Length);
        Player.Frames(2);
        Assert.True(hit.Exploded && !hit.HideMesh.enabled && bullet == null && next.Targeted);
        var flying = Assert.Single(world.GetComponentsInChildren<Demo_09_18_neutron>());
        Assert.Equal(0.04f, flying.transform.position.x, 4);
    }

    [Fact]
    public void TwoTouchingCoresSplitIntoFragmentsAndNeutronsAroundThem()
    {
        var world = new GameObject("World").transform;
        var cores = new[] { 3f, 3.5f }.Select(x =>
        {
            var core = Parts.Child("Core", world, PrimitiveType.Sphere);
            core.transform.position = new Vector3(x, 0, 0);
            var c = core.AddComponent<Demo_09_18_Core>();
            c.worldObject = world;
            return c;
        }).ToArray();
        Player.Frame();
        var pieces = world.Cast<Transform>().Where(t => t.GetComponent<Demo_09_18_Core>() == null).ToList();
        Assert.Equal(8, pieces.Count);
        Assert.All(pieces, p => Assert.InRange(p.position.x, 1.5f, 5f));
        Assert.DoesNotContain(Player.AllObjects(), g => g.transform.parent == null && g.name == "Sphere");
    }
}
