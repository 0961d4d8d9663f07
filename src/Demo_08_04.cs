/*
 * In Start, disables every random-movement component found under p, including p itself.
 */
using UnityEngine;

public class Demo_08_04 : MonoBehaviour {
						
	public Transform p;//ссылка родителя

void Start () 
    {
	SetMovementsEnabled(false);
    }
	
	void Update () 
    {
		
	}
	
	void SetMovementsEnabled (bool state)
	{
		foreach (Demo_rndmDir_movement movement in p.GetComponentsInChildren <Demo_rndmDir_movement > () )
		{
			movement. enabled = state;
		}
	}
}
