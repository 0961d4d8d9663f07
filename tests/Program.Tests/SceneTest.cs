// Base of the tests: each starts from an empty scene, and the tests run one at a time, since the
// stand-in's scene and the program's singletons are shared.
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Player.Reset();
        Time.timeScale = 1f;
    }

    public void Dispose()
    {
        Player.Reset();
    }

    /// An object running one FSM built from the given states, started by a first frame.
    protected static PlayMakerFSM RunFsm(string name, Action<Fsm> build)
    {
        PlayMakerFSM fsm = new GameObject(name).AddComponent<PlayMakerFSM>();
        build(fsm.Fsm);
        Player.Frame();
        return fsm;
    }
}
