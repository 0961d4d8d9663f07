using UnityEngine;

public class LocalizationTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StringInitializator strInitializator = StringInitializator.instance;
		string[] keys = strInitializator.GetStringsKeys ();
		foreach (string key in keys) {
			LabInitializatorData.String str = strInitializator.GetStringById(key);
			if (str != null) {
				Debug.Log ("String value = " + str.Value);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
