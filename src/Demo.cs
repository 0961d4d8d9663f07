/*
 * Steps through an ordered list of stages that subclasses supply through GetStages, tracking the
 * current stage and its index. LoadNextStage and LoadPreviousStage move the index, and
 * GetMeasureText and CheckCurrentStageStatus turn the position into a button label or a status.
 * Both loaders select the first stage when none is current yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class Demo : MonoBehaviour {

    public enum StageStatus { LONELY_LAST_STAGE, MARRIED_LAST_STAGE, MARRIED_MIDDLE_STAGE, MARRIED_FIRST_STAGE }

    private Stage currentStage;
    private int currentStageIndex;
    
    public class Stage {
        public string stageName = string.Empty;
        public string headerName = string.Empty;
        public string fsmName = "FSM";
        public string eventName;

        private GameObject fsmGameObject;        
        public GameObject FsmGameObject {
            get { 
                // Looked up once by the name logic and cached; Find runs again only while nothing
                // has been found.
                if (fsmGameObject == null) {
                    
                    fsmGameObject = GameObject.Find("logic");
                }
                return fsmGameObject; 
            }           
        }

    } 

    public Stage CurrentStage {
        get { return currentStage; }
        set { this.currentStage = value; }
    }    

    public bool IsDone {
        get; set;
    }

    /// <summary>
    /// Subclasses must override this; the base list is null.
    /// </summary>
    protected virtual List<Stage> GetStages() {
        return null;
    }

    public Stage LoadNextStage() { 
        List<Stage> stages = GetStages();
        if (currentStage == null) {
            currentStageIndex = 0;            
            currentStage = stages[currentStageIndex];            
            return currentStage;
        } else {
            // No wrap at the end, unlike LoadPreviousStage; callers must stop at the last stage.
            currentStageIndex++;            
            currentStage = stages[currentStageIndex];            
            return currentStage;
        }
    }

    public Stage LoadPreviousStage() {
        List<Stage> stages = GetStages();
        if (currentStage == null) {
            currentStageIndex = 0;            
            currentStage = stages[currentStageIndex];            
            return currentStage;
        } else {
            // Wraps backwards: with 3 stages, index 0 becomes 3, then 2, the last stage.
            if (currentStageIndex == 0) {
                currentStageIndex = stages.Count;
            } 

            currentStageIndex--;
            currentStage = stages[currentStageIndex];           
            return currentStage;
        }
    }

    public string GetMeasureText() {
        List<Stage> stages = GetStages();
        // Checked before the first-stage test, so a single stage reads as the exit label.
        if (currentStageIndex == stages.Count - 1) {
            return "ВЫХОД";
        } else if (currentStageIndex == 0) {
            return "СТАРТ";
        }

        return "ДАЛЕЕ";
    }

    public StageStatus CheckCurrentStageStatus() {
        List<Stage> stages = GetStages();
        // Uses the stage's position in the list, not the stored currentStageIndex field.
        int currentStageIndex = stages.IndexOf(CurrentStage);
        if (currentStageIndex == stages.Count - 1) {
            if (currentStageIndex == 0) {
                return StageStatus.LONELY_LAST_STAGE;
            }
            return StageStatus.MARRIED_LAST_STAGE;
        } else if (currentStageIndex == 0) {
            return StageStatus.MARRIED_FIRST_STAGE;            
        }
        return StageStatus.MARRIED_MIDDLE_STAGE;
    }
}
