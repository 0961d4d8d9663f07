using UnityEngine;
using System;

public class ClickOnObject : MonoBehaviour {

	public Action action = () => {};

	// Use this for initialization
	void Start () {
		
	}

	void OnMouseDown() {
		
	}

	void OnMouseUp() {
		action ();		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnPress(bool pressed) {
		if (!pressed) {
			action();
		}
	}
}
