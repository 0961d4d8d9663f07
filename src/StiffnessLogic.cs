/*
 * Holds stiffness settings; its Step, pause and resume hooks have empty bodies.
 */
using UnityEngine;

public class StiffnessLogic : MonoBehaviour 
{
	public float deviation = 0.05f;
	public float average_stiffness = 41.67f;

	void Start() 
	{
		
	}
	
	void Update() 
	{
		
	}

	public void Step(int step)
	{
	}

	public void AnimationPause()
	{
	}

	public void AnimationResume()
	{
	}
}
