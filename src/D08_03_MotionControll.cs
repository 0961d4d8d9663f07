using UnityEngine;

public class D08_03_MotionControll : MonoBehaviour {

	Demo_rndmDir_movement[] shits;

	void Start ()
	{
		shits = GetComponentsInChildren<Demo_rndmDir_movement>();
		foreach (Demo_rndmDir_movement move in shits)
			move.enabled = false;
	}
	
	void Update () {
	}
	
	public void Run ()
	{
	foreach (Demo_rndmDir_movement move in shits)
			move.enabled = true;	
	}


}
