using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// Считает различные параметры элементов
/// </summary>
public class ParameterCalculator : MonoBehaviour {

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void CalculateParameters(PlayGround playground) {
        Debug.Log("CalculateParameters");
        var components = playground.ComponentsOnMatrix;
        var connections = playground.AllConnections;
        var circuitElememts = components.Select(x => x.Element()).ToList();
        var connsWithBattery = connections.Where(x => x.AComponent is ECBattery || x.BComponent is ECBattery).ToList();
        if (connsWithBattery.Count>0)
        {   
            Debug.Log("HEre");
            ParseConnection(connsWithBattery[0]);
        }
    }

    private void ParseConnection(PlayGround.Connection conn) {
        var startElement = conn.AComponent.Element();
        var endElement = conn.BComponent.Element();
        Debug.Log(String.Format("startElement = {0}  ;  endElement = {1}",startElement.Name,endElement.Name));
    }

    
}
