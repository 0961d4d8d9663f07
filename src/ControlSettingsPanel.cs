/*
 * Settings panel subclass with no behavior of its own, since Start and Update are empty.
 */
using UnityEngine;


public class ControlSettingsPanel : ParentSettingsPanel {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
