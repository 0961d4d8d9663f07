using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class CubeGeneratorTests : SceneTest
{
    [Fact]
    public void BuildRaisesItsEventOnlyOnceTheCubesStandInTheBody()
    {
        GenerateCubs cubes = new GameObject("Cubes").AddComponent<GenerateCubs>();
        PlayMakerFSM fsm = RunFsm("Logic", f =>
        {
            f.AddState("Generate", new L07_08_CubeGeneratorActions
            {
                cubeGeneratorObject = new FsmGameObject { Value = cubes.gameObject },
                choicedOptions = new[] { "Generate" },
                successGenerateEvent = new FsmEvent("GENERATED")
            }).AddTransition("GENERATED", "Build");
            f.AddState("Build", new L07_08_CubeGeneratorActions
            {
                cubeGeneratorObject = new FsmGameObject { Value = cubes.gameObject },
                choicedOptions = new[] { "Build" },
                successBuildEvent = new FsmEvent("BUILT")
            }).AddTransition("BUILT", "Built");
            f.AddState("Built");
        });

        Assert.Equal("Build", fsm.ActiveStateName);
        Assert.Equal(8, cubes.transform.childCount);
        Player.Frames(10);
        Assert.Equal("Build", fsm.ActiveStateName);

        for (int i = 0; i < 1000 && fsm.ActiveStateName == "Build"; i++)
            Player.Frame();

        Assert.Equal("Built", fsm.ActiveStateName);
        var firstBody = new[]
        {
            new Vector3(0, 0, -2), new Vector3(0, 0, -1), new Vector3(0, 0, 0), new Vector3(0, 0, 1),
            new Vector3(0, 1, -1), new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(0, -1, -1)
        };
        Assert.Equal(firstBody.OrderBy(v => v.ToString()),
            cubes.transform.Cast<Transform>().Select(t => t.localPosition).OrderBy(v => v.ToString()));
    }
}
