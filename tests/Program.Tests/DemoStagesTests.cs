/*
 * Runs the demonstration stage bar as PlayMaker FSMs built in code. DemoScene loads the demo level
 * and adds a DemoXML with its stages XML and a "logic" FSM with one state per stage. Step wraps
 * that DemoXML's object in one DemoController per action, and the "DemoBar" FSM chains these
 * actions as states. The tests expect those actions to fire stage events on the logic FSM and
 * status events back on the bar. DemoScene must run before the bar is built, because every Step
 * reads the demo's game object.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class DemoStagesTests : SceneTest
{
    /// The demonstration's scene, loaded after the program's start (whose GUI holds the menu XML):
    /// a DemoXML with its stages XML, and the "logic" object whose FSM runs the stages.
    static (DemoXML demo, PlayMakerFSM logic) DemoScene(TextAsset stages)
    {
        StartProgram();
        Application.LoadLevel("D0717");
        // Application.LoadLevel swaps the scene at the end of a frame and destroys the old scene's
        // objects, so the demo objects are only created after stepping a frame.
        Player.Frame();
        DemoXML demo = new GameObject("Demo").AddComponent<DemoXML>();
        demo.xml = stages;
        PlayMakerFSM logic = new GameObject("logic").AddComponent<PlayMakerFSM>();
        // There are seven states, Idle and Stage1 to Stage6. Each carries the transitions STAGE_1
        // to STAGE_6, so any stage event moves the logic FSM to that stage from wherever it is.
        foreach (string state in new[] { "Idle" }.Concat(Enumerable.Range(1, 6).Select(i => "Stage" + i)))
        {
            FsmState s = logic.Fsm.AddState(state);
            for (int i = 1; i <= 6; i++) s.AddTransition("STAGE_" + i, "Stage" + i);
        }
        return (demo, logic);
    }

    /// <summary>
    /// Builds an XML of count stages; for 2 it gives &lt;Stages&gt;&lt;Stage stageName="S1"
    /// eventName="STAGE_1" /&gt;&lt;Stage stageName="S2" eventName="STAGE_2" /&gt;&lt;/Stages&gt;.
    /// The logic FSM only has transitions up to STAGE_6.
    /// </summary>
    static TextAsset Stages(int count)
    {
        return new TextAsset("<Stages>" + string.Concat(Enumerable.Range(1, count).Select(i =>
            "<Stage stageName=\"S" + i + "\" eventName=\"STAGE_" + i + "\" />")) + "</Stages>");
    }

    /// <summary>
    /// Each status event gets a fixed name (LONELY, FIRST, MIDDLE, LAST), and the bar FSMs in these
    /// tests use those names as transitions.
    /// </summary>
    static DemoController Step(DemoXML demo, DemoController.ActionList action)
    {
        return new DemoController
        {
            demoGameObject = new FsmGameObject { Value = demo.gameObject }, currentAction = action,
            lonelyLastStageEvent = new FsmEvent("LONELY"), marriedLastStageEvent = new FsmEvent("LAST"),
            marriedMiddleStageEvent = new FsmEvent("MIDDLE"), marriedFirstStageEvent = new FsmEvent("FIRST")
        };
    }

    [Fact]
    public void TheDemoBarWalksTheShippedStagesAndStartsEachOnTheLogicFsm()
    {
        var (demo, logic) = DemoScene(Resources.Load("XML/Stages/D0717") as TextAsset);
        var (top, bottom, caption) = (new FsmString("top"), new FsmString("bottom"), new FsmString("caption"));
        DemoController info = Step(demo, DemoController.ActionList.GetStageInfo);
        (info.headerTopText, info.headerBottomText, info.measureButtonText) = (top, bottom, caption);
        // The bar loops Next, Info, Status, Start, Wait. Status sends FIRST or MIDDLE back to
        // Start and LAST to Last, which has no exit, so the walk ends there.
        PlayMakerFSM bar = RunFsm("DemoBar", f =>
        {
            f.Variables.AddVariable(caption);
            f.AddState("Next", Step(demo, DemoController.ActionList.LoadNextStage)).AddTransition("FINISHED", "Info");
            f.AddState("Info", info).AddTransition("FINISHED", "Status");
            f.AddState("Status", Step(demo, DemoController.ActionList.CheckCurrentStageStatus))
                .AddTransition("FIRST", "Start").AddTransition("MIDDLE", "Start").AddTransition("LAST", "Last");
            f.AddState("Start", Step(demo, DemoController.ActionList.StartStage)).AddTransition("FINISHED", "Wait");
            f.AddState("Wait").AddTransition("NEXT", "Next");
            f.AddState("Last", Step(demo, DemoController.ActionList.StartStage));
        });

        Assert.Equal(("Wait", "Stage1"), (bar.ActiveStateName, logic.ActiveStateName));
        Assert.Equal(("Виды механического движения", "Этап 1", "СТАРТ"), (top.Value, bottom.Value, bar.FsmVariables.GetFsmString("caption").Value));
        bar.SendEvent("NEXT");
        Assert.Equal(("Stage2", "Этап 2", "ДАЛЕЕ"), (logic.ActiveStateName, bottom.Value, caption.Value));
        // Four more NEXT events go through stages 3 to 6. The sixth stage reports LAST, so the bar
        // stops in Last with the third caption text.
        for (int i = 0; i < 4; i++) bar.SendEvent("NEXT");
        Assert.Equal(("Last", "Stage6", "ВЫХОД"), (bar.ActiveStateName, logic.ActiveStateName, caption.Value));
    }

    [Theory]
    [InlineData(1, 1, "LONELY")]
    [InlineData(3, 1, "FIRST")]
    [InlineData(3, 2, "MIDDLE")]
    [InlineData(3, 3, "LAST")]
    public void StageStatusBecomesItsEvent(int count, int stage, string expected)
    {
        var (demo, _) = DemoScene(Stages(count));
        // Each LoadNextStage advances one stage from the start, so stage calls put the demo on
        // that stage; for example, 3 calls with 3 stages reach the last one.
        for (int i = 0; i < stage; i++) demo.LoadNextStage();
        PlayMakerFSM bar = RunFsm("DemoBar", f =>
        {
            FsmState status = f.AddState("Status", Step(demo, DemoController.ActionList.CheckCurrentStageStatus));
            foreach (string e in new[] { "LONELY", "FIRST", "MIDDLE", "LAST" }) status.AddTransition(e, e);
            foreach (string e in new[] { "LONELY", "FIRST", "MIDDLE", "LAST" }) f.AddState(e);
        });
        Assert.Equal(expected, bar.ActiveStateName);
    }

    [Theory]
    [InlineData(3, "S3")]
    [InlineData(1, "S1")]
    public void PreviousFromTheFirstStageIsTheLast(int count, string expected)
    {
        var (demo, _) = DemoScene(Stages(count));
        // One call selects the first stage, so LoadPreviousStage must wrap to the end: S3 of
        // three, or S1 again when the only stage is also the last.
        demo.LoadNextStage();
        PlayMakerFSM bar = RunFsm("DemoBar", f =>
        {
            f.AddState("Previous", Step(demo, DemoController.ActionList.LoadPreviousStage)).AddTransition("FINISHED", "Done");
            f.AddState("Done");
        });
        Assert.Equal(("Done", expected), (bar.ActiveStateName, demo.CurrentStage.stageName));
    }

    [Fact]
    public void StartDemoRunsTheIntroThenTheWorkingCoilWithItsFieldAndArrows()
    {
        var coil = new GameObject("Coil");
        Animation animation = coil.AddComponent<Animation>();
        foreach (string clip in new[] { "idle", "intro", "working" }) animation.AddClip(new AnimationClip { length = 2f }, clip);
        var demo = coil.AddComponent<dem_00_XX.StartDemo>();
        demo.magnField = new GameObject("Field").AddComponent<ParticleSystem>();
        demo.energy = new Material(Shader.Find("Diffuse"));
        demo.arrows = Enumerable.Range(0, 2).Select(i => GameObject.CreatePrimitive(PrimitiveType.Cube).transform).ToArray();
        Player.Frame();
        Assert.All(demo.arrows, a => Assert.False(a.renderer.enabled));

        coil.SendMessage("StartScene");
        Player.Frames(10);
        Assert.Equal((true, false), (animation.IsPlaying("intro"), demo.magnField.enableEmission));

        // No frame is stepped after NextStage, so the clip switch, the field's emission, the blue
        // tint and the shown arrows are all expected within the message call itself.
        coil.SendMessage("NextStage");
        Assert.Equal((false, true, true, Color.blue), (animation.IsPlaying("intro"), animation.IsPlaying("working"), demo.magnField.enableEmission, demo.energy.GetColor("_TintColor")));
        Assert.All(demo.arrows, a => Assert.True(a.renderer.enabled));
    }
}
