/*
 * Sets the visibility and the top and bottom labels of the shared header through
 * GUIManager.Instance.Header, for whichever options are ticked. OnEnter applies and logs each
 * chosen option, then finishes unless everyFrame is set. While the action stays active, OnUpdate
 * re-sends only the two texts each frame, so changes in the bound string variables appear on
 * screen as they happen.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;

[ActionCategory("NEW GUI")]
public class HeaderActions : ParentActions
{
    [Tooltip("Параметр видимости заголовка")]
    public FsmBool visible;

    [Tooltip("Текст, который зададим метке")]
    public FsmString topText;
    [Tooltip("Текст, который зададим метке")]
    public FsmString bottomText;


    /// <summary>
    /// Positions here are what GetChoicedIndexes returns, and each name must match a key in
    /// optionsInfo.
    /// </summary>
    string[] options;
    Dictionary<string, OptionInfo> optionsInfo;
    public HeaderActions()
    {
        options = new string[] { "Visible", "SetTopText", "SetBottomText" };

        var ops = new Dictionary<string, OptionInfo>();
        ops.Add("Visible", new ParentActions.OptionInfo("Visible", new string[] { "visible" }));
        ops.Add("SetTopText", new ParentActions.OptionInfo("SetTopText", new string[] { "topText" }, true));
        ops.Add("SetBottomText", new ParentActions.OptionInfo("SetBottomText", new string[] { "bottomText" }, true));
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
                GUIManager.Instance.Header.SetVisible(visible.Value);
                UnityEngine.Debug.Log("HEADER SetVisible "+ visible.Value );
            }
            if (opt == "SetTopText")
            {
                GUIManager.Instance.Header.SetText(Header.Label.TOP, topText.Value);
                UnityEngine.Debug.Log("HEADER SetTopText " + topText.Value);
            }
            if (opt == "SetBottomText")
            {
                GUIManager.Instance.Header.SetText(Header.Label.BOTTOM, bottomText.Value);
                UnityEngine.Debug.Log("HEADER SetBottomText " + bottomText.Value);
            }

           
        }

        // With everyFrame set, the action stays active and OnUpdate keeps the labels in step with
        // topText and bottomText.
        if (!everyFrame.Value)
        {
            Finish();
        }
    }

    public override void OnUpdate()
    {
        // Visibility is not repeated here; it is applied once, on entry.
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {
            string opt = options[index];
            if (opt == "SetTopText")
            {
                GUIManager.Instance.Header.SetText(Header.Label.TOP, topText.Value);
            }
            if (opt == "SetBottomText")
            {
                GUIManager.Instance.Header.SetText(Header.Label.BOTTOM, bottomText.Value);
            }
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
