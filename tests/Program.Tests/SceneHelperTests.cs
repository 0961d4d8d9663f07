/*
 * Exercises the scene helper components one theme per test, through the shared Parts, Player and
 * Utils helpers of the SceneTest base. Each test builds GameObjects, sets component fields inside
 * the Parts.Add setup callback, advances frames or seconds, then checks positions, meshes, texts
 * or physics state. Expected values are worked from the inputs set in the same test, so changing
 * an input means recomputing the matching assertion.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene helpers, by theme.
public class SceneHelperTests : SceneTest
{
    /// <summary>
    /// Makes a bare GameObject placed at a world position and returns its transform, for use as
    /// targets and reference points.
    /// </summary>
    static Transform At(string name, Vector3 position)
    {
        var t = new GameObject(name).transform;
        t.position = position;
        return t;
    }

    [Fact]
    public void ArrowAndTransformHelpersJoinBindMirrorAndPlace()
    {
        var cam = Parts.MainCamera();
        var arrow = Parts.Add<ArrowSetPosition>("Arrow", a =>
        {
            (a.StartPos, a.EndPos) = (Parts.Child("Start", a.transform).transform, Parts.Child("End", a.transform).transform);
            a.EndPos.localPosition = Vector3.up;
        });
        // The arrow runs from (1,0,0) to (1,0,2), so its up axis should end up along +z and its
        // end point at (1,0,2).
        arrow.SetNewPosition(new Vector3(1, 0, 0), new Vector3(1, 0, 2));
        var label = Parts.Add<LocateNearArrow>("Label", l => (l.arrow, l.RateAtEndPos, l.additionalOffset) = (arrow, 0.25f, Vector3.up));
        // With calculateOffsetOnStart, the Cap-minus-Marker offset (1,-1,0) is captured at start,
        // so moving Marker to (1,2,0) should carry Cap to (2,1,0).
        var bind = Parts.Add<BindTransform>("Bind", b => (b.target, b.withBind, b.calculateOffsetOnStart) = (At("Cap", new Vector3(2, 0, 0)), At("Marker", new Vector3(1, 1, 0)), true));
        var mirror = Parts.Add<SymmetricBind>("Mirror", m => (m.SymmetryPoint, m.Target) = (At("O", new Vector3(1, 0, 0)), At("T", new Vector3(2, 2, 0))));
        var corner = Parts.Add<SetAtScreenPosition>("Corner", s => (s.Left, s.Bottom, s.HorizIndent, s.VerticIndent, s.distance) = (true, false, 100, 50, 5));
        var spin = Parts.Add<RelativeRotator>("Spin", r => (r.a, r.degreeAtTime) = (Vector3.up, 3));
        Player.Frame();
        bind.withBind.position += Vector3.up;
        mirror.Target.position = new Vector3(3, 2, 0);
        Player.Frames(9);
        Parts.Near(Vector3.forward, arrow.transform.up);
        Parts.Near(new Vector3(1, 0, 2), arrow.EndPos.position);
        // A quarter of the way along the arrow is (1,0,0.5); the up offset then gives (1,1,0.5).
        Parts.Near(new Vector3(1, 1, 0.5f), label.transform.position);
        Parts.Near(new Vector3(2, 1, 0), bind.target.position);
        // The mirror reflects T through O: 2*(1,0,0) - (3,2,0) = (-1,-2,0).
        Parts.Near(new Vector3(-1, -2, 0), mirror.transform.position);
        // Left and not Bottom put the point 100 in from the left and 50 down from 720, at depth 5.
        Parts.Near(new Vector3(100, 720 - 50, 5), cam.WorldToScreenPoint(corner.transform.position));
        // One frame plus nine, at 3 degrees each, gives 30 degrees about y.
        Assert.Equal(30f, spin.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void LineHelpersDrawANewLineBetweenTheirTwoPoints()
    {
        var two = Parts.Add<TwoPointsLineRenderer>("Two", l => (l.pointA, l.pointB) = (At("A", Vector3.up), At("B", Vector3.right)));
        var bind = Parts.Add<BindDotLineRenderer>("Bind", l =>
        {
            l.gameObject.AddComponent<LineRenderer>();
            (l.p1, l.p2) = (At("P1", Vector3.zero), At("P2", Vector3.forward));
        });
        Player.Frames(2);
        // Only the BindDotLineRenderer was given a LineRenderer, so the first check needs
        // TwoPointsLineRenderer to supply its own.
        LineRenderer line = two.GetComponent<LineRenderer>(), bound = bind.GetComponent<LineRenderer>();
        Assert.Equal(new[] { Vector3.up, Vector3.right }, new[] { line.GetPosition(0), line.GetPosition(1) });
        Assert.Equal(new[] { Vector3.zero, Vector3.forward }, new[] { bound.GetPosition(0), bound.GetPosition(1) });
    }

    [Fact]
    public void AnimationHelpersSwingPlayAndEmit()
    {
        var arrow = Parts.Add<AnimationArrow>("Arrow", a => a.transform.localPosition = new Vector3(0, 2.2f, 0));
        var speed = Parts.Add<AnimationSpeed>("Speed", s =>
        {
            Parts.Clip(s.gameObject, "fall", 2f);
            (s.applyToAnimation, s.animationSpeed, s.inversePlayBack) = (new[] { "fall" }, 2f, true);
        });
        var em = Parts.Add<EmissionController>("Em", e => e.gameObject.AddComponent<ParticleSystem>());
        Player.Frame();
        // The 2-second clip at speed 2 with inverse playback should start at its end time, running
        // at -2.
        Assert.Equal((2f, -2f), (speed.animation["fall"].time, speed.animation["fall"].speed));
        em.SendMessage("Em", 5);
        Assert.Equal(5, em.particleSystem.particleCount);
        (speed.destroyOnFinish, speed.inversePlayBack) = (true, false);
        Player.Frame();
        Assert.True(speed == null);

        // Tracks the arrow's lowest and highest y over 120 frames; it starts at 2.2 and should
        // swing between about 1.92 and 2.61.
        float min = 9, max = 0;
        for (var i = 0; i < 120; i++)
        {
            Player.Frame();
            (min, max) = (Math.Min(min, arrow.transform.localPosition.y), Math.Max(max, arrow.transform.localPosition.y));
        }
        Assert.Equal(1.92, min, 0.016);
        Assert.Equal(2.61, max, 0.016);

        Parts.MainCamera();
        var door = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Parts.Clip(door, "Take 001");
        door.AddComponent<MouseDragScript>();
        // Placing the mouse over the cube should start the door clip forward; moving it away
        // should reverse it.
        Input.mousePosition = Camera.main.WorldToScreenPoint(door.transform.position);
        Player.Frames(3);
        Assert.True(door.animation.IsPlaying("Take 001") && door.animation["Take 001"].speed == 1);
        Input.mousePosition = Vector3.zero;
        Player.Frame();
        Assert.Equal(-1f, door.animation["Take 001"].speed);
    }

    [Fact]
    public void LookHelpersSetLightsMeshesAndTexts()
    {
        var lamp = Parts.Add<AddPointLightPrefab>("Lamp");
        var shell = new GameObject("Shell");
        // The shell stays inactive until its mesh and fields are set, so its components start up
        // with those values in place.
        shell.SetActive(false);
        shell.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, normals = new[] { Vector3.back, Vector3.back, Vector3.back }, triangles = new[] { 0, 1, 2 }, colors = new Color[3] };
        shell.AddComponent<ReverseNormals>();
        var heat = shell.AddComponent<VertextColor>();
        (heat.target, heat.min, heat.max) = (At("Hot", Vector3.zero), 0, 2);
        shell.SetActive(true);
        var body = Parts.Add<L07_10_CombineMesh>("Body", c =>
        {
            foreach (var x in new[] { 1f, 3f })
                Parts.Child("Part", c.transform).AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(x, 0, 0), Vector3.up }, triangles = new int[0] };
        });
        var counter = Parts.Add<L0704_TextWithShadowCounter>("Count", u => { u.gameObject.AddComponent<TextMesh>(); u.Shadow = Parts.Child("Shadow", u.transform).AddComponent<TextMesh>(); });
        Player.Frame();
        Assert.NotNull(lamp.transform.Find("ObjectLight").GetComponent<Light>());
        var mesh = shell.GetComponent<MeshFilter>().mesh;
        Parts.Near(Vector3.forward, mesh.normals[0]);
        // Reversing normals flips back to forward and swaps the first two indices of each
        // triangle, turning 0,1,2 into 1,0,2.
        Assert.Equal(new[] { 1, 0, 2 }, mesh.triangles);
        // Red follows distance to Hot between min 0 and max 2: vertices at distance 0, 1 and 1
        // give 0, 0.5 and 0.5.
        Assert.Equal(new[] { 0f, 0.5f, 0.5f }, mesh.colors.Select(c => c.r));
        // Combining appends each child's vertices in child order, and the children are then
        // deactivated while the body stays active.
        Assert.Equal(new[] { new Vector3(1, 0, 0), Vector3.up, new Vector3(3, 0, 0), Vector3.up }, body.GetComponent<MeshFilter>().mesh.vertices);
        Assert.True(body.gameObject.activeSelf && body.transform.Cast<Transform>().All(t => !t.gameObject.activeSelf));
        counter.SetCount(100);
        Parts.Seconds(0.2f);
        // Partway through counting to 100, the shadow text should hold an intermediate number.
        Assert.InRange(int.Parse(counter.Shadow.text), 50, 52);
        counter.SetTextWithCounting(10, "done");
        Parts.Seconds(3.1f);
        Assert.Equal(("done", "done"), (counter.GetComponent<TextMesh>().text, counter.Shadow.text));
    }

    [Fact]
    public void HelpersAwayFromTheOriginFaceTheCameraColourAPlainMeshAndKeepTheirCombinedMesh()
    {
        Parts.MainCamera();
        var face = Parts.Add<LookaAtCamera>("Face", l => l.transform.position = new Vector3(3, 0, 0));
        var plain = new GameObject("Plain");
        plain.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
        var heat = plain.AddComponent<VertextColor>();
        (heat.target, heat.max) = (At("Hot", Vector3.zero), 2);
        var body = Parts.Add<L07_10_CombineMesh>("Body", c =>
        {
            Parts.Child("Part", c.transform).AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.right, Vector3.up }, triangles = new int[0] };
            c.transform.position = new Vector3(0, 0, 5);
        });
        Player.Frame();
        Parts.Near(new Vector3(3, 0, 10).normalized, face.transform.forward); // its back to the camera, as at the origin
        // This mesh has no colours of its own and min is left at its default, yet it yields the
        // same reds, so VertextColor must create the colour array.
        Assert.Equal(new[] { 0f, 0.5f, 0.5f }, plain.GetComponent<MeshFilter>().mesh.colors.Select(c => c.r));
        // The body sits at z=5, but the combined vertices stay unshifted.
        Assert.Equal(new[] { Vector3.right, Vector3.up }, body.GetComponent<MeshFilter>().mesh.vertices);
        body.ReCreate = true;
        Player.Frame();
        // Recombining with the children already inactive keeps the same two vertices rather than
        // losing or doubling them.
        Assert.Equal(new[] { Vector3.right, Vector3.up }, body.GetComponent<MeshFilter>().mesh.vertices);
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
        // Collisions should be ignored both between the rig's own collider and a child and between
        // the two children.
        Assert.True(Physics.GetIgnoreCollision(rig.collider, parts[1].collider) && Physics.GetIgnoreCollision(parts[0].collider, parts[1].collider));
        Assert.False(rig.rigidbody.isKinematic);
        Parts.Seconds(0.6f);
        // After 0.5 seconds the body turns kinematic and the timer component removes itself.
        Assert.True(rig.rigidbody.isKinematic && settle == null);

        var spin = rig.AddComponent<RelativeRotator>();
        (spin.a, spin.degreeAtTime, spin.local) = (Vector3.right, 4, true);
        // Copies the rotator's field values onto the sphere child, and the check covers all three
        // that were set.
        var copy = (RelativeRotator)Utils.CopyComponent(spin, parts[0]);
        Assert.Equal((Vector3.right, 4f, true), (copy.a, copy.degreeAtTime, copy.local));
    }
}
