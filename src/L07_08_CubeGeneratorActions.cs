/*
 * Drives a GenerateCubs component through up to three options chosen via the ParentActions base.
 * Generate reports success or failure at once and finishes. Build and Dislocate report failure at
 * once, but on success they subscribe a handler that raises the success event when GenerateCubs
 * later signals completion, and the state keeps running until then. OnExit removes those handlers
 * so that a later completion signal raises no event for a state that has already been left.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Newtonsoft.Json;
using UnityEngine;

///<type>Action</type> 
///<description>Действия для 7 Урок 8 задачи
/// </description>
[ActionCategory("L0708")]
public class L07_08_CubeGeneratorActions: ParentActions
{
    public FsmGameObject cubeGeneratorObject;
    public FsmEvent successGenerateEvent;
    public FsmEvent failureGenerateEvent;

    public FsmEvent successBuildEvent;
    public FsmEvent failureBuildEvent;

    public FsmEvent successDislocateEvent;
    public FsmEvent failureDislocateEvent;



    /// <summary>
    /// Handlers subscribed on a successful Build or Dislocate, kept so OnExit can unsubscribe
    /// exactly the same delegate instances.
    /// </summary>
    private Action buildSuccesAction;
    private Action dislocateSuccessAction;

    public override void OnEnter()
    {

        // Each chosen option runs in index order and reports through its own pair of events.
        foreach (int i in GetChoicedIndexes())
        {
            var chosedOption = options[i];
            if (chosedOption == ("Generate"))
            {
                Generate();
            }
            if (chosedOption == ("Build"))
            {
                BuildOnEnter();
            }

            if (chosedOption == "Dislocate")
            {
                DislocateOnEnter();
            }

        }
    }

    public override void OnExit()
    {
        foreach (int i in GetChoicedIndexes())
        {
            var chosedOption = options[i];
            if (chosedOption == ("Build"))
            {
                BuildOnExit();
            }

            if (chosedOption == "Dislocate")
            {
                DislocateOnExit();
            }

        }
    }


    private void Generate()
    {
        var generateCubsComponent = cubeGeneratorObject.Value.GetComponent<GenerateCubs>();
        if (generateCubsComponent == null)
        {
            // A null event is skipped, but Finish still ends the state.
            if (failureGenerateEvent != null)
                Fsm.Event(failureGenerateEvent);
            Finish();
            return;
        }


        var success = generateCubsComponent.Generate();

        if (success)
        {
            if (successGenerateEvent != null)
                Fsm.Event(successGenerateEvent);
        }
        else
        {
            if (failureGenerateEvent != null)
                Fsm.Event(failureGenerateEvent);
        }
        Finish();
    }

    private void BuildOnEnter()
    {
        var generateCubsComponent = cubeGeneratorObject.Value.GetComponent<GenerateCubs>();
        if (generateCubsComponent == null)
        {
            if (failureBuildEvent != null)
                Fsm.Event(failureBuildEvent);
            Finish();
            return;
        }
        // On true, the success event waits until GenerateCubs raises buildComplete, and Finish is
        // not called here, so the state stays active in the meantime.
        var success = generateCubsComponent.Build();
        if (success)
        {
            // With no success event set, nothing is subscribed and the state does not finish here.
            if (successBuildEvent != null)
            {
                buildSuccesAction = () => { Fsm.Event(successBuildEvent); };
                generateCubsComponent.buildComplete += buildSuccesAction;
            }

        }
        else
        {
            if (failureBuildEvent != null)
                Fsm.Event(failureBuildEvent);
            Finish();

        }

    }

    private void BuildOnExit()
    {
        var generateCubsComponent = cubeGeneratorObject.Value.GetComponent<GenerateCubs>();
        if (generateCubsComponent != null && buildSuccesAction != null)
        {
            generateCubsComponent.buildComplete -= buildSuccesAction;
        }
        // Cleared even when the component is gone, so the next Build entry starts fresh.
        buildSuccesAction = null;
    }

    private void DislocateOnEnter()
    {
        var generateCubsComponent = cubeGeneratorObject.Value.GetComponent<GenerateCubs>();
        if (generateCubsComponent == null)
        {
            if (failureDislocateEvent != null)
                Fsm.Event(failureDislocateEvent);
            Finish();
            return;
        }
        // Follows the same deferred pattern as Build, tied to dislocateComplete.
        var success = generateCubsComponent.OnStartPositions();
        if (success)
        {
            if (successDislocateEvent != null)
            {
                dislocateSuccessAction = () => { Fsm.Event(successDislocateEvent); };
                generateCubsComponent.dislocateComplete += dislocateSuccessAction;
            }
        }
        else
        {
            if (failureDislocateEvent != null)
                Fsm.Event(failureDislocateEvent);
            Finish();

        }
    }

    private void DislocateOnExit()
    {
        var generateCubsComponent = cubeGeneratorObject.Value.GetComponent<GenerateCubs>();
        if (generateCubsComponent != null && dislocateSuccessAction != null)
        {
            generateCubsComponent.dislocateComplete -= dislocateSuccessAction;
        }
        dislocateSuccessAction = null;
    }

    string[] options;

    Dictionary<string, OptionInfo> optionsInfo;

    public L07_08_CubeGeneratorActions()
    {
        // These names must match the optionsInfo keys and the strings tested in OnEnter and
        // OnExit.
        options = new string[]{ "Generate","Build","Dislocate"};

        optionsInfo = new Dictionary<string, OptionInfo>();
        // Each entry lists the names of the success and failure event fields for its option.
        optionsInfo.Add("Generate", new OptionInfo("Generate", new string []{ "successGenerateEvent", "failureGenerateEvent" }));
        optionsInfo.Add("Build", new OptionInfo("Build", new string[] { "successBuildEvent", "failureBuildEvent" }));
        optionsInfo.Add("Dislocate", new OptionInfo("Dislocate", new string[] { "successDislocateEvent", "failureDislocateEvent" }));
        
    }

    public override string[] OPTIONS()
    {
        return options;
    }

    public override Dictionary<string, OptionInfo> OptionsInfos()
    {
        return this.optionsInfo;
    }
}
