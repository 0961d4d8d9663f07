/*
 * Drives the shared info message through GUIManager.Instance.InfoMessage: its visibility, text,
 * icon, life time and an optional button that raises a state-machine event. OnEnter applies every
 * ticked option, then finishes unless everyFrame is set. While the action stays active, OnUpdate
 * re-sends only the text and the icon each frame. The Icons enum chosen in the editor is turned
 * into an icon name by SetIcon.
 */
using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;
using UnityEngine;

[ActionCategory("NEW GUI")]
public class InfoMessageActions : ParentActions
{
    public enum Icons { Error, Warning, Info }
    [Tooltip("Параметр видимости информационного сообщения")]
    public FsmBool visible;
    [Tooltip("Контент информационного сообщения")]
    public FsmString content;
    [Tooltip("Иконка информационного сообщения")]
    public Icons icon;

    /// <summary>
    /// Passed to SetLifeTime once per entry, only when LifeTime is ticked.
    /// </summary>
    public FsmFloat lifeTime;

    /// <summary>
    /// buttonVisible, buttonText and buttonClickEvent are applied together by ButtonSetting when
    /// the Button option is ticked.
    /// </summary>
    public FsmBool buttonVisible;
    public FsmString buttonText;
    public FsmEvent buttonClickEvent;

    string[] options;
    Dictionary<string, OptionInfo> optionsInfo;
    public InfoMessageActions()
    {
        // Positions here are what GetChoicedIndexes returns, and each name must match a key in
        // optionsInfo.
        options = new string[] { "Visible", "Content", "Icon", "LifeTime", "Button" };

        var ops = new Dictionary<string, OptionInfo>();
        ops.Add("Visible", new ParentActions.OptionInfo("Visible", new string[] { "visible" }));
        ops.Add("Content", new ParentActions.OptionInfo("Content", new string[] { "content" }, true));
        ops.Add("Icon", new ParentActions.OptionInfo("Icon", new string[] { "icon" }, true));
        ops.Add("LifeTime", new ParentActions.OptionInfo("LifeTime", new string[] { "lifeTime" }));
        ops.Add("Button", new ParentActions.OptionInfo("Button", new string[] { "buttonVisible", "buttonText", "buttonClickEvent" }));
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
                GUIManager.Instance.InfoMessage.SetVisible(visible.Value);
            }
            if (opt == "Content")
            {
                GUIManager.Instance.InfoMessage.SetText(content.Value);
            }
            if (opt == "Icon")
            {
                SetIcon();
            }
            if (opt == "LifeTime")
            {
                GUIManager.Instance.InfoMessage.SetLifeTime(lifeTime.Value);
            }
            if (opt == "Button")
            {
                ButtonSetting();
            }
        }

        // With everyFrame set, the action stays active so OnUpdate can follow changes in content
        // and icon.
        if (!everyFrame.Value)
        {
            Finish();
        }
    }

    public override void OnUpdate()
    {
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {
            string opt = options[index];
            if (opt == "Content")
            {
                GUIManager.Instance.InfoMessage.SetText(content.Value);
            }
            if (opt == "Icon")
            {
                SetIcon();
            }
        }
    }
    void ButtonSetting()
    {
        // Visibility is always applied when Button is ticked, but the text only when it is
        // non-empty, so an empty buttonText leaves the button's current text as it is.
        GUIManager.Instance.InfoMessage.SetButtonVisible(buttonVisible.Value);
        if (!string.IsNullOrEmpty(buttonText.Value))
        {
            GUIManager.Instance.InfoMessage.SetButtonText(buttonText.Value);
        }
        if(buttonClickEvent != null)
        {
            // Each entry builds a new closure that raises buttonClickEvent on this action's Fsm.
            Action act = () => { this.Fsm.Event(buttonClickEvent); };
            GUIManager.Instance.InfoMessage.SetClickOnButtonAction(act);
        }
    }

    /// <summary>
    /// Each value of Icons maps to exactly one icon name, so one branch matches per call.
    /// </summary>
    void SetIcon()
    {
        if (icon == InfoMessageActions.Icons.Info)
        {
            GUIManager.Instance.InfoMessage.SetIcon(InfoMessage.INFO_ICON);
        }
        if (icon == InfoMessageActions.Icons.Error)
        {
            GUIManager.Instance.InfoMessage.SetIcon(InfoMessage.ERROR_ICON);
        }
        if (icon == InfoMessageActions.Icons.Warning)
        {
            GUIManager.Instance.InfoMessage.SetIcon(InfoMessage.WARNING_ICON);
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
