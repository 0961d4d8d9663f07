/*
 * Supplies Demo's stages from an XML TextAsset whose root Stages element holds Stage elements,
 * parsing on the first request and caching the list. Each stage gets its stageName and eventName
 * attributes and a shared header. The header is the description attribute of the MainMenu/Work
 * entry whose scene matches the loaded scene, read from GUIXMLStorage's item list.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class DemoXML : Demo {
    
    private const string STAGES = "Stages";
    private const string STAGE = "Stage";
    private const string STAGE_NAME = "stageName";
    private const string HEADER_NAME = "headerName";
    private const string FSM_GAME_OBJECT_NAME = "fsmGameObjectName";
    private const string FSM_NAME = "fsmName";
    private const string EVENT_NAME = "eventName";
    private const string EXECUTE_TIME = "executeTime";

    public TextAsset xml;

    private List<Stage> stages;

    private string desc;
        
    protected override List<Stage> GetStages() {        
        // If xml is unset or holds no Stage elements, stages stays null and parsing is retried on
        // every call.
        if (stages == null) {
            ParseStageFromXML();
        }
        return stages;
    }

    private void ParseStageFromXML() {
        if (xml != null) {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml.text);
            XmlNode stagesNode = xmlDocument.SelectSingleNode(STAGES);
            if (stagesNode != null) {
                XmlNodeList stageNodes = stagesNode.SelectNodes(STAGE);
                if (stageNodes.Count > 0) {
                    stages = new List<Stage>();
                    foreach (XmlNode stageNode in stageNodes) {
                        // stageName is optional and defaults to empty; eventName is read without a
                        // check, so every Stage must carry it.
                        string stageName = stageNode.Attributes[STAGE_NAME] != null ? stageNode.Attributes[STAGE_NAME].Value : string.Empty;
                        string headerName = GetDemoNameBySceneName();                                                                       
                        string eventName = stageNode.Attributes[EVENT_NAME].Value;                        
                        stages.Add(new Stage() { headerName = headerName, eventName = eventName, stageName = stageName });
                    }
                }
            }
        }
    }

    private string GetDemoNameBySceneName() {
        // Computed once per component and reused for every stage; a missing Work node or attribute
        // yields an empty header.
        if (desc == null) {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(GUIXMLStorage.Instance.itemListXML.text);

            string sceneName = Application.loadedLevelName;
            // For a scene named Lab1 this selects MainMenu/Work[@scene='Lab1'].
            string xpath = "MainMenu/Work[@scene='" + sceneName + "']";
            Debug.Log(xpath);

            XmlNode node = doc.SelectSingleNode(xpath);

            string description = string.Empty;
            if (node != null && node.Attributes["description"] != null) {
                description = node.Attributes["description"].Value;
            }

            desc = description;
        }
        return desc;
    }

    // Use this for initialization
    void Awake () {	
		PlayMakerFSM fsm = GetComponent<PlayMakerFSM>();
		if (fsm != null) {
		}
    }
}
