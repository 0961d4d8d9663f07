/*
 * Drives a lab scene with dynamometer setups from public trigger flags: Update checks each
 * Activate flag, runs its action once and clears it, so setting a flag from the inspector or
 * another script fires the action on the next Update. Show and hide actions toggle through private
 * bools that start true, so the first trigger shows the object. Animation coroutines move the
 * dynamometer cases and bar prefabs in fixed steps about every 0.01 s, and each frame the cursor's
 * x follows PointTracking.
 */
using UnityEngine;
using System.Collections;

public class L07_07Engine : MonoBehaviour {

	public GameObject SecondGorizontalBar;
	public GameObject FirstGorizontalBar;
	public GameObject StartGorizontalPosition;
	public GameObject GorizontalPrefab;
	public GameObject CaseDynamometrGorizontal;
	public GameObject HookDynamometrGorizontal;
	public GameObject VerticalPrefab;
	public GameObject HookDynamometrVertikal;
	public GameObject CaseDynamometrVertical;
	public GameObject StartVerticalPosition;
	public GameObject PointTracking;
	public GameObject Cursor;
	public GameObject Board;
	public GameObject FirstWeight;
	public GameObject SecondWeight;

	public bool ActivateSecondBar;
	public bool ActivateRestartPositionGorizontalPrefab;
	public bool ActivateRestartPositionVerticalPrefab;
	public bool ActivateAnimationGorizontalDynamometr;
	public bool ActivateAnimationVerticalDynamometr;
	public bool ActivateSetTextureBoardRubber;
	public bool ActivateSetTextureBoardGlass;
	public bool ActivateCursore;
	public bool ActivateAnimationRollBackVertical;
	public bool ActivateSwitchFirstWeight;
	public bool ActivateSwitchSecondWeight;

	/// <summary>
	/// Loops stop once a coordinate passes its threshold, so they overshoot by up to one step.
	/// </summary>
	public float DistanaceMovementGorizontalBar = 0.3741183f;
	public float DistanceMovementVerticalBar = 0.3f;
	public float CaseMoveDistance = 0.374145f;
	public float CaseRollback = 0.3045713f;

	public Texture RubberTex;
	public Texture GlassTex;

	/// <summary>
	/// While one of these is true, the next toggle shows its object.
	/// </summary>
	bool switchTwoBar = true;
	bool switchCursor = true;
	bool switchFirstWeight = true;
	bool switchSecondWeight = true;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

		if(ActivateSecondBar)
		{
			SwitchTwoBar();
			ActivateSecondBar = false;
		}

		if(ActivateRestartPositionGorizontalPrefab)
		{
			RestartPositionGorizontalBarAndDynamometr();
			ActivateRestartPositionGorizontalPrefab = false;
		}

		if(ActivateRestartPositionVerticalPrefab)
		{
			RestartPositionVerticalBarAndDynamometr();
			ActivateRestartPositionVerticalPrefab = false;
		}

		if(ActivateAnimationGorizontalDynamometr)
		{
			// A coroutine starts on each trigger, so triggering again mid-animation runs a second
			// copy alongside the first.
			StartCoroutine(AnimationGorizontalDinamometr());
			ActivateAnimationGorizontalDynamometr = false;
		}

		if(ActivateAnimationVerticalDynamometr)
		{
			StartCoroutine(AnimationVerticalDynamometr());
			ActivateAnimationVerticalDynamometr = false;
		}
		
		if(ActivateSetTextureBoardRubber)
		{
			// The flag is cleared only after the call, because SetTextureBoard reads it to pick
			// the texture.
			SetTextureBoard();
			ActivateSetTextureBoardRubber = false;
		}

		if(ActivateSetTextureBoardGlass)
		{
			SetTextureBoard();
			ActivateSetTextureBoardGlass = false;
		}
		
		if(ActivateCursore)
		{
			ActivateCursor();
			ActivateCursore = false;
		}
		
		if(ActivateAnimationRollBackVertical)
		{
			StartCoroutine(AnimationRollBackVertical());
			ActivateAnimationRollBackVertical = false;
		}

		if(ActivateSwitchFirstWeight)
		{
			SwitchFirstWeight();
			ActivateSwitchFirstWeight = false;
		}

		if(ActivateSwitchSecondWeight)
		{
			SwitchSecondWeight();
			ActivateSwitchSecondWeight = false;
		}
		
		// Copies only PointTracking's world x and keeps the cursor's own y and z, even while the
		// cursor is hidden.
		Cursor.transform.position = new Vector3(PointTracking.transform.position.x,Cursor.transform.position.y,Cursor.transform.position.z);

	}
	
	void SwitchTwoBar()
	{
		if(switchTwoBar)
		{
			SecondGorizontalBar.SetActive(true);
			switchTwoBar = false;
		}else
		{
			SecondGorizontalBar.SetActive(false);
			switchTwoBar = true;
		}
	}

	void SwitchFirstWeight()
	{
		if(switchFirstWeight)
		{
			FirstWeight.SetActive(true);
			switchFirstWeight = false;
		}else
		{
			FirstWeight.SetActive(false);
			switchFirstWeight = true;
		}
	}

	void SwitchSecondWeight()
	{
		if(switchSecondWeight)
		{
			SecondWeight.SetActive(true);
			switchSecondWeight = false;
		}else
		{
			SecondWeight.SetActive(false);
			switchSecondWeight = true;
		}
	}
	
	void RestartPositionGorizontalBarAndDynamometr()
	{
		GorizontalPrefab.transform.position = StartGorizontalPosition.transform.position;
	}
	
	void RestartPositionVerticalBarAndDynamometr()
	{
		VerticalPrefab.transform.position = StartVerticalPosition.transform.position;
		// Restores the case's local y to 0.3358408 and keeps its x and z.
		CaseDynamometrVertical.transform.localPosition = new Vector3(CaseDynamometrVertical.transform.localPosition.x, 0.3358408f, CaseDynamometrVertical.transform.localPosition.z);
	}
	
	/// <summary>
	/// If both flags are set, both branches run, glass last; only glass changes colour and shader,
	/// so a later rubber switch keeps them.
	/// </summary>
	void SetTextureBoard()
	{
		if(ActivateSetTextureBoardRubber)
		{
			Board.renderer.material.SetTexture("_MainTex",RubberTex);
		}

		if(ActivateSetTextureBoardGlass)
		{
			Board.renderer.material.SetTexture("_MainTex",GlassTex);
			Board.renderer.material.SetColor("_MainColor",new Color32(201, 201, 201,255));
			Board.renderer.material.shader = Shader.Find("Transparent/Parallax Diffuse");
		}
	}

	void ActivateCursor()
	{
		if(switchCursor)
		{
			Cursor.SetActive(true);
			switchCursor = false;
		}else
		{
			Cursor.SetActive(false);
			switchCursor = true;
		}
	}

	/// <summary>
	/// Pushes the case +0.001 per tick past CaseMoveDistance, then moves the bar +0.005 per tick
	/// past DistanaceMovementGorizontalBar; a final rollback takes the case under 0.2489225.
	/// </summary>
	IEnumerator AnimationGorizontalDinamometr()
	{
		while(CaseDynamometrGorizontal.transform.localPosition.x <= CaseMoveDistance)
		{
			Debug.Log("Первый метод анимации");
			CaseDynamometrGorizontal.transform.localPosition += new Vector3(0.001f,0,0);
			yield return new WaitForSeconds(.01f);
		}
		
		// Not waited on, so the case rollback and the bar move run together; if it still runs when
		// AnimationRaollbackStop starts, both lower the case each tick.
		StartCoroutine(AnimationRollbackCaseDynamometr());
		
		while(GorizontalPrefab.transform.localPosition.x <= DistanaceMovementGorizontalBar)
		{
			Debug.Log("Второй метод анимации");
			GorizontalPrefab.transform.localPosition += new Vector3(0.005f,0,0);
			yield return new WaitForSeconds(.01f);
		}

		StartCoroutine(AnimationRaollbackStop());

	}
	
	IEnumerator AnimationRollbackCaseDynamometr()
	{
		while(CaseDynamometrGorizontal.transform.localPosition.x >= CaseRollback)
		{
			
			CaseDynamometrGorizontal.transform.localPosition -= new Vector3(0.001f,0,0);
			yield return new WaitForSeconds(.01f);
		}
	}
	
	IEnumerator AnimationRaollbackStop()
	{		
		while(CaseDynamometrGorizontal.transform.localPosition.x >= 0.2489225f)
		{			
			CaseDynamometrGorizontal.transform.localPosition -= new Vector3(0.001f,0,0);
			yield return new WaitForSeconds(.01f);
		}
	}
	
	/// <summary>
	/// Two phases: the case slides +0.01 in x past DistanceMovementVerticalBar, then the prefab
	/// rises +0.01 in y past 1.435336.
	/// </summary>
	IEnumerator AnimationVerticalDynamometr()
	{
		while(CaseDynamometrVertical.transform.localPosition.x <= DistanceMovementVerticalBar)
		{
			CaseDynamometrVertical.transform.localPosition += new Vector3(0.01f,0,0);
			yield return new WaitForSeconds(.01f);
		}
		
		while(VerticalPrefab.transform.localPosition.y <= 1.435336f)
		{
			VerticalPrefab.transform.localPosition += new Vector3(0,0.01f,0);
			yield return new WaitForSeconds(.01f);
		}
	}

	/// <summary>
	/// Reverses the vertical animation: lowers the prefab to y 1.17 or below, then slides the case
	/// back to x 0.248 or below.
	/// </summary>
	IEnumerator AnimationRollBackVertical()
	{
		while(VerticalPrefab.transform.localPosition.y > 1.17f)
		{
			VerticalPrefab.transform.localPosition -= new Vector3(0,0.01f,0);
			yield return new WaitForSeconds(.01f);
		}

		while(CaseDynamometrVertical.transform.localPosition.x > 0.248f)
		{
			CaseDynamometrVertical.transform.localPosition -= new Vector3(0.01f,0,0);
			yield return new WaitForSeconds(.01f);
		}
	}
}
