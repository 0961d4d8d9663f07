// L0705 weighing: the beam balance with its set of weights, and the balance of the spawn points.
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class WeighingTests : SceneTest
{
    /// <summary>
    /// A named child at a local position, used for pans, labels, the set of weights and spawn
    /// points.
    /// </summary>
    internal static GameObject Child(GameObject parent, string name, Vector3 localPosition = default(Vector3))
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// A body with a box collider and a kinematic rigidbody of the given mass, made under the
    /// parent if one is given.
    /// </summary>
    internal static GameObject Body(string name, float mass, GameObject parent = null)
    {
        GameObject body = parent == null ? new GameObject(name) : Child(parent, name);
        body.AddComponent<BoxCollider>();
        body.AddComponent<Rigidbody>().mass = mass;
        // Land changes only non-kinematic bodies, so these stay where they are put.
        body.rigidbody.isKinematic = true;
        return body;
    }

    /// <summary>
    /// The beam's tilt is read as the time of this single clip, named Take 001.
    /// </summary>
    internal static Animation Clip(GameObject go, float length)
    {
        Animation animation = go.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { length = length }, "Take 001");
        return animation;
    }

    /// The physics' part: the bodies that fall onto the pans come to rest there.
    static void Land()
    {
        // Every non-kinematic body's velocity is set to zero, so it stays where it is; one frame
        // then runs.
        foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic))
            rb.velocity = Vector3.zero;
        Player.Frame();
    }


    /// The balance on its own: pans left and right, weights of these masses going to the right pan;
    /// each weight (from its prefab) puts itself on the pan when clicked.
    static Weigher MakeWeigher(params float[] masses)
    {
        GameObject prefabs = new GameObject("Prefabs");
        // The templates sit under an inactive object, so their components do not wake as
        // templates.
        prefabs.SetActive(false);
        TextMesh label = Child(prefabs, "Label").AddComponent<TextMesh>();
        Weight weight = Child(prefabs, "Weight").AddComponent<Weight>();
        weight.IdName = "Гиря";
        // One TextMesh is the prefab for both the count label and the weight label.
        weight.SpawnCountOutPrefab = weight.WeightOutpPrefab = label;
        weight.SpawnObjectPrefab = Body("WeightBody", 1f, prefabs);
        weight.gameObject.AddComponent<ClickOnObject>();
        // The weight's own machine: a click on the weight sends ADD, the Add state runs
        // WeightAction, and FINISHED returns to Idle, so each click adds one weight.
        PlayMakerFSM onClick = weight.gameObject.AddComponent<PlayMakerFSM>();
        onClick.Fsm.AddState("Idle", new ClickOnObjectPMController
        {
            singleTarget = new FsmGameObject { Value = weight.gameObject },
            singleEvent = new FsmEvent("ADD"),
            storeClickedObject = new FsmGameObject()
        }).AddTransition("ADD", "Add");
        onClick.Fsm.AddState("Add", new WeightAction { weight = weight }).AddTransition("FINISHED", "Idle");

        GameObject beam = new GameObject("Vesi");
        // A clip of 3.3 s; the tests read 3.3 as tilted fully to the left pan, 1.65 as level and 0
        // as tilted to the right.
        Clip(beam, 3.3f);
        Weigher weigher = beam.AddComponent<Weigher>();
        weigher.SpLeft = Child(beam, "ScalepanLeft", new Vector3(-2, 0, 0)).AddComponent<Scalepan>();
        weigher.SpRight = Child(beam, "ScalepanRight", new Vector3(2, 0, 0)).AddComponent<Scalepan>();
        weigher.SetOfWeight = Child(beam, "SetOfWeight", new Vector3(0, 0, -2)).transform;
        weigher.WeightPrefab = weight.gameObject;
        // Weights go to the right pan, so the weighed body goes on the left.
        weigher.targetScalepan = Weigher.TargetScalepanForWeights.Right;
        weigher.speed = 50f;
        // One parameter entry per mass, in the given order; the tests read the weights back in
        // that order.
        foreach (float mass in masses)
            weigher.ListOfWeightParameters.Add(new Weigher.WeightParameters { mass = mass, scale = 0.3f });

        // A main camera 10 units up, looking straight down on the weights that are clicked.
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        return weigher;
    }

    static float ClipTime(Component owner)
    {
        // The beam's current tilt, as the time of its Take 001 clip.
        return owner.animation["Take 001"].time;
    }

    [Fact]
    public void PupilBalancesTheBodyWithWeightsAndReadsItsMassAndTheWeightsUsed()
    {
        // Weights of 20, 50 and 10; a body of 70 is balanced by 20 + 50.
        Weigher weigher = MakeWeigher(20, 50, 10);
        GameObject body = Body("Body", 70);
        FsmBool overload = new FsmBool("overload");
        FsmFloat mass = new FsmFloat("mass");
        FsmString description = new FsmString("description");
        // The body goes on the left pan at once, then the machine waits in Weighing, checking for
        // overload, until CHECK asks whether the pans balance.
        PlayMakerFSM logic = RunFsm("Logic", f =>
        {
            f.AddState("Put", new WeigherController
            {
                Weigher = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject { Value = weigher.gameObject } },
                TargetGameObject = new FsmGameObject { Value = body },
                currentAction = WeigherController.SpActions.Add,
                targetScalepan = WeigherController.TargetScalepan.Left
            }).AddTransition("FINISHED", "Weighing");
            f.AddState("Weighing", new L0705_OverloadChecker { weigher = weigher, IsOverload = overload })
                .AddTransition("CHECK", "Check");
            f.AddState("Check", new L0705_BalanceChecker
            {
                weigher = weigher, EventOnBalanced = new FsmEvent("BALANCED"), EventOnDisbalance = new FsmEvent("UNBALANCED")
            }).AddTransition("BALANCED", "Balanced").AddTransition("UNBALANCED", "Weighing");
            f.AddState("Balanced", new L0705_GetWeight { scalepan = weigher.SpRight, mass = mass },
                new GetWeightsDescription { WeigherGameObject = new FsmGameObject { Value = weigher.gameObject }, StoreResult = description })
                .AddTransition("AGAIN", "Clear");
            f.AddState("Clear", new L0507_ScalepanController { scalepan = weigher.SpLeft, currentAction = L0507_ScalepanController.SpActions.Clear },
                new L0507_ScalepanController { scalepan = weigher.SpRight, currentAction = L0507_ScalepanController.SpActions.Clear });
        });
        Weight[] weights = weigher.GetComponentsInChildren<Weight>();
        Assert.Equal(new[] { 20f, 50f, 10f }, weights.Select(w => w.Mass));
        Assert.Equal(0f, weigher.SpLeft.Mass);

        // With 70 on the left and nothing on the right the beam is fully down on the left:
        // overload, with the clip at its end, 3.3.
        Land();
        Assert.True(overload.Value);
        Assert.Equal(3.3f, ClipTime(weigher), 3);

        // A click puts one 50 weight on the right and its label counts 1. 50 is less than 70, so
        // CHECK returns to Weighing.
        Parts.Click(weights[1].gameObject);
        Land();
        Assert.Equal("1", weights[1].GetComponentsInChildren<TextMesh>()[0].text);
        logic.SendEvent("CHECK");
        Assert.Equal("Weighing", logic.ActiveStateName);
        Assert.True(overload.Value);

        // Adding 20 makes 70 = 70: no overload, the clip at half its length, 1.65, and CHECK
        // reaches Balanced. That state reads 70 from the right pan and describes each weight used
        // by name, count and mass.
        Parts.Click(weights[0].gameObject);
        Land();
        Assert.False(overload.Value);
        Assert.Equal(1.65f, ClipTime(weigher), 3);
        logic.SendEvent("CHECK");
        Assert.Equal("Balanced", logic.ActiveStateName);
        Assert.Equal(70f, mass.Value);
        Assert.Equal("Гиря (1x20 г.) Гиря (1x50 г.) ", description.Value);

        // AGAIN clears both pans, so no mass and no non-kinematic body is left.
        logic.SendEvent("AGAIN");
        Player.Frame();
        Assert.Equal(0f, weigher.SpLeft.Mass + weigher.SpRight.Mass);
        Assert.DoesNotContain(Object.FindObjectsOfType<Rigidbody>(), r => !r.isKinematic);
    }

    // A weight that has a collider of its body's type takes on the body's shape all the same.
    [Fact]
    public void AWeightTakesOnItsBodysColliderShape()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject body = Body("WeightBody", 1f, prefabs);
        ((BoxCollider)body.collider).size = new Vector3(1, 2, 3);
        Weight weight = new GameObject("Weight").AddComponent<Weight>();
        // The weight has a box collider of its own before it starts.
        weight.gameObject.AddComponent<BoxCollider>();
        weight.SpawnCountOutPrefab = weight.WeightOutpPrefab = Child(prefabs, "Label").AddComponent<TextMesh>();
        weight.SpawnObjectPrefab = body;
        // After two frames its collider has the prefab body's size, 1×2×3.
        Player.Frames(2);
        Assert.Equal(new Vector3(1, 2, 3), ((BoxCollider)weight.collider).size);
    }

    [Theory]
    [InlineData(70f, 70f, true, false, 1.65f)]
    [InlineData(70f, 50f, false, true, 3.3f)]
    [InlineData(50f, 70f, false, false, 0f)]
    public void TheBeamTiltsToTheHeavierPan(float left, float right, bool balanced, bool overload, float clipTime)
    {
        Weigher weigher = MakeWeigher();
        // One frame lets the balance start; the masses then go straight onto the pans without
        // weights.
        Player.Frame();
        weigher.SpLeft.AddWeight(Body("Left", left).rigidbody);
        weigher.SpRight.AddWeight(Body("Right", right).rigidbody);
        Land();
        // Equal masses balance at 1.65. A heavier left pan overloads at 3.3, while a heavier right
        // pan is not an overload and leaves the clip at 0.
        Assert.Equal(balanced, weigher.IsBalanced());
        Assert.Equal(overload, weigher.IsOverload());
        Assert.Equal(clipTime, ClipTime(weigher), 3);
    }

    [Fact]
    public void RemovingAWeightTakesOffOneBodyOfItsMassAndCountsOnlyWhatCameOff()
    {
        Weigher weigher = MakeWeigher(20, 50);
        Player.Frame();
        Weight[] weights = weigher.GetComponentsInChildren<Weight>();
        // One of each weight goes on the right pan, 70 in all.
        weights[0].AddWeight();
        weights[1].AddWeight();
        Land();

        // Removing the 20 weight takes 20 off, leaving 50, and its count drops to 0.
        weights[0].RemoveWeight();
        Player.Frame();
        Assert.Equal(50f, weigher.SpRight.Mass);
        Assert.Equal(0, weights[0].SpawnCount);

        // A second removal with no copy on the pan changes nothing: the count stays 0 and only the
        // 50 weight is described.
        weights[0].RemoveWeight();
        Player.Frame();
        Assert.Equal(50f, weigher.SpRight.Mass);
        Assert.Equal(0, weights[0].SpawnCount);
        Assert.Equal("Гиря (1x50 г.) ", weigher.GetDescriptionWeight());
    }

    [Theory]
    [InlineData(true, 4)]
    [InlineData(false, 1)]
    public void AMarkerNearThePanPutsItsShownBodyOnIt(bool isWeights, int copies)
    {
        Scalepan pan = new GameObject("Scalepan").AddComponent<Scalepan>();
        GameObject marker = new GameObject("Marker");
        // The marker starts 5 from the pan, beyond its Distance of 1, so ten frames add nothing.
        marker.transform.position = new Vector3(0, 0, 5);
        Body("A", 3, marker);
        Body("B", 4, marker);
        AddWeightOnNear near = marker.AddComponent<AddWeightOnNear>();
        near.Target = pan;
        near.Distance = 1f;
        near.TimeInterval = 0.1f;
        near.IsWeights = isWeights;
        Player.Frames(10);
        Assert.Equal(0f, pan.Mass);

        // Moved to 0.5 from the pan, the marker is near it. The expected mass is 3 × copies, 12
        // with IsWeights and 3 without; B's mass of 4 is not expected on the pan.
        marker.transform.position = new Vector3(0, 0, 0.5f);
        Player.Frames(20);
        Land();
        Assert.Equal(3f * copies, pan.Mass);
    }

    [Fact]
    public void BodiesTouchingTheSpawnPointsTiltTheBalanceToTheHeavierSide()
    {
        GameObject light = Body("Light", 2), heavy = Body("Heavy", 5);
        GameObject vesi = new GameObject("L0705_Vesi");
        Clip(vesi, 3.3f);
        // Two spawn points at x = ±2, each a trigger that reacts to the light and the heavy body.
        L0705_SpaunObject[] points = new[] { -2f, 2f }.Select(x =>
        {
            GameObject point = Child(vesi, "SpaunPoint", new Vector3(x, 1, 0));
            point.AddComponent<SphereCollider>().isTrigger = true;
            point.AddComponent<L0705_ActionOnCollision>().targetObjects = new[] { light.transform, heavy.transform };
            return point.AddComponent<L0705_SpaunObject>();
        }).ToArray();
        L0705_VesiMain main = vesi.AddComponent<L0705_VesiMain>();
        main.spaunePointLeft = points[0];
        main.spaunePointRight = points[1];
        main.LeftText = Child(vesi, "LeftText").AddComponent<TextMesh>();
        main.RightText = Child(vesi, "RightText").AddComponent<TextMesh>();
        main.speed = 50f;
        Player.Frame();

        // The heavy body (5) on the left and the light one (2) on the right tilt the beam fully
        // left, 3.3. The last rigidbody under the beam is placed at the right spawn point, (2, 1,
        // 0).
        points[0].SendMessage("OnTriggerEnter", heavy.collider);
        points[1].SendMessage("OnTriggerEnter", light.collider);
        Player.Frame();
        Assert.Equal("Mass:5", main.LeftText.text);
        Assert.Equal("Mass:2", main.RightText.text);
        Assert.Equal(3.3f, ClipTime(vesi.transform), 3);
        Assert.Equal(new Vector3(2, 1, 0), vesi.GetComponentsInChildren<Rigidbody>().Last().transform.position);

        // Adding the heavy body on the right as well gives 2 + 5 = 7, more than the left's 5, and
        // the beam tilts fully right, clip time 0.
        points[1].SendMessage("OnTriggerEnter", heavy.collider);
        Player.Frame();
        Assert.Equal("Mass:7", main.RightText.text);
        Assert.Equal(0f, ClipTime(vesi.transform), 3);
    }
}
