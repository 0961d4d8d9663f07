// L0705 volume and sizes: the body lowered into the measuring cylinder, and the dimension lines.
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class MeasuringTests : SceneTest
{
    /// <summary>
    /// Child passes straight to WeighingTests.Child, so this class and WeighingTests build their
    /// object trees the same way.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 localPosition = default(Vector3))
    {
        return WeighingTests.Child(parent, name, localPosition);
    }

    /// <summary>
    /// Positions are compared within 0.001 world units, because lerped and reparented transforms
    /// rarely match exactly; on failure the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void TheBodyGoesDownIntoTheCylinderAndTheWaterRisesByItsVolume()
    {
        // The cylinder hangs under a "Table" object. Its water is an Animation clip of length
        // 3.35, and the test reads the clip's "Take 001" time as the water level.
        GameObject cylinder = Child(new GameObject("Table"), "Menzurka");
        Animation water = WeighingTests.Clip(cylinder, 3.35f);
        MeasurementVolume measurement = cylinder.AddComponent<MeasurementVolume>();
        // Up sits 10 above the cylinder's origin and the water surface 5 above it. The body must
        // first be brought over Up and then lowered down past WaterLevel.
        measurement.Up = Child(cylinder, "Up", new Vector3(0, 10, 0)).transform;
        measurement.Down = Child(cylinder, "Down").transform;
        measurement.WaterLevel = Child(cylinder, "WaterLevel", new Vector3(0, 5, 0)).transform;
        // The stand is moved and turned 90 degrees about y, so the body's world pose differs from
        // its local one. Taking the body back must restore its parent and its world position.
        GameObject stand = new GameObject("Stand");
        stand.transform.position = new Vector3(6, 0, 0);
        stand.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject body = Child(stand, "Cube", new Vector3(1, 0.5f, 0));
        ObjectOfVolumeMeasurement subject = body.AddComponent<ObjectOfVolumeMeasurement>();
        // The body is 1 tall, from Down at -0.5 to Up at +0.5. Its Down point is what the
        // measurement lines up with the cylinder's Up.
        subject.Up = Child(body, "Up", new Vector3(0, 0.5f, 0)).transform;
        subject.Down = Child(body, "Down", new Vector3(0, -0.5f, 0)).transform;
        subject.Volume = 20f;
        Vector3 stoodAt = body.transform.position;

        PlayMakerFSM logic = RunFsm("Logic", f =>
        {
            // MEASURED leaves Measure when the water animation ends. DONE from Measure or from
            // Measured goes to Complete, which takes the body back. AGAIN starts a new measurement
            // from Complete.
            f.AddState("Measure", new L0705_MeasureVolume
            {
                SubjectOfMeasure = new FsmGameObject { Value = cylinder },
                ObjectOfMeasure = new FsmGameObject { Value = body },
                OnAnimationFinishEvent = new FsmEvent("MEASURED")
            }).AddTransition("MEASURED", "Measured").AddTransition("DONE", "Complete");
            f.AddState("Measured").AddTransition("DONE", "Complete");
            f.AddState("Complete", new L0705_CompleteMeasureVolume { SubjectOfMeasure = new FsmGameObject { Value = cylinder } }).AddTransition("AGAIN", "Measure");
        });
        // above is the cylinder's Up at (0,10,0) raised by 0.5, the centre height at which the
        // body's Down point meets Up. RunFsm's first frame of 0.02 s is 4% of a 0.5 s flight, so
        // the body is 0.04 of the way from its stand.
        Vector3 above = new Vector3(0, 10.5f, 0);
        Near(Vector3.Lerp(stoodAt, above, 0.02f / 0.5f), body.transform.position);

        // After 24 more frames the flight is over, and the body's bottom rests exactly on the
        // cylinder's Up point.
        Player.Frames(24);
        Near(measurement.Up.position, subject.Down.position);
        Player.Frames(55, 0.1f);
        // immersed is the depth of the body's bottom below the surface, as a share of its height
        // of 1. The clip time checked below is 50 plus immersed times the Volume of 20, over 98.5,
        // times the clip length 3.35. So halfway down at depth 0.5 gives 60/98.5 of 3.35.
        float immersed = measurement.WaterLevel.position.y - subject.Down.position.y;
        Assert.InRange(immersed, 0.1f, 0.9f);
        Assert.Equal((50f + immersed * 20f) / 98.5f * 3.35f, water["Take 001"].time, 3);
        Assert.Equal("Measure", logic.ActiveStateName);

        // Once the body is wholly under, the clip stops at 70/98.5 of its length, which is 50 plus
        // the full Volume of 20. The animation's end then sends MEASURED.
        Player.Frames(10, 0.1f);
        Assert.Equal("Measured", logic.ActiveStateName);
        Assert.Equal(70f / 98.5f * 3.35f, water["Take 001"].time, 3);

        // DONE puts the body back under its stand at its first world position. It also returns the
        // water to 50/98.5 of the clip.
        logic.SendEvent("DONE");
        Player.Frames(5);
        Assert.Same(stand.transform, body.transform.parent);
        Near(stoodAt, body.transform.position);
        Assert.Equal(50f / 98.5f * 3.35f, water["Take 001"].time, 3);

        // Taken out on its way down: the water stays at the volume without the body.
        logic.SendEvent("AGAIN");
        // 24 frames finish the flight, then 30 frames of 0.1 s leave the body partly lowered when
        // DONE arrives.
        Player.Frames(24);
        Player.Frames(30, 0.1f);
        logic.SendEvent("DONE");
        // 100 frames of 0.1 s are more than any remaining descent would need. The body ending at
        // stoodAt shows that the lowering stopped at DONE.
        Player.Frames(100, 0.1f);
        Near(stoodAt, body.transform.position);
        Assert.Equal(50f / 98.5f * 3.35f, water["Take 001"].time, 3);

        // Taken out in its flight over the cylinder: no move of that measurement runs on.
        logic.SendEvent("AGAIN");
        // Eight frames are 0.16 s, inside the 0.5 s flight towards the cylinder. The 150 frames
        // that follow show that neither the flight nor the lowering carries on after DONE.
        Player.Frames(8);
        logic.SendEvent("DONE");
        Player.Frames(150, 0.1f);
        Assert.Same(stand.transform, body.transform.parent);
        Near(stoodAt, body.transform.position);
        Assert.Equal(50f / 98.5f * 3.35f, water["Take 001"].time, 3);
    }

    /// <summary>
    /// The marker pose here is set directly by the test: Position is writable, the rotation is
    /// identity and the marker always reports itself detected.
    /// </summary>
    class HeldMarker : ARManager.IMarkerObjectPosistion
    {
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get { return Quaternion.identity; } }
        public bool IsDetected { get { return true; } }
    }

    /// <summary>
    /// Each arrow original has its StartPos at its origin and its EndPos one unit along x, and it
    /// lives under the inactive prefabs object.
    /// </summary>
    static ArrowSetPosition Arrow(GameObject prefabs, string name)
    {
        GameObject arrow = Child(prefabs, name);
        ArrowSetPosition set = arrow.AddComponent<ArrowSetPosition>();
        set.StartPos = Child(arrow, "StartPos").transform;
        set.EndPos = Child(arrow, "EndPos", new Vector3(1, 0, 0)).transform;
        return set;
    }

    /// The dimensions' task on a marker held by the host, with two sizes to show on the body.
    static MeasurementDimensions MakeDimensions(HeldMarker held, GameObject body)
    {
        // Prefabs is kept inactive, so the stick, arrows and text only serve as originals to copy.
        // The task object also stays inactive until every field is set, so it wakes with all of
        // them filled.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject marker = new GameObject("Marker");
        marker.AddComponent<MarkerObject>().SetSourceOfPositions(held);
        GameObject task = Child(marker, "Dimensions");
        task.SetActive(false);
        MeasurementDimensions dimensions = task.AddComponent<MeasurementDimensions>();
        dimensions.fp = Child(task, "fp").transform;
        // There are two steps. Step 0 puts its point at (2,0,0), with no turn and size 4. Step 1
        // puts it at (0,0,3), turned 90 degrees about y, with size 6. Each flight takes 0.2 s.
        dimensions.sp = new[] { Child(task, "sp0", new Vector3(2, 0, 0)).transform, Child(task, "sp1", new Vector3(0, 0, 3)).transform };
        dimensions.objectToMove = body;
        dimensions.time = new[] { 0.2f, 0.2f };
        dimensions.newRotEuler = new[] { Vector3.zero, new Vector3(0, 90, 0) };
        dimensions.sizes = new[] { 4f, 6f };
        dimensions.stick = Arrow(prefabs, "Stick");
        dimensions.arrow2side = Arrow(prefabs, "Arrow2Side");
        dimensions.arrow2sideInv = Arrow(prefabs, "Arrow2SideInv");
        dimensions.textMesh = Child(prefabs, "Text").AddComponent<TextMesh>();
        dimensions.generatedObjects = new System.Collections.Generic.List<GameObject>();
        task.SetActive(true);
        return dimensions;
    }

    /// <summary>
    /// Next runs one step and sends SHOWN when its animation completes. Shown writes completion
    /// into complete and sizes[1] into size. NEXT runs another step, and DONE clears everything
    /// through Complete.
    /// </summary>
    static PlayMakerFSM RunSteps(MeasurementDimensions dimensions, FsmBool complete, FsmFloat size)
    {
        FsmGameObject task = new FsmGameObject { Value = dimensions.gameObject };
        return RunFsm("Logic", f =>
        {
            f.AddState("Next", new MeasureDimensionControll
            {
                measureDimens = task, currentType = MeasureDimensionControll.ActionsTypes.NextStep, OnAnimationComplete = new FsmEvent("SHOWN")
            }).AddTransition("SHOWN", "Shown");
            f.AddState("Shown",
                new MeasureDimensionControll { measureDimens = task, currentType = MeasureDimensionControll.ActionsTypes.CheckComplete, IsComplete = complete },
                new MeasureDimensionControll { measureDimens = task, currentType = MeasureDimensionControll.ActionsTypes.GetSizes, IndexOfSizes = new FsmInt { Value = 1 }, Storage = size })
                .AddTransition("NEXT", "Next").AddTransition("DONE", "Complete");
            f.AddState("Complete", new MeasureDimensionControll { measureDimens = task, currentType = MeasureDimensionControll.ActionsTypes.Complete });
        });
    }

    [Fact]
    public void EachStepFliesTheBodyInDrawsItsSizeAndTheEndClearsIt()
    {
        HeldMarker held = new HeldMarker();
        GameObject stand = new GameObject("Stand");
        stand.transform.position = new Vector3(-5, 0, 0);
        GameObject body = Child(stand, "Cube", new Vector3(0, 0, 1));
        MeasurementDimensions dimensions = MakeDimensions(held, body);
        MarkerObject marker = dimensions.transform.parent.GetComponent<MarkerObject>();
        FsmBool complete = new FsmBool();
        FsmFloat size = new FsmFloat();

        PlayMakerFSM logic = RunSteps(dimensions, complete, size);
        // While a step animates, the marker stops following the held pose. It is still at the
        // origin after 10 frames, and it takes up the held position again one frame after the FSM
        // reaches Shown.
        Assert.False(marker.UpdatePosition);
        held.Position = new Vector3(0, 0, 1);
        Player.Frames(10);
        Assert.Equal(Vector3.zero, marker.transform.position);
        Assert.Equal("Shown", logic.ActiveStateName);
        // The body has flown onto fp. Each step adds four generated objects, the last being the
        // TextMesh with that step's size. So step 0's "4" is at index 3 and step 1's "6" at index
        // 7.
        Near(dimensions.fp.position, body.transform.position);
        Assert.Equal(4, dimensions.generatedObjects.Count);
        Assert.Equal("4", dimensions.generatedObjects[3].GetComponent<TextMesh>().text);
        Assert.False(complete.Value);
        Player.Frame();
        Assert.Equal(held.Position, marker.transform.position);

        logic.SendEvent("NEXT");
        Player.Frames(11);
        Assert.Equal("Shown", logic.ActiveStateName);
        Assert.Equal("6", dimensions.generatedObjects[7].GetComponent<TextMesh>().text);
        // complete turns true only after the last of the two steps. size holds 6 because GetSizes
        // reads index 1.
        Assert.True(complete.Value);
        Assert.Equal(6f, size.Value);

        // Complete destroys the generated objects and empties the list. It returns the body to its
        // stand at (-5,0,1), which is the stand's (-5,0,0) plus the local (0,0,1).
        logic.SendEvent("DONE");
        Player.Frame();
        Assert.Empty(dimensions.generatedObjects);
        Assert.Empty(dimensions.GetComponentsInChildren<TextMesh>());
        Assert.Same(stand.transform, body.transform.parent);
        Near(new Vector3(-5, 0, 1), body.transform.position);
    }

    [Fact]
    public void AStepPastTheLastLeavesTheMarkerFollowing()
    {
        HeldMarker held = new HeldMarker();
        MeasurementDimensions dimensions = MakeDimensions(held, new GameObject("Cube"));
        PlayMakerFSM logic = RunSteps(dimensions, new FsmBool(), new FsmFloat());
        // Each wait of 11 frames covers the 0.2 s flight plus the frame for SHOWN. The second NEXT
        // asks for a third step of a two-step task, yet the FSM still lands in Shown.
        Player.Frames(11);
        logic.SendEvent("NEXT");
        Player.Frames(11);
        logic.SendEvent("NEXT");
        Player.Frames(11);
        Assert.Equal("Shown", logic.ActiveStateName);

        // After a step past the last, the marker follows the held pose again on the very next
        // frame.
        held.Position = new Vector3(1, 2, 3);
        Player.Frame();
        Assert.Equal(held.Position, dimensions.transform.parent.position);
    }
}
