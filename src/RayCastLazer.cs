/*
 * Each frame casts a ray along world +X, up to 20 units, and acts on the nearest collider by its
 * GameObject name. A Paper or Plumbum hit sets the gun's resultPower to the active ray's power
 * minus that obstacle's current loss and turns off the dosimeter's live mode. A dosimetr hit turns
 * live mode on, and any other hit or a miss changes nothing.
 */
using UnityEngine;

public class RayCastLazer : MonoBehaviour
{

	public PaperLogic paperLogicObject; // опр-ние paperlogic из Paper
	public PlumbumLogic plumbumLogicObject;
	public GunLogic gunLogicObject; // опр-ние gunLogic из gun
	public DozimetrLogic dozimetrLogicObject; 
    private float dist = 20.0f;


	void Start () 
	{

	}

	void Update () 
	{	
		// The direction is world X, not the object's own facing, so rotating this object does not
		// aim the ray.
		Ray _ray = new Ray (transform.position, new Vector3(1.0f, 0.0f, 0.0f));
		RaycastHit hit;
		if (Physics.Raycast(_ray, out hit, dist))
		{
			if (hit.collider.gameObject.name == "Paper")
			{
				if (gunLogicObject.activateAlphaRay == true) 
				{
                    // Later checks overwrite earlier ones, so with several flags set the gamma
                    // power wins. Example: alpha power 100 and a paper loss of 12 give 88.
                    gunLogicObject.resultPower = paperLogicObject.CalculatingPowerRays(gunLogicObject.powerAlphaRay);

				}
				if (gunLogicObject.activateBetaRay == true) 
				{
                    gunLogicObject.resultPower = paperLogicObject.CalculatingPowerRays(gunLogicObject.powerBetaRay);

				}
				if (gunLogicObject.activateGammaRay == true) 
				{
					gunLogicObject.resultPower = paperLogicObject.CalculatingPowerRays(gunLogicObject.powerGammaRay); // расчет мощности луча после преграды
				}
                dozimetrLogicObject.activateLiveStream = false;
			}
			if (hit.collider.gameObject.name == "Plumbum") 
			{
				if (gunLogicObject.activateAlphaRay == true) 
				{
					gunLogicObject.resultPower = plumbumLogicObject.CalculatingPowerRays(gunLogicObject.powerAlphaRay);

				}
				if (gunLogicObject.activateBetaRay == true) 
				{
					gunLogicObject.resultPower = plumbumLogicObject.CalculatingPowerRays(gunLogicObject.powerBetaRay);

				}
				if (gunLogicObject.activateGammaRay == true) 
				{
					gunLogicObject.resultPower = plumbumLogicObject.CalculatingPowerRays(gunLogicObject.powerGammaRay); // расчет мощности луча после преграды
				}
                dozimetrLogicObject.activateLiveStream = false;
			}
			if (hit.collider.gameObject.name == "dosimetr") 
			{

				dozimetrLogicObject.activateLiveStream = true;

			}

		}
	}
}
