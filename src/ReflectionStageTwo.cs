/*
 * Each LateUpdate, places this object as the resultant of three force arrows and writes each
 * arrow's length and the resultant into labels.
 */
using UnityEngine;
public class ReflectionStageTwo : MonoBehaviour {
	public Transform reflectObject;
	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject BackArrow;
	public GameObject CentralDot;
	private Vector3 posObjectP1;
	private Vector3 posObjectRezult;
	
	public TextMesh LeftText;
	public TextMesh RightText;
	public TextMesh BackText;
	public TextMesh RezultText;
	
	
	
	private float dist;
	
	void LateUpdate () 
	{
		posObjectP1 = (LeftArrow.transform.position + RightArrow.transform.position) / 2f;
		
		// The back arrow gets half the weight and the left and right arrows a quarter each. For
		// example, left (2,0,0), right (0,0,2) and back (0,0,-2) give M = (0.5,0,-0.5).
		posObjectRezult = (posObjectP1 + BackArrow.transform.position) / 2f;		
		// Places the object at 2M minus reflectObject, mirroring reflectObject through M.
		transform.position = posObjectRezult + ((( posObjectRezult -  reflectObject.transform.position).normalized) * Vector3.Distance(reflectObject.transform.position,posObjectRezult));
		
		LeftText.text = System.Math.Round(Vector3.Distance(LeftArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		RightText.text= System.Math.Round(Vector3.Distance(RightArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		BackText.text= System.Math.Round(Vector3.Distance(BackArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		// As in the four-arrow stage, the resultant distance is divided by 2.5 and rounded to two
		// decimals.
		RezultText.text = System.Math.Round(Vector3.Distance(transform.position, CentralDot.transform.position)/2.5f,2).ToString() + " Н";
	}
}
