using UnityEngine;

public class Demo_08_04 : MonoBehaviour {
						
	public Transform p;//ссылка родителя

void Start () 
    {
	foo(false);
    }
	
	void Update () 
    {
		
	}
	
	void foo (bool state)
	{
		foreach (Demo_rndmDir_movement k in p.GetComponentsInChildren <Demo_rndmDir_movement > () )
		{
			k. enabled = state;
		}
	}
}
