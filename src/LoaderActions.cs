/*
 * Asks the shared scene loader, GUIManager.Instance.SceneLoaderGui, to load the scene named in
 * SceneToLoad when LoadScene is ticked, then finishes unless everyFrame is set.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("NEW GUI")]
    public class LoaderActions : ParentActions
    {
    public FsmString SceneToLoad;

    string[] options;
    Dictionary<string, OptionInfo> optionsInfo;
    public LoaderActions()
    {
        options = new string[] { "LoadScene" };
        var ops = new Dictionary<string, OptionInfo>();
        ops.Add("LoadScene", new ParentActions.OptionInfo("LoadScene", new string[] { "SceneToLoad" }));
        optionsInfo = ops;
    }
    public override void OnEnter()
    {
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {
            string opt = options[index];
            if (opt == "LoadScene")
            {
                // The name is passed exactly as given; nothing here checks that it is non-empty.
                GUIManager.Instance.SceneLoaderGui.LoadLevel(SceneToLoad.Value);
            }
        }
        if (!everyFrame.Value){
            Finish();
        }
    }

    public override string[] OPTIONS()
    {
        return options;
    }

    public override Dictionary<string, OptionInfo> OptionsInfos()
    {
        return optionsInfo;
    }
}
