using UnityEngine;

public class AnimationDelegate : MonoBehaviour 
{
	/// <summary>
	/// Управляет поведением Animator разных частей ветрового комплекса.
	/// </summary>
	public StiffnessLogic logic;

	void Start()
	{

	}
	
	void Update()
	{
	
	}

	public void kAnimationPause()
	{
		logic.AnimationPause();
	}
}
