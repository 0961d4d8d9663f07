/*
 * Pins this object near a screen corner, offset by the indents and placed distance in front of the
 * camera. The position is recomputed every frame, also in the editor.
 */
using UnityEngine;

 [ExecuteInEditMode] 
public class SetAtScreenPosition : MonoBehaviour {
	

	public bool Left;
	public bool Bottom;
	
	public float HorizIndent;
	public float VerticIndent;

	public float distance;

	public Camera cam;

	Vector3 screenPos;

	void Awake()
	{
		// With a 1920-wide screen, HorizIndent 100 and Left false, x is 1820. z is the depth
		// passed to ScreenToWorldPoint.
		screenPos= new Vector3(
			Left? HorizIndent : Screen.width-HorizIndent, 
			Bottom? VerticIndent :  Screen.height-VerticIndent,
		    distance);

		if (!cam)
		{
			// Falls back to the main camera when none is assigned.
			cam = Camera.main;
		}
		gameObject.transform.position = cam.ScreenToWorldPoint(screenPos);
	}


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{

		screenPos= new Vector3(
			Left? HorizIndent : Screen.width-HorizIndent, 
			Bottom? VerticIndent :  Screen.height-VerticIndent,
			distance);
		gameObject.transform.position = cam.ScreenToWorldPoint(screenPos);
	}
}
