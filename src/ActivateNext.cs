using UnityEngine;

public class ActivateNext : MonoBehaviour {
    public ObjectSwitcher sobj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown(){
        sobj.ActivateNext();
    }
}
