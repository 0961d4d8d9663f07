using UnityEngine;

public class Demo_08_ : Demo {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartScene()
    {
        GetComponent<ObjectSwitcher>().GetActiveGameObject().animation.Play();
    }
    public void NextStage()
    {
        GetComponent<ObjectSwitcher>().ActivateNext();
    }
}
