// Base of the tests: each starts from an empty scene with a data folder of its own, and the tests
// run one at a time, since the stand-in's scene and the program's singletons are shared.
// StartProgram starts the program as the start does: the build's scenes from ReadSceneNames,
// MainScene holding InitGUIPrefab and a state machine that shows the main menu.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    readonly string dataFolder = Path.Combine(Path.GetTempPath(), "ProgramTests-" + Guid.NewGuid());

    protected SceneTest()
    {
        Player.Reset();
        Time.timeScale = 1f;
        Application.persistentDataPath = dataFolder;
        Application.LevelLoaded += MakeScene;
    }

    public void Dispose()
    {
        Application.LevelLoaded -= MakeScene;
        Player.Reset();
        Application.persistentDataPath = null;
        if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
    }

    /// An object running one FSM built from the given states, started by a first frame.
    protected static PlayMakerFSM RunFsm(string name, Action<Fsm> build)
    {
        PlayMakerFSM fsm = new GameObject(name).AddComponent<PlayMakerFSM>();
        build(fsm.Fsm);
        Player.Frame();
        return fsm;
    }

    // The objects MainScene holds; the other scenes load empty.
    static void MakeScene(string name)
    {
        if (name != "MainScene") return;
        new GameObject("InitGUIPrefab").AddComponent<InitGUIPrefab>();
        PlayMakerFSM logic = new GameObject("MainSceneLogic").AddComponent<PlayMakerFSM>();
        logic.Fsm.AddState("ShowMainMenu", new MainMenuActions { choicedOptions = new[] { "Visible" }, visible = new FsmBool { Value = true } });
    }

    /// A new start of the program: its statics as a new process has them, the build's scenes, MainScene loaded.
    protected static GUIManager StartProgram()
    {
        typeof(GUIManager).GetField("isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Application.scenesInBuild = Resources.Load<GameObject>("ReadSceneNames").GetComponent<ReadSceneNames>().debugInfo
            .OrderBy(scene => scene.Num).Select(scene => scene.Name).ToList();
        Application.LoadLevel("MainScene");
        Player.Frames(3);
        return GUIManager.Instance;
    }

    /// Frames until the level has loaded through the loading screen, and one more.
    protected static void WaitForLevel(string name)
    {
        for (int i = 0; i < 20 && (Application.loadedLevelName != name || GUIManager.Instance.SceneLoaderGui.IsLoading); i++) Player.Frame();
        Player.Frame();
        Assert.Equal(name, Application.loadedLevelName);
    }

    /// A click on the object at that path, or on the GUI button that shows that text (the nearest
    /// object with a collider at or above the label), then a frame.
    protected static void Click(string pathOrText)
    {
        GameObject target = GameObject.Find(pathOrText);
        if (target == null)
        {
            Transform t = GameObject.Find("GUI").GetComponentsInChildren<UILabel>().First(l => l.isVisible && l.text == pathOrText).transform;
            while (t.GetComponent<Collider>() == null) t = t.parent;
            target = t.gameObject;
        }
        Assert.True(UICamera.Click(target), "can't click " + pathOrText);
        Player.Frame();
    }

    protected static void Type(string text)
    {
        Input.inputString = text;
        Player.Frame();
    }
}
