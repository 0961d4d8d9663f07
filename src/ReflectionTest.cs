/*
 * Each LateUpdate, places this object as the resultant of two force arrows by the parallelogram
 * rule (reflectObject mirrored through the middle of the arrows' ends) and writes each arrow's
 * length and the resultant into labels.
 */
using UnityEngine;
public class ReflectionTest : MonoBehaviour {
	public Transform reflectObject;
	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject CentralDot;
	private Vector3 posObjectRezult;
	
	public TextMesh LeftText;
	public TextMesh RightText;
	public TextMesh RezultText;
	
	void LateUpdate () 
	{
		posObjectRezult = (LeftArrow.transform.position + RightArrow.transform.position) / 2f;
		
		// With reflectObject at CentralDot this is the fourth corner of the parallelogram, Left + Right - CentralDot.
		transform.position = posObjectRezult + ((( posObjectRezult -  reflectObject.transform.position).normalized) * Vector3.Distance(reflectObject.transform.position,posObjectRezult));
		
		LeftText.text = System.Math.Round(Vector3.Distance(LeftArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		RightText.text= System.Math.Round(Vector3.Distance(RightArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		RezultText.text = System.Math.Round(Vector3.Distance(transform.position, CentralDot.transform.position),2).ToString() + " Н";
	}
}
