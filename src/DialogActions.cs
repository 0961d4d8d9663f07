/*
 * Builds one Dialog.Param from the options a designer ticked and sends it to the shared dialog
 * through GUIManager.Instance.Dialog. GetChoicedIndexes, inherited from ParentActions, returns
 * positions in the options array, and every method maps those positions back to option names and
 * then to fields. OnEnter applies the chosen settings and wires button and close callbacks that
 * raise events on this state machine. OnUpdate re-sends only content and hint for as long as the
 * action stays active. OnExit removes the close callback OnEnter added, can flip visibility back
 * and, when forOneState is set, calls LoadSettings to pair with the SaveSettings call made in OnEnter.
 */
using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[ActionCategory("NEW GUI")]
public class DialogActions : ParentActions
{
    [Tooltip("Параметр видимости диалога")]
    public FsmBool visible;
    [Tooltip("Влиять на видимость диалога только в течении экшена")]
    public FsmBool visibleCancelOnExit;
    [Tooltip("Основное сообщение диалога")]
    public FsmString content;
    [Tooltip("Подсказка диалога")]
    public FsmString hint;
    [Tooltip("Время жизни диалога")]
    public FsmFloat lifeTime;
    [Tooltip("Активация/Деактивация кнопки закрыть")]
    public FsmBool enableCloseButton;

    [Tooltip("Текст на первой кнопке")]
    public FsmString firstButtonText;
    [Tooltip("Евент на первой кнопке")]
    public FsmEvent firstButtonEvent;
    [Tooltip("Текст на второй кнопке")]
    public FsmString secondButtonText;
    [Tooltip("Евент на второй кнопке")]
    public FsmEvent secondButtonEvent;
    [Tooltip("Текст на третьей кнопке")]
    public FsmString thirdButtonText;
    [Tooltip("Евент на третьей кнопке")]
    public FsmEvent thirdButtonEvent;

    [Tooltip("Скрываем диалог при выходе из экшена")]
    public FsmBool hideOnExit;
    [Tooltip("Очищаем евент закрытия диалога")]
    public FsmBool clear;
    [Tooltip("Евент вызывается при закрытии диалога")]
    public FsmEvent closeEvent;

    [Tooltip("Если стоит true - Finish не вызовется в OnEnter")]
    public FsmBool notCallFinishInEnd;
    [Tooltip("Если стоит true - Изменения настроек сработают на одну стадию")]
    public FsmBool forOneState;

    /// <summary>
    /// GetChoicedIndexes returns positions in this array, so reordering or renaming entries changes
    /// which option each index selects; every name must also be a key in optionsInfo.
    /// </summary>
    string[] options;
    /// <summary>
    /// Maps each option name to the fields it exposes. Button Setting uses sub-options instead, in
    /// the order FirstButton, SecondButton, ThirdButton, and GetChoicedSubOptions returns positions
    /// in that order.
    /// </summary>
    Dictionary<string, OptionInfo> optionsInfo;
    // The close callback this entry added; OnExit removes it.
    Action closeHandler;
    public DialogActions()
    {
        options = new string[] { "Visible", "Content", "Hint", "LifeTime", "Enable Close Button", "Close Event", "Button Setting" };


        var ops = new Dictionary<string, OptionInfo>();
        ops.Add("Visible", new ParentActions.OptionInfo("Visible", new string[]{"visible", "visibleCancelOnExit"}));
        ops.Add("Content", new ParentActions.OptionInfo("Content", new string[]{"content" }, true));
        ops.Add("Hint", new ParentActions.OptionInfo("Hint", new string[]{"hint"},true));
        ops.Add("LifeTime", new ParentActions.OptionInfo("LifeTime", new string[]{"lifeTime"}));
        ops.Add("Enable Close Button", new ParentActions.OptionInfo("Enable Close Button", new string[] { "enableCloseButton"}));

        ops.Add("Button Setting", new ParentActions.OptionInfo("Button Setting",
                       new ParentActions.SubOptionsInfo[] { 
                                                           new ParentActions.SubOptionsInfo("FirstButton",new string[] { "firstButtonText", "firstButtonEvent" }),
                                                           new ParentActions.SubOptionsInfo("SecondButton", new string[] {  "secondButtonText", "secondButtonEvent"}),
                                                           new ParentActions.SubOptionsInfo("ThirdButton", new string[] {  "thirdButtonText", "thirdButtonEvent"})
                                                           }));

        ops.Add("Close Event", new ParentActions.OptionInfo("Close Event", new string[]{"clear", "closeEvent"}));
        optionsInfo = ops;

    }

    public override void OnEnter()
    {

        // Starts empty, and only the options chosen below are written into it before SetParams.
        Dialog.Param param = new Dialog.Param();
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {

            string opt = options[index];

            if (opt == "Visible")
            {
                param.visible = visible.Value;
            }
            if (opt == "LifeTime")
            {
                param.lifeTime = lifeTime.Value;
            }
            if (opt == "Content")
            {
                param.content = content.Value;
            }
            if (opt == "Hint")
            {
                param.hint = hint.Value;
            }
            if (opt == "Enable Close Button")
            {
                param.closeButtonVisible = enableCloseButton.Value;
            }
            // Close Event does not go through param; CloseEvent edits the dialog's
            // CloseDialogEvent delegate directly, right away.
            if(opt == "Close Event")
            {
                CloseEvent();
            }
            if (opt == "Button Setting")
            {
                SettingsButtonHandle(ref param, index, optionsInfo["Button Setting"]);
            }
        }
        // SaveSettings runs before SetParams, so it sees the dialog as it was before this state
        // changed it; OnExit calls LoadSettings under the same flag.
        if (forOneState.Value)
        {
            GUIManager.Instance.Dialog.SaveSettings();
        }

        GUIManager.Instance.Dialog.SetParams(param, false);

        // The action finishes here only when both notCallFinishInEnd and everyFrame are false;
        // otherwise it stays active and OnUpdate runs each frame.
        if (!notCallFinishInEnd.Value)
        {
            if (!everyFrame.Value)
            {
                Finish();
            }
        }

        
    }

    public override void OnUpdate() 
    {

        // A fresh param each frame carries only content and hint, so visibility, life time and
        // buttons are set once on entry only.
        Dialog.Param param = new Dialog.Param();
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {
            string opt = options[index];

            if (opt == "Content")
            {
                param.content = content.Value;
            }
            if (opt == "Hint")
            {
                param.hint = hint.Value;
            }
        }
        GUIManager.Instance.Dialog.SetParams(param, false);
    }

    public override void OnExit()
    {
        base.OnExit();
        GUIManager.Instance.Dialog.CloseDialogEvent -= closeHandler;
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {

            string opt = options[index];

            if (opt == "Visible")
            {
                // Sets the opposite of visible: for example, visible true on entry gives
                // SetVisible(false) on exit.
                if (visibleCancelOnExit.Value)
                {
                    GUIManager.Instance.Dialog.SetVisible(!visible.Value);
                }
            }
        }

        if (forOneState.Value)
        {
            GUIManager.Instance.Dialog.LoadSettings();
        }

    }
    void SettingsButtonHandle(ref Dialog.Param param, int optionIndex, OptionInfo optionInfo)
    {
        List<Dialog.Button> buttons = new List<Dialog.Button>();

        // Indexes into optionInfo.subInfos, so buttons are added in the order their sub-options
        // are returned.
        int[] subOptionsIndexes = GetChoicedSubOptions(optionIndex);
       

        foreach (int index in subOptionsIndexes)
        {
            SubOptionsInfo subInfo = optionInfo.subInfos[index];
            if(subInfo.subOption == "FirstButton")
            {
                buttons.Add(ConcreteButtonHandle(firstButtonText.Value, firstButtonEvent));
            }
            if (subInfo.subOption == "SecondButton")
            {
                buttons.Add(ConcreteButtonHandle(secondButtonText.Value,secondButtonEvent ));
            }
            if (subInfo.subOption == "ThirdButton")
            {
                buttons.Add(ConcreteButtonHandle(thirdButtonText.Value, thirdButtonEvent));
            }
        }
        // If no button sub-option is ticked, param.buttons is left unset rather than set to an
        // empty list.
        if (buttons.Count > 0)
        {
            param.buttons = buttons;
        }
    }

    Dialog.Button ConcreteButtonHandle(string _name, FsmEvent evt)
    {
        UnityEngine.Debug.Log("Concrete Button Handle");
        // The click closure captures this action and evt, and it raises evt on this action's Fsm
        // whenever the dialog invokes it.
        return new Dialog.Button() { click = () => { this.Fsm.Event(evt); }, name = _name };
    }


    void CloseEvent()
    {
        // Replacing the delegate drops every earlier handler, including those added by other
        // states. Without clear, each entry appends its handler, which OnExit removes.
        if (clear.Value)
        {
            GUIManager.Instance.Dialog.CloseDialogEvent = () => { };
        }
        if(closeEvent != null)
        {
            closeHandler = () => { this.Fsm.Event(closeEvent); };
            GUIManager.Instance.Dialog.CloseDialogEvent += closeHandler;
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
