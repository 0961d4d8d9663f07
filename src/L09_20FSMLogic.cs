using UnityEngine;

/// <summary>
/// Unity calls Start and Update on this component, but both are empty.
/// </summary>
public class L09_20FSMLogic : MonoBehaviour {
	
	void Start () {
	
	}

	void Update () {
	
	}
}
