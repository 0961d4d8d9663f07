using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J41: the scene helpers, by theme.
public class SceneHelperTests : SceneTest
{
    static Transform At(string name, Vector3 position)
    {
        var t = new GameObject(name).transform;
        t.position = position;
        return t;
    }

    [Fact]
    public void ArrowsAndLinesJoinTheirPoints()
    {
        var arrow = Parts.Add<ArrowSetPosition>("Arrow", a =>
        {
            a.StartPos = Parts.Child("Start", a.transform).transform;
            a.EndPos = Parts.Child("End", a.transform).transform;
            a.EndPos.localPosition = Vector3.up;
        });
        arrow.SetNewPosition(new Vector3(1, 0, 0), new Vector3(1, 0, 2));
        Parts.Near(Vector3.forward, arrow.transform.up);
        Parts.Near(new Vector3(1, 0, 2), arrow.EndPos.position);

        var label = new GameObject("Label").AddComponent<LocateNearArrow>();
        (label.arrow, label.RateAtEndPos, label.additionalOffset) = (arrow, 0.25f, Vector3.up);
        var look = new GameObject("Look").AddComponent<LookAtArrow>();
        (look.CentrDot, look.ViewDot, look.EndArrow) = (At("C", Vector3.one).gameObject, At("V", new Vector3(1, 1, 5)).gameObject, new GameObject("Tip"));
        var line = new GameObject("Line", typeof(LineRenderer)).AddComponent<BindDotLineRenderer>();
        (line.p1, line.p2) = (look.CentrDot.transform, look.ViewDot.transform);
        var line2 = new GameObject("Line2", typeof(LineRenderer)).AddComponent<TwoPointsLineRenderer>();
        (line2.pointA, line2.pointB) = (look.ViewDot.transform, look.CentrDot.transform);
        foreach (var r in new Component[] { line, line2 }) r.GetComponent<LineRenderer>().SetVertexCount(2); // as the scene's line has it
        Player.Frame();
        Parts.Near(new Vector3(1, 1, 0.5f), label.transform.position);
        Parts.Near(Vector3.one, look.transform.position);
        Parts.Near(Vector3.forward, look.transform.forward);
        Parts.Near(new Vector3(1, 1, 5), look.EndArrow.transform.position);
        Assert.Equal((Vector3.one, new Vector3(1, 1, 5)), (line.GetComponent<LineRenderer>().GetPosition(0), line.GetComponent<LineRenderer>().GetPosition(1)));
        Assert.Equal(new Vector3(1, 1, 5), line2.GetComponent<LineRenderer>().GetPosition(0));
    }

    [Fact]
    public void TransformHelpersFollowBindMirrorAimAndTurn()
    {
        var cam = Parts.MainCamera();
        var bind = Parts.Add<BindTransform>("Bind", b =>
        {
            (b.target, b.withBind) = (At("Cap", new Vector3(2, 0, 0)), At("Marker", new Vector3(1, 1, 0)));
            b.calculateOffsetOnStart = true;
        });
        var mirror = Parts.Add<SymmetricBind>("Mirror", m => (m.SymmetryPoint, m.Target) = (At("O", new Vector3(1, 0, 0)), At("T", new Vector3(2, 2, 0))));
        var aim = Parts.Add<GuidanceSystem>("Gun", g => g.AimObject = At("Aim", new Vector3(0, 3, 0)).gameObject);
        var face = Parts.Add<LookaAtCamera>("Face", f => f.additionalRotation = new Vector3(90, 0, 0));
        var corner = Parts.Add<SetAtScreenPosition>("Corner", s => (s.Left, s.Bottom, s.HorizIndent, s.VerticIndent, s.distance) = (true, false, 100, 50, 5));
        var spin = Parts.Add<RelativeRotator>("Spin", r => (r.a, r.degreeAtTime) = (Vector3.up, 3));
        var knob = Parts.Add<ChangeTransformDelegate>("Knob");
        var turns = 0f;
        knob.onLocalRotationChange = (init, now) => turns = Quaternion.Angle(init, now);
        Player.Frame();
        bind.withBind.position += Vector3.up;
        knob.transform.Rotate(0, 0, 30);
        mirror.Target.position = new Vector3(3, 2, 0);
        Player.Frames(9);
        Parts.Near(new Vector3(2, 1, 0), bind.target.position);
        Parts.Near(new Vector3(-1, -2, 0), mirror.transform.position);
        Parts.Near(Vector3.up, aim.transform.forward);
        Parts.Near((Quaternion.LookRotation(Vector3.forward) * Quaternion.Euler(90, 0, 0)) * Vector3.forward, face.transform.forward);
        Parts.Near(new Vector3(100, 720 - 50, 5), cam.WorldToScreenPoint(corner.transform.position));
        Assert.Equal(30f, spin.transform.eulerAngles.y, 3);
        Assert.Equal(30f, turns, 3);
    }

    [Fact]
    public void AnimationHelpersPlayStopAndSwingTheirObjects()
    {
        var arrow = Parts.Add<AnimationArrow>("Arrow", a => a.transform.localPosition = new Vector3(0, 2.2f, 0));
        var arrow2 = Parts.Add<AnimationArrow2>("Arrow2", a => a.transform.localPosition = new Vector3(0, 0.25f, 0));
        var frame = Parts.Add<AnimationFrame>("Frame", f => { Parts.Clip(f.gameObject, "open", 2f); (f.animation, f.time) = ("open", 1.5f); });
        var speed = Parts.Add<AnimationSpeed>("Speed", s =>
        {
            Parts.Clip(s.gameObject, "fall", 2f);
            (s.applyToAnimation, s.animationSpeed, s.inversePlayBack) = (new[] { "fall" }, 2f, true);
        });
        var loop = Parts.Add<StartAnimation>("Loop", s => Parts.Clip(s.gameObject, "spin"));
        var still = Parts.Add<StopStartAnimation>("Still", s => Parts.Clip(s.gameObject, "spin").Play());
        var rnd = Parts.Add<RandomRot>("Rnd", r => Parts.Clip(Parts.Child("Model", r.transform), "Take 001", 2f));
        var fx = Parts.Add<RestartParticle>("Fx", r => r.s = new[] { r.gameObject.AddComponent<ParticleSystem>() });
        var em = Parts.Add<EmissionController>("Em", e => e.gameObject.AddComponent<ParticleSystem>());
        fx.s[0].Emit(7);
        fx.s[0].Stop();
        Player.Frame();
        Assert.True(frame.gameObject.animation.IsPlaying("open") && frame.gameObject.animation["open"].time >= 1.5f);
        Assert.Equal((2f, 2f), (speed.animation["fall"].time, speed.animation["fall"].speed));
        Assert.True(loop.animation.isPlaying && loop.animation.wrapMode == WrapMode.Loop);
        Assert.False(still.animation.isPlaying);
        Assert.InRange(rnd.GetComponentInChildren<Animation>()["Take 001"].time, 0f, 2f);
        fx.SendMessage("RestartPS");
        em.SendMessage("Em", 5);
        Assert.Equal((0, true, 5), (fx.s[0].particleCount, fx.s[0].isPlaying, em.particleSystem.particleCount));

        speed.destroyOnFinish = true;
        speed.inversePlayBack = false;
        Player.Frame();
        Assert.True(speed == null);

        float min = 9, max = 0, min2 = 9, max2 = 0;
        for (var i = 0; i < 200; i++)
        {
            Player.Frame();
            (min, max) = (Math.Min(min, arrow.transform.localPosition.y), Math.Max(max, arrow.transform.localPosition.y));
            (min2, max2) = (Math.Min(min2, arrow2.transform.localPosition.y), Math.Max(max2, arrow2.transform.localPosition.y));
        }
        Assert.Equal(1.92, min, 0.016);
        Assert.Equal(2.61, max, 0.016);
        Assert.Equal(0.229, min2, 0.003);
        Assert.Equal(0.321, max2, 0.003);

        Parts.MainCamera();
        var door = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Parts.Clip(door, "Take 001");
        door.AddComponent<MouseDragScript>();
        Input.mousePosition = Camera.main.WorldToScreenPoint(door.transform.position);
        Player.Frames(3);
        Assert.True(door.animation.IsPlaying("Take 001") && door.animation["Take 001"].speed == 1);
        Input.mousePosition = Vector3.zero;
        Player.Frame();
        Assert.Equal(-1f, door.animation["Take 001"].speed);
    }

    [Fact]
    public void LookHelpersSetLightsMaterialsMeshesAndTexts()
    {
        var lamp = Parts.Add<AddPointLightPrefab>("Lamp");
        var font = Parts.Add<NewMaterialFont>("Font", f => { f.gameObject.AddComponent<MeshRenderer>(); (f.shader, f.color) = (Shader.Find("GUI/Text Shader"), Color.red); });
        var belt = Parts.Add<moveTexture>("Belt", m => { m.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")); m.speeduplayer = -2; });
        var shell = new GameObject("Shell");
        shell.SetActive(false);
        shell.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, normals = new[] { Vector3.back, Vector3.back, Vector3.back }, triangles = new[] { 0, 1, 2 } };
        shell.AddComponent<ReverseNormals>();
        var heat = shell.AddComponent<VertextColor>();
        shell.GetComponent<MeshFilter>().mesh.colors = new Color[3];
        (heat.target, heat.min, heat.max) = (At("Hot", new Vector3(0, 0, 0)), 0, 2);
        shell.SetActive(true);
        var body = Parts.Add<L07_10_CombineMesh>("Body", c =>
        {
            foreach (var x in new[] { 1f, 3f })
                Parts.Child("Part", c.transform).AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(x, 0, 0), Vector3.up }, triangles = new int[0] };
        });
        var depth = Parts.Add<DepthSetter>("Depth", d => (d.widget, d.depth) = (d.gameObject.AddComponent<UISprite>(), 7));
        var text = Parts.Add<UpdateShadowText>("Text", u => { u.gameObject.AddComponent<TextMesh>().text = "A"; u.Shadow = Parts.Child("Shadow", u.transform).AddComponent<TextMesh>(); });
        var counter = Parts.Add<L0704_TextWithShadowCounter>("Count", u => { u.gameObject.AddComponent<TextMesh>(); u.Shadow = Parts.Child("Shadow", u.transform).AddComponent<TextMesh>(); });
        Player.Frame();
        Assert.NotNull(lamp.transform.Find("ObjectLight").GetComponent<Light>());
        Assert.Equal(Color.red, font.renderer.material.color);
        Assert.Equal(new Vector2(-2 * Time.time, 0), belt.renderer.material.GetTextureOffset("_MainTex"));
        var mesh = shell.GetComponent<MeshFilter>().mesh;
        Parts.Near(Vector3.forward, mesh.normals[0]);
        Assert.Equal(new[] { 1, 0, 2 }, mesh.triangles);
        Assert.Equal(new[] { 0f, 0.5f, 0.5f }, mesh.colors.Select(c => c.r));
        Assert.Equal(new[] { new Vector3(1, 0, 0), Vector3.up, new Vector3(3, 0, 0), Vector3.up }, body.GetComponent<MeshFilter>().mesh.vertices);
        Assert.True(body.gameObject.activeSelf && body.transform.Cast<Transform>().All(t => !t.gameObject.activeSelf));
        Assert.Equal(7, depth.widget.depth);
        text.GetComponent<TextMesh>().text = "B";
        counter.SetCount(100);
        Parts.Seconds(0.2f);
        Assert.Equal("B", text.Shadow.text);
        Assert.InRange(int.Parse(counter.Shadow.text), 50, 52);
        counter.SetTextWithCounting(10, "done");
        Parts.Seconds(3.1f);
        Assert.Equal(("done", "done"), (counter.GetComponent<TextMesh>().text, counter.Shadow.text));
    }

    [Fact]
    public void PhysicsHelpersAndCopyComponentSetTheirBodies()
    {
        var rig = new GameObject("Rig", typeof(BoxCollider), typeof(Rigidbody));
        var parts = new[] { Parts.Child("A", rig.transform, PrimitiveType.Sphere), Parts.Child("B", rig.transform, PrimitiveType.Cube) };
        rig.AddComponent<IgnoreInternalCollisions>();
        var settle = rig.AddComponent<SetKinematicAfterTime>();
        settle.TimeToSet = 0.5f;
        Player.Frame();
        Assert.True(Physics.GetIgnoreCollision(rig.collider, parts[1].collider) && Physics.GetIgnoreCollision(parts[0].collider, parts[1].collider));
        Assert.False(rig.rigidbody.isKinematic);
        Parts.Seconds(0.6f);
        Assert.True(rig.rigidbody.isKinematic && settle == null);

        var spin = rig.AddComponent<RelativeRotator>();
        (spin.a, spin.degreeAtTime, spin.local) = (Vector3.right, 4, true);
        var copy = (RelativeRotator)Utils.CopyComponent(spin, parts[0]);
        Assert.Equal((Vector3.right, 4f, true), (copy.a, copy.degreeAtTime, copy.local));
        Assert.Same(copy, parts[0].GetComponent<RelativeRotator>());
    }
}
