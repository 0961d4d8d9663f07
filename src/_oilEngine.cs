using UnityEngine;
using System.Collections;

public class СoilEngine : MonoBehaviour {
	public GameObject plugPluse;
	public GameObject plugMinus;
	public GameObject text1;
	public GameObject text2;
	public GameObject dotMum1;
	public GameObject dotMum2;
	public GameObject dotMum3;
	public GameObject rope1;
	public GameObject rope2;
	public GameObject rope3;
	public GameObject magnet;
	public GameObject arrow;
	public GameObject magnet2;
	public float arrowSpeedStep = 1.5f;
	public bool insertedIsMum1;
	public bool insertedIsMum2;
	public bool insertedIsMum3;
	public bool changeValueCoils40;
	public bool changeValueCoils3600;
	public bool animationN;
	public bool animationS;
	public bool angleBool;
	public bool resetObject;
	public bool arrowNull;
	public bool activateMagnet2;
	public bool animationDragN;
	public bool animationDragS;
	public bool animationRotateS;
	private float step;
	public float angleRage;

	// Use this for initialization
	void Start () {
		ChangeValueCoils40 ();
		magnet2.SetActive (false);
		rope1.SetActive (false);
		rope2.SetActive (false);
		rope3.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (insertedIsMum1)
		{
			InsertedIsMum1 ();
			insertedIsMum1 = false;
		}
		if (insertedIsMum2)
		{
			InsertedIsMum2 ();
			insertedIsMum2 = false;
		}
		if (insertedIsMum3)
		{
			InsertedIsMum3 ();
			insertedIsMum3 = false;
		}
		if (changeValueCoils40)
		{
			ChangeValueCoils40 ();
			changeValueCoils40 = false;
		}
		if (changeValueCoils3600)
		{
			ChangeValueCoils3600 ();
			changeValueCoils3600 = false;
		}
		if (animationN)
		{
			StartCoroutine ("AnimationN");
			animationN = false;
		}
		if (animationS)
		{
			StartCoroutine ("AnimationS");
			animationS = false;
		}
		if (resetObject)
		{
			ResetObject ();
			resetObject = false;
		}
		if (angleBool)
		{
			DetermineAngle ();
			angleBool = false;
		}
		if (arrowNull)
		{
			ArrowNull ();
			arrowNull = false;
		}
		if (activateMagnet2)
		{
			ActivateMagnet2 ();
			activateMagnet2 = false;
		}
		if (animationDragN)
		{
			StartCoroutine ("AnimationDragN");
			animationDragN = false;
		}
		if (animationDragS)
		{
			StartCoroutine ("AnimationDragS");
			animationDragS = false;
		}
		if (animationRotateS)
		{
			StartCoroutine ("AnimationRotateS");
			animationRotateS = false;
		}

	}
	void InsertedIsMum1()
	{
		plugPluse.transform.localPosition = dotMum1.transform.localPosition;
		rope1.SetActive (true);
		rope2.SetActive (false);
		rope3.SetActive (false);
	}
	void InsertedIsMum2()
	{
		plugPluse.transform.localPosition = dotMum2.transform.localPosition;
		rope1.SetActive (false);
		rope2.SetActive (true);
		rope3.SetActive (false);
	}
	void InsertedIsMum3()
	{
		plugPluse.transform.localPosition = dotMum3.transform.localPosition;
		rope1.SetActive (false);
		rope2.SetActive (false);
		rope3.SetActive (true);
	}
	void ChangeValueCoils40()
	{
		text2.SetActive (true);
		text1.SetActive (false);
	}
	void ChangeValueCoils3600()
	{
		text2.SetActive (false);
		text1.SetActive (true);
	}
	IEnumerator AnimationN()
	{
		magnet.transform.localRotation = Quaternion.Euler (270, 0, 0);
		magnet.transform.localPosition = new Vector3(-1.556019f,  -0.01872511f, 0.05186493f);
		while (magnet.transform.localPosition.y <= 1) {
			magnet.transform.localPosition = magnet.transform.localPosition + new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}


		while (magnet.transform.localPosition.x <= -0.9f) {
			magnet.transform.localPosition = magnet.transform.localPosition + new Vector3(0.03f,0,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}


		while (magnet.transform.localPosition.y >= 0.44f) {
			magnet.transform.localPosition = magnet.transform.localPosition - new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}

		//player animation done, reset so we do not get stuck in this corutine
		StopCoroutine ("AnimationN");
	}
	IEnumerator AnimationDragN()
	{
		while (magnet.transform.localPosition.y <= 1) {
			magnet.transform.localPosition = magnet.transform.localPosition + new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}


		while (magnet.transform.localPosition.x >= -1.55f) {
			magnet.transform.localPosition = magnet.transform.localPosition - new Vector3(0.03f,0,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}
		while (magnet.transform.localPosition.y >= 0.0236f) {
			magnet.transform.localPosition = magnet.transform.localPosition - new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}
		//player animation done, reset so we do not get stuck in this corutine
		StopCoroutine ("AnimationDragN");
	}
	IEnumerator AnimationS()
	{
		magnet.transform.localRotation = Quaternion.Euler (450, 180, 0);
		magnet.transform.localPosition = new Vector3(-1.556019f,  0.9112746f, 0.05186493f);
		while (magnet.transform.localPosition.y <= 1.8f) {
			magnet.transform.localPosition = magnet.transform.localPosition + new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}


		while (magnet.transform.localPosition.x <= -0.9f) {
			magnet.transform.localPosition = magnet.transform.localPosition + new Vector3(0.03f,0,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}


		while (magnet.transform.localPosition.y >= 1.33f) {
			magnet.transform.localPosition = magnet.transform.localPosition - new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}

		//player animation done, reset so we do not get stuck in this corutine
		StopCoroutine ("AnimationS");
	}
	IEnumerator AnimationDragS()
	{
		while (magnet.transform.localPosition.y <= 1.8f) {
			magnet.transform.localPosition = magnet.transform.localPosition + new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}


		while (magnet.transform.localPosition.x >= -1.55f) {
			magnet.transform.localPosition = magnet.transform.localPosition - new Vector3(0.03f,0,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}
		while (magnet.transform.localPosition.y >= 0.93f) {
			magnet.transform.localPosition = magnet.transform.localPosition - new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}
		//player animation done, reset so we do not get stuck in this corutine
		StopCoroutine ("AnimationDragS");
	}

	IEnumerator AnimationArrowPlus(float angle)
	{
		while (step <= angle) {
			step = step + arrowSpeedStep;
			arrow.transform.localRotation = Quaternion.Euler (0, 0, step);
			yield return new WaitForSeconds(0.001f);
		}
	}
	IEnumerator AnimationArrowMinus(float angle)
	{
		while (step >= angle) {
			step = step - arrowSpeedStep;
			arrow.transform.localRotation = Quaternion.Euler (0, 0, step);
			yield return new WaitForSeconds(0.001f);
		}
	}
	void DetermineAngle()
	{
		StopCoroutine ("AnimationArrowPlus");
		StopCoroutine ("AnimationArrowMinus");
		if (angleRage > step)
			StartCoroutine ("AnimationArrowPlus", angleRage);
		if (angleRage < step)
			StartCoroutine ("AnimationArrowMinus", angleRage);
	}
	void ArrowNull()
	{
		arrow.transform.localRotation = Quaternion.Euler (0, 0, 0);
	}
	void ActivateMagnet2()
	{
		magnet2.SetActive (true);
	}
	void ResetObject()
	{
		StopCoroutine ("AnimationArrowPlus");
		StopCoroutine ("AnimationArrowMinus");
		step = 0;
		angleRage = 0;
		ArrowNull ();
		insertedIsMum1 = false;
		insertedIsMum2 = false;
		insertedIsMum3 = false;
		changeValueCoils40 = false;
		changeValueCoils3600 = false;
		animationN = false;
		animationS = false;
		resetObject = false;
		arrowNull = false;
		activateMagnet2 = false;
		animationDragN = false;
		animationDragS = false;
		magnet.transform.localPosition = new Vector3(-1.556019f,  0.9112746f, 0.05186493f);
	}
	IEnumerator AnimationRotateS()
	{
		while (magnet.transform.localPosition.y <= 0.9) {
			magnet.transform.localPosition = magnet.transform.localPosition + new Vector3(0,0.03f,0);  //move from current position to setPos
			yield return new WaitForSeconds(0.01f);        //wait for 10milliseconds
		}
	}
}
