/*
 * Disables every random-movement component under this object in Start; Run turns them all back on
 * together.
 */
using UnityEngine;

public class D08_03_MotionControll : MonoBehaviour {

	Demo_rndmDir_movement[] movements;

	void Start ()
	{
		movements = GetComponentsInChildren<Demo_rndmDir_movement>();
		foreach (Demo_rndmDir_movement move in movements)
			move.enabled = false;
	}
	
	void Update () {
	}
	
	public void Run ()
	{
	foreach (Demo_rndmDir_movement move in movements)
			move.enabled = true;	
	}


}
