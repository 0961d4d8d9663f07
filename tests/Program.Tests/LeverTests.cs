// Levers: the second-class lever of L0711 with its dynamometer and chain of weights, the
// first-class lever of L0712 with its two rulers; the lab's objects made as the scenes hold them,
// the pupil's clicks, drags and keys going through the GUI's KeyHandler.
using System.Linq;
using UnityEngine;
using Xunit;

public class LeverTests : SceneTest
{
    /// The lab opened from the main menu: the GUI (with its KeyHandler) up, the work's scene loaded,
    /// the program's camera 1 m before the lever, which stands behind the GUI's colliders (at z = 0).
    static void OpenLab(string work, string scene)
    {
        StartProgram();
        Click(work);
        WaitForLevel(scene);
        Camera.main.transform.position = new Vector3(0.15f, 0, 4);
    }

    static Transform Part(string name, Transform parent, float x = 0, float y = 0, PrimitiveType? shape = null)
    {
        Transform t = Parts.Child(name, parent, shape).transform;
        t.localPosition = new Vector3(x, y, 0);
        t.localRotation = Quaternion.identity;
        return t;
    }

    static BoxCollider Box(GameObject go, float width, float height, float centerY = 0)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 0.002f);
        box.center = new Vector3(0, centerY, 0);
        return box;
    }

    /// The weights resting side by side under the lever's dumbbels, each with its hook below it.
    static BoxCollider[] Weights(Lever lever, int count)
    {
        lever.dumbbels = Part("Dumbbels", lever.transform, 0.1f, -0.3f).gameObject;
        return Enumerable.Range(0, count).Select(i => Box(Parts.Add<LeverWeight>("Weight" + i, w =>
        {
            w.lever = lever;
            w.linkagePoint = Part("Hook", w.transform);
            w.linkagePoint.localPosition = new Vector3(0, 0, -0.04f);
            w.transform.localPosition = new Vector3(0.05f * i, 0, 0);
            w.transform.localRotation = Quaternion.Euler(0, 90, 90);
        }, lever.dumbbels.transform).gameObject, 0.03f, 0.03f)).ToArray();
    }

    /// L0711: the arm turning about the lever's axis with six clutchs 0.08 apart along +x; the
    /// dynamometer (hook at its origin, body 1.38 high above it) on a rail whose +z points to the
    /// axis, standing at the given clutch; the weights under dumbbels.
    static SecondClassLever SecondClass(int weightCount, int dynamoClutch = 5)
    {
        OpenLab("Равновесие рычага второго рода", "L0711");
        return Parts.Add<SecondClassLever>("Lever", lever =>
        {
            lever.transform.position = new Vector3(0, 0, 5);
            lever.arm = Part("Arm", lever.transform);
            GameObject beam = Part("Beam", lever.arm, shape: PrimitiveType.Cube).gameObject;
            Object.DestroyImmediate(beam.collider);
            lever.armLerp = beam.AddComponent<Lerp>();
            lever.clutchs = Enumerable.Range(0, 6).Select(i => Part("Clutch" + i, lever.arm, 0.08f * (i + 1))).ToArray();
            lever.angleOrienteer1 = Part("Axis", lever.transform);
            Transform rail = Part("Rail", lever.transform);
            rail.localRotation = Quaternion.Euler(0, -90, 0);
            lever.dynamometr = Parts.Add<LeverDynamometr>("Dynamometer", d =>
            {
                d.lever = lever;
                d.arrow = Part("Needle", d.transform);
                Box(d.gameObject, 0.04f, 1.38f, 0.69f);
                d.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
                lever.dynamoLerp = d.gameObject.AddComponent<Lerp>();
                lever.dynamoLerp.enabled = false;
                d.transform.localPosition = new Vector3(0, 0, -0.08f * (dynamoClutch + 1));
                d.transform.localRotation = Quaternion.identity;
            }, rail);
            lever.dynamometerPoint = lever.dynamometr.transform;
            lever.weightsColliders = Weights(lever, weightCount);
        });
    }

    /// L0712: the lineage with its center mark and the two rulers (holes 0.073 apart from the center
    /// along x, weights hanging from the ruler's foot) before a board that takes the drags.
    static LeverLineage FirstClass(int weightCount)
    {
        OpenLab("Равновесие рычага первого рода", "L0712");
        FirstClassLever lever = Parts.Add<FirstClassLever>("Lever", l =>
        {
            l.transform.position = new Vector3(0, 0, 5);
            Weights(l, weightCount);
        });
        Box(Part("Board", lever.transform).gameObject, 1, 0.5f).center = new Vector3(0, 0, 0.01f);
        return Parts.Add<LeverLineage>("Lineage", lineage =>
        {
            lineage.transform.localPosition = Vector3.zero;
            lineage.lever = lever;
            lineage.centerArrow = Part("Center", lineage.transform).gameObject;
            lineage.leftArrow = lever.leftArrow = Ruler("LeftRuler", lineage);
            lineage.rightArrow = lever.rightArrow = Ruler("RightRuler", lineage);
            lineage.textLeft = Part("LeftLabel", lineage.transform).gameObject.AddComponent<TextMesh>();
            lineage.textRight = Part("RightLabel", lineage.transform).gameObject.AddComponent<TextMesh>();
        }, lever.transform);
    }

    static LineageArrow Ruler(string name, LeverLineage lineage)
    {
        LineageArrow ruler = Parts.Add<LineageArrow>(name, r => r.lever = lineage.lever, lineage.transform);
        ruler.transform.localPosition = Vector3.zero;
        Box(ruler.gameObject, 0.02f, 0.1f, 0.07f);
        return ruler;
    }

    static LeverWeight Weight(int i) { return GameObject.Find("Weight" + i).GetComponent<LeverWeight>(); }

    /// A click on the weight; then it glides (to the lever or back under dumbbels) and the arm settles.
    static void ClickWeight(int i)
    {
        Parts.Click(Weight(i).gameObject);
        Player.Frames(20);
    }

    /// The pointer pressed on the world point from, moved to to over a frame, and released there.
    static void Drag(Vector3 from, Vector3 to)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(from);
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.mousePosition = Camera.main.WorldToScreenPoint(to);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Mouse0);
        Player.Frames(2);
    }

    static Vector3 Grip(LeverDynamometr d) { return d.transform.position + new Vector3(0, 0.69f, 0); }

    static Vector3 Foot(LineageArrow ruler) { return ruler.collider.bounds.center; }

    static void Equal(float expected, float actual) { Assert.True(Mathf.Abs(expected - actual) < 1e-4f, "expected " + expected + ", got " + actual); }

    [Fact]
    public void SecondClassLeverIsBalancedByTheDynamometer()
    {
        SecondClassLever lever = SecondClass(2);
        Player.Frames(2);

        ClickWeight(0);
        Assert.Equal("chain", Weight(0).transform.parent.name);
        Assert.True(lever.CurrentAngle < lever.MIN_ARM_ROTATE_ANGLE, "the loaded arm falls to its stop: " + lever.CurrentAngle);
        Assert.False(lever.IsEquilibrium);
        int balanced = 0;
        lever.OnBalanced += () => balanced++;
        Equal(1f / 6, lever.dynamometr.ForceValue);

        Parts.Key(KeyCode.RightArrow);
        Assert.Equal(1, lever.GetChainPosition());
        Equal(2f / 6, lever.dynamometr.ForceValue);

        // Dragged straight up to the axis' height, the dynamometer hooks onto the fourth clutch and
        // levels the arm.
        Drag(Grip(lever.dynamometr), new Vector3(Grip(lever.dynamometr).x, 0.69f, 5));
        Assert.Equal(1, balanced);
        Assert.True(lever.IsEquilibrium);
        Equal(0.2f, lever.GetDynamoLenght());
        Equal(2f / 4, lever.dynamometr.ForceValue);
        Parts.Near(new Vector3(0, 0, 270 + 18 * 0.5f), lever.dynamometr.arrow.localEulerAngles);
        lever.SaveMeasurement();
        Assert.True(lever.CheckExistCurrentMeasurement());

        Parts.Key(KeyCode.Tab);
        Assert.Equal(SecondClassLever.WorkState.Dynamo, lever.workState);
        Assert.False(lever.armLerp.enabled);
        Assert.Equal(lever.armLerp.startColor, lever.armLerp.renderer.material.color);
        Player.Frame();
        Assert.NotEqual(lever.dynamoLerp.startColor, lever.dynamoLerp.renderer.material.color);

        Parts.Key(KeyCode.RightArrow);
        Assert.Equal(1, lever.GetChainPosition());
        Equal(0.25f, lever.GetDynamoLenght());
        Equal(2f / 5, lever.dynamometr.ForceValue);
        Assert.False(lever.CheckExistCurrentMeasurement());
    }

    /// The reading is the chain's moment over the dynamometer's arm; the chain steps no further out
    /// than the dynamometer's clutch.
    [Theory]
    [InlineData(3, 0, 5, 3f / 6)]
    [InlineData(2, 2, 3, 6f / 4)]
    [InlineData(3, 4, 2, 3f)]
    public void ReadingFollowsTheMomentBalance(int weights, int steps, int dynamoClutch, float reading)
    {
        SecondClassLever lever = SecondClass(weights, dynamoClutch);
        Player.Frames(2);
        for (int i = 0; i < weights; i++) ClickWeight(i);
        for (int i = 0; i < steps; i++) Parts.Key(KeyCode.RightArrow);
        Equal(reading, lever.dynamometr.ForceValue);
        Equal(reading * (dynamoClutch + 1) * Lever.LENGH_OF_ONE_SEGMENT, lever.GetShoulderNewtons());
    }

    [Fact]
    public void DynamometerStopsAtTheAngleLimits()
    {
        SecondClassLever lever = SecondClass(1);
        Player.Frames(2);
        ClickWeight(0);
        Parts.Key(KeyCode.Tab);
        float fallen = lever.CurrentAngle;
        Parts.Key(KeyCode.DownArrow);
        Parts.Key(KeyCode.LeftArrow);
        Assert.Equal(fallen, lever.CurrentAngle);
        Equal(0.3f, lever.GetDynamoLenght());

        for (int i = 0; i < 20; i++) Parts.Key(KeyCode.UpArrow);
        float raised = lever.CurrentAngle;
        Assert.InRange(raised, lever.MAX_ARM_ROTATE_ANGLE, lever.MAX_ARM_ROTATE_ANGLE + 8);
        Parts.Key(KeyCode.LeftArrow);
        Assert.Equal(raised, lever.CurrentAngle);
        Parts.Key(KeyCode.DownArrow);
        Assert.True(lever.CurrentAngle < raised);
    }

    [Fact]
    public void ClickedWeightGoesBackWithThoseBelowIt()
    {
        SecondClassLever lever = SecondClass(3);
        Player.Frames(2);
        for (int i = 0; i < 3; i++) ClickWeight(i);
        Vector3 hook = Weight(0).linkagePoint.position;
        Parts.Near(hook, Weight(1).transform.position);

        ClickWeight(1);
        Assert.Equal("chain", Weight(0).transform.parent.name);
        foreach (int i in new[] { 1, 2 })
        {
            Assert.Same(lever.dumbbels.transform, Weight(i).transform.parent);
            Parts.Near(new Vector3(0.05f * i, 0, 0), Weight(i).transform.localPosition);
        }
        Equal(1f / 6, lever.dynamometr.ForceValue);

        ClickWeight(0);
        Assert.Null(GameObject.Find("chain"));
        Assert.Equal(0, lever.dynamometr.ForceValue);
        ClickWeight(2);
        Parts.Near(lever.clutchs[0].TransformPoint(new Vector3(0, -0.04f, 0)), Weight(2).transform.position);
    }

    /// Left at the first clutch keeps the chain there, and the arm loaded during the step still
    /// falls to its stop.
    [Fact]
    public void ChainStepsNoLowerThanTheFirstClutch()
    {
        SecondClassLever lever = SecondClass(1);
        Player.Frames(2);
        Parts.Click(Weight(0).gameObject);
        Player.Frames(9);
        Assert.Equal("chain", Weight(0).transform.parent.name);
        Assert.True(lever.CurrentAngle > lever.MIN_ARM_ROTATE_ANGLE, "the arm has fallen already");
        Parts.Key(KeyCode.LeftArrow);
        Assert.Equal(0, lever.GetChainPosition());
        Player.Frames(10);
        Assert.True(lever.CurrentAngle < lever.MIN_ARM_ROTATE_ANGLE, "the arm stopped at " + lever.CurrentAngle);
    }

    [Fact]
    public void RulerSetsItsArmsLength()
    {
        LeverLineage lineage = FirstClass(1);
        FirstClassLever lever = lineage.lever;
        int moved = 0;
        lineage.onArrowMoved += () => moved++;
        Player.Frames(2);
        ClickWeight(0);
        Assert.Same(lever.dumbbels.transform, Weight(0).transform.parent);

        Drag(Foot(lineage.leftArrow), Foot(lineage.leftArrow) + new Vector3(-0.2f, 0, 0));
        Assert.Equal(3, lever.LeftShoulderLenght);
        Assert.Equal(1, moved);
        Assert.Equal(new[] { "3", "0" }, new[] { lineage.textLeft.text, lineage.textRight.text });
        Parts.Near(new Vector3(-0.219f, 0, 0), lineage.leftArrow.transform.localPosition);
        Parts.Near(Vector3.zero, lineage.rightArrow.transform.localPosition);

        // Released where it stands, the ruler keeps its hole.
        Drag(Foot(lineage.leftArrow), Foot(lineage.leftArrow));
        Assert.Equal(3, lever.LeftShoulderLenght);
        Assert.Equal(2, moved);

        ClickWeight(0);
        Assert.Same(lineage.leftArrow.transform, Weight(0).transform.parent.parent);
        Drag(Foot(lineage.leftArrow), Foot(lineage.leftArrow) + new Vector3(-0.12f, 0, 0));
        Assert.Equal(5, lever.LeftShoulderLenght);
        Parts.Near(lineage.leftArrow.transform.position, Weight(0).transform.position);
    }

    /// Hole n reaches from the boundary before it (excluded) out to 0.073 * n, on either side.
    [Theory]
    [InlineData(0.073f, 1)]
    [InlineData(0.0731f, 2)]
    [InlineData(-0.219f, 3)]
    [InlineData(0.365f, 5)]
    [InlineData(0.3651f, 6)]
    [InlineData(0.6f, 6)]
    public void RulerReleasedAtXTakesItsHole(float x, int hole)
    {
        LeverLineage lineage = FirstClass(0);
        Player.Frames(2);
        lineage.rightArrow.transform.localPosition = new Vector3(x, 0, 0);
        Input.mousePosition = Camera.main.WorldToScreenPoint(Foot(lineage.rightArrow));
        Input.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
        Assert.Equal(hole, lineage.lever.RightShoulderLenght);
        Parts.Near(new Vector3(0.073f * hole, 0, 0), lineage.rightArrow.transform.localPosition);
    }
}
