/*
 * Shows or hides the main menu through GUIManager.Instance.MainMenu when Visible is ticked.
 * OnEnter always finishes, whatever everyFrame is set to.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using HutongGames.PlayMaker;

[System.Serializable]
[ActionCategory("NEW GUI")]
    public class MainMenuActions : ParentActions
    {
    [Tooltip("Параметр видимости главного меню")]
    public FsmBool visible;

    [Tooltip("Xml, из которой загрузим главное меню")]
    public TextAsset xml;

    string[] options;
    Dictionary<string, OptionInfo> optionsInfo;
    public MainMenuActions()
    {
        // Positions here are what GetChoicedIndexes returns, and each name must match a key in
        // optionsInfo.
        options = new string[] { "Visible", "Load" };
        var ops = new Dictionary<string, OptionInfo>();
        ops.Add("Visible", new ParentActions.OptionInfo("Visible", new string[] { "visible" }));
        ops.Add("Load", new ParentActions.OptionInfo("Load", new string[] { "xml" }));
        optionsInfo = ops;
    }

    public override void OnEnter()
    {
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {
            string opt = options[index];
            if (opt == "Visible")
            {
                SetVisible();
            }
            if (opt == "Load")
            {
                Load();
            }
        }
        // Finish is called unconditionally, so this action never stays active across frames.
        Finish();
    }
    void SetVisible()
    {
        UnityEngine.Debug.Log("MainMenu Actions Set Visible");
        // IsInit is called before IsVisible is read.
        GUIManager.Instance.MainMenu.IsInit();
        bool currentVisible = GUIManager.Instance.MainMenu.IsVisible();
        bool issetVisible = visible.Value;
        // SetVisible is called only when the wanted state differs from the current one, so a
        // repeated entry with the same value makes no call.
        if (currentVisible != issetVisible)
        {
            GUIManager.Instance.MainMenu.SetVisible(issetVisible);
        }
    }
    void Load()
    {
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
