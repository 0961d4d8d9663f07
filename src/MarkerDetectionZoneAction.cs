/*
 * Configures the shared marker detection zone through GUIManager.Instance.MarkerDetectionZone. It
 * can start checking after a delay, set which marker number to check for, and subscribe a handler
 * that raises OnDetect on this state machine. The options are handled in OnEnter, in the order
 * GetChoicedIndexes returns them.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;

[ActionCategory("NEW GUI")]
public class MarkerDetectionZoneAction : ParentActions
{
    public FsmFloat Delay;
    public FsmEvent OnDetect;
    /// <summary>
    /// When true, the detection handler unsubscribes itself after its first call.
    /// </summary>
    public FsmBool OnlyThisState;
    public FsmInt DetectedMarkerNumber;

    string[] options;
    Dictionary<string, OptionInfo> optionsInfo;

    public MarkerDetectionZoneAction()
    {
        // Positions here are what GetChoicedIndexes returns, and each name must match a key in
        // optionsInfo.
        options = new string[] { "StartChecking", "OnDetect", "DetectedMarkerNumber" };

        var ops = new Dictionary<string, OptionInfo>();
        ops.Add("StartChecking", new ParentActions.OptionInfo("StartChecking", new string[] { "Delay" }));
        ops.Add("OnDetect", new ParentActions.OptionInfo("OnDetect", new string[]{"OnDetect", "OnlyThisState"}));
        ops.Add("DetectedMarkerNumber", new ParentActions.OptionInfo("DetectedMarkerNumber", new string[] { "DetectedMarkerNumber" }));
        optionsInfo = ops;
    }

    public override void OnEnter()
    {
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {

            string opt = options[index];

            if (opt == "StartChecking")
            {
                GUIManager.Instance.MarkerDetectionZone.StartChecking(Delay.Value);
                if (!everyFrame.Value)
                {
                    // Finish is reached only through StartChecking, so an action without that
                    // option ticked stays active after entry.
                    Finish();
                }
            }
            else if (opt == "OnDetect")
            {
                if (OnDetect != null)
                {
                    // The variable is declared before the lambda is assigned so the lambda can
                    // refer to itself when it unsubscribes.
                    Action action = null;

                    action = () =>
                    {
                        Fsm.Event(OnDetect);
                        // Without OnlyThisState, the handler stays subscribed and each entry adds
                        // another one; for example, three entries give three OnDetect events per
                        // detection.
                        if (OnlyThisState.Value)
                        {
                            GUIManager.Instance.MarkerDetectionZone.onDetect -= action;
                        }
                    };

                    GUIManager.Instance.MarkerDetectionZone.onDetect += action;
                }
            }
            else if(opt == "DetectedMarkerNumber")
            {
                // Written directly to the zone's MarkerToCheck, with no range check here.
                GUIManager.Instance.MarkerDetectionZone.MarkerToCheck = DetectedMarkerNumber.Value;
            }

        }
    }

    public override void OnUpdate()
    {
        int[] indexes = GetChoicedIndexes();
        foreach (int index in indexes)
        {

            string opt = options[index];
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
