/*
 * Drives six stage objects from Inspector flags. Each frame, Update checks one-shot booleans, runs
 * the matching action and clears the flag so it fires once. A stage flag moves its object to the
 * local origin, activates it, applies a fixed scale and replays its animation in default wrap
 * mode. The other flags stop, start or hide all six stages at once.
 */
using UnityEngine;

public class D0717Logic : MonoBehaviour
{

    public GameObject PrefabStage1;
    public GameObject PrefabStage2;
    public GameObject PrefabStage3;
    public GameObject PrefabStage4;
    public GameObject PrefabStage5;
    public GameObject PrefabStage6;
    public GameObject PrefabStage5ScaleObject;

    public bool ActivateStopStartAnimation = false;
    public bool ActivateStartAnimation = false;
    public bool ActivateCollapseAllObject = false;
    public bool ActivateSetStageOwn = false;
    public bool ActivateSetStageTwo = false;
    public bool ActivateSetStageThree = false;
    public bool ActivateSetStageFour = false;
    public bool ActivateSetStageFive = false;
    public bool ActivateSetStageSix = false;



	void Start () {
	
	}
	
	void Update () {
	
	// Each flag is cleared right after its action, so setting it once triggers one run. Several
	// flags set together all run in this order in the same frame, so collapse runs before any
	// stage is shown again.
	if(ActivateStopStartAnimation == true)
	{
            SetStopStartAnimation();
		ActivateStopStartAnimation = false;
	}

	if(ActivateStartAnimation == true)
	{
            SetStartAnimation();
		ActivateStartAnimation = false;
	}

	if(ActivateCollapseAllObject == true)
	{
            CollapseAllObject();
		ActivateCollapseAllObject = false;
	}
	if(ActivateSetStageOwn == true)
        {
           SetNullPositionGameObject(PrefabStage1);
	    // Stages one, three and four get scale 2, stage two 0.7 and stage six 1, overwriting
	    // whatever scale the scene gave them.
	    PrefabStage1.transform.localScale = new Vector3(2, 2,2);
           PrefabStage1.animation.wrapMode = WrapMode.Default;
		PrefabStage1.animation.Play();
		ActivateSetStageOwn = false;
	}

	if(ActivateSetStageTwo == true)
	{
		SetNullPositionGameObject(PrefabStage2);
			PrefabStage2.transform.localScale = new Vector3(0.7f, 0.7f,0.7f);
		PrefabStage2.animation.wrapMode  = WrapMode.Default;
		PrefabStage2.animation.Play();
		ActivateSetStageTwo = false;
	}

	if(ActivateSetStageThree == true)
	{
		SetNullPositionGameObject(PrefabStage3);
			PrefabStage3.transform.localScale = new Vector3(2, 2,2);
		PrefabStage3.animation.wrapMode  = WrapMode.Default;
		PrefabStage3.animation.Play();
		ActivateSetStageThree = false;
	}

	if(ActivateSetStageFour == true)
	{
		SetNullPositionGameObject(PrefabStage4);
		PrefabStage4.transform.localScale = new Vector3(2, 2,2);
		PrefabStage4.animation.wrapMode  = WrapMode.Default;
		PrefabStage4.animation.Play();
		ActivateSetStageFour = false;
	}

	if(ActivateSetStageFive == true)
	{
		// For stage five the separate scale object is moved to the origin, activated and scaled,
		// while PrefabStage5 is activated and animated on its own.
		SetNullPositionGameObject (PrefabStage5ScaleObject);
		PrefabStage5.SetActive(true);
			PrefabStage5ScaleObject.transform.localScale = new Vector3(2, 2,2);
		PrefabStage5.animation.wrapMode  = WrapMode.Default;
		PrefabStage5.animation.Play();
		ActivateSetStageFive = false;
	}

	if(ActivateSetStageSix == true)
	{
		SetNullPositionGameObject(PrefabStage6);
			PrefabStage6.transform.localScale = new Vector3(1, 1,1);
		PrefabStage6.animation.wrapMode  = WrapMode.Default;
		PrefabStage6.animation.Play();
		ActivateSetStageSix = false;
	}
	
	}

	/// <summary>
	/// Resets wrap mode and stops the animation on all six stages.
	/// </summary>
	void SetStopStartAnimation()
	{
		PrefabStage1.animation.wrapMode = WrapMode.Default;
		PrefabStage1.animation.Stop();

		PrefabStage2.animation.wrapMode = WrapMode.Default;
		PrefabStage2.animation.Stop();

		PrefabStage3.animation.wrapMode = WrapMode.Default;
		PrefabStage3.animation.Stop();

		
		PrefabStage4.animation.wrapMode = WrapMode.Default;
		PrefabStage4.animation.Stop();

		PrefabStage5.animation.wrapMode = WrapMode.Default;
		PrefabStage5.animation.Stop();

		PrefabStage6.animation.wrapMode = WrapMode.Default;
		PrefabStage6.animation.Stop();
	}

	/// <summary>
	/// Only moves and activates stage one; the flag path in Update also sets its scale and plays
	/// it.
	/// </summary>
	void SetStageOwn()
	{
		SetNullPositionGameObject(PrefabStage1);
	}

	/// <summary>
	/// Zeroes local position and activates the object; callers then apply scale and playback.
	/// </summary>
	void SetNullPositionGameObject(GameObject gObject)
	{
			gObject.transform.localPosition = new Vector3( 0, 0, 0);
		gObject.SetActive(true);
	}

	/// <summary>
	/// Deactivates all six stages; the stage-five scale object keeps its own active state.
	/// </summary>
	void CollapseAllObject()
	{
		PrefabStage1.SetActive(false);
		PrefabStage2.SetActive(false);
		PrefabStage3.SetActive(false);
		PrefabStage4.SetActive(false);
		PrefabStage5.SetActive(false);
		PrefabStage6.SetActive(false);
	}

	/// <summary>
	/// Plays the default clip on all six stages without changing their wrap mode or active state.
	/// </summary>
	void SetStartAnimation()
	{
		PrefabStage1.animation.Play();
		PrefabStage2.animation.Play();
		PrefabStage3.animation.Play();
		PrefabStage4.animation.Play();
		PrefabStage5.animation.Play();
		PrefabStage6.animation.Play();
	}
}
