/*
 * Holds the gun's ray state: three ray flags and their powers, which other scripts read, and a
 * particle object shown while any flag is set. activateDisableRays is a one-shot request that the
 * next Update handles and then clears.
 */
using UnityEngine;

public class GunLogic : MonoBehaviour {

	public bool activateAlphaRay; // активация луча альфа-распада
	public bool activateBetaRay; // - // - бета
	public bool activateGammaRay; // - // - гамма
	public bool activateDisableRays;
	public float powerAlphaRay = 100;
	public float powerBetaRay = 200;
	public float powerGammaRay = 150;
	private float dist = 20.0f; // глобальная дистанция луча
	public float resultPower; // выходная мощность дозиметра
	public PaperLogic paperLogicObject; // опр-ние paperlogic из Paper
	public GameObject particledObject;

	void Start () 
	{
		// Particles stay hidden until some ray flag is set.
		particledObject.SetActive (false);
	}
	
	void Update () 
	{
		if (activateAlphaRay == true) 
		{
			particledObject.SetActive (true);
		}
		if (activateBetaRay == true) 
		{
			particledObject.SetActive (true);
		}
		if (activateGammaRay == true) 
		{
			particledObject.SetActive (true);
		}
		if (activateDisableRays == true) 
		{
			// Clearing the flags here keeps the checks above from showing the particles again on
			// the next frame.
			DisableRays ();
			activateDisableRays = false;
		}
	}

    // метод отключения всех лучей
	public void DisableRays()
	{
		activateAlphaRay = false;
		activateBetaRay = false;
		activateGammaRay = false;
		particledObject.SetActive (false);
	}
}
