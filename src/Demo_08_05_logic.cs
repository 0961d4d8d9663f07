/*
 * Steps through the switcher's objects. Animated ones play their animation; others reveal their
 * water pieces one by one through Water_Dynamic, which clears ready while running.
 */
using UnityEngine;

public class Demo_08_05_logic: MonoBehaviour 
{

	public ObjectSwitcher s;
	public GameObject waterObject;
	
	public Water_Dynamic waterController;
	
	public bool ready;
	
	public void init ()
	{
		// Only stages without an Animation get a water transform, found by a fixed child name,
		// with its pieces hidden.
		if ( !s.GetActiveGameObject().GetComponent<Animation>())
		{
		
		waterController.setWater ( s.GetActiveGameObject().GetComponentInChildren<Transform>().Find("Dummy001"));
		waterController.HideWater();
		}
	}
	
	/// <summary>
	/// Starts the scene.
	/// </summary>
	public  void startScene ()
	{
		if	( s.GetActiveGameObject().GetComponent<Animation>())
		{
			
			foreach (MeshRenderer m in s.GetComponentsInChildren <MeshRenderer> ())
			{
					m.enabled = true;
			}
			s.GetActiveGameObject().animation.Play();
		}
		else
		{
			// StartWater is a plain method returning an enumerator, so this call runs its body at
			// once.
			waterController.StartWater();
		}
			waterObject.animation.Play("baloon");
	}
	
	/// <summary>
	/// Nexts the stage.
	/// </summary>
	public void nextStage ()
	{
		if (ready)
		{
			// Ignored while ready is false, so a stage cannot be skipped mid-playback.
			waterObject.animation.Play("idle", PlayMode.StopAll);
			s.ActivateNext();
			init();
		}
	}
	
	
}
