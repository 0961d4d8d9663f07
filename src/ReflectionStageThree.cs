/*
 * Each LateUpdate, places this object as the resultant of four force arrows. It also writes the
 * length of each arrow from CentralDot, and of the resultant, into labels in newtons. LateUpdate
 * runs after every Update, so arrows moved there are already in place.
 */
using UnityEngine;

public class ReflectionStageThree : MonoBehaviour {
	public Transform reflectObject;
	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject BackArrow;
	public GameObject ForwardArrow;
	public GameObject CentralDot;
	private Vector3 posObjectP1;
	private Vector3 posObjectP2;
	private Vector3 posObjectRezult;
	public TextMesh LeftText;
	public TextMesh RightText;
	public TextMesh BackText;
	public TextMesh ForwardText;
	public TextMesh RezultText;
	private float dist;
	
	void LateUpdate () 
	{
		posObjectP1 = (LeftArrow.transform.position + RightArrow.transform.position) / 2f;
		posObjectP2 = (BackArrow.transform.position + ForwardArrow.transform.position) / 2f;
		
		posObjectRezult = (posObjectP1 + posObjectP2) / 2f;		
		
		// M is the mean of the two arrow-pair midpoints, and the object goes to M plus the unit
		// vector from reflectObject times their distance, which is 2M minus reflectObject. For
		// example, reflectObject at the origin and M at (1,0,0) gives (2,0,0). If the two
		// coincide, the object lands on M.
		transform.position = posObjectRezult + ((( posObjectRezult -  reflectObject.transform.position).normalized) * Vector3.Distance(reflectObject.transform.position,posObjectRezult));
		
		LeftText.text = System.Math.Round(Vector3.Distance(LeftArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		RightText.text= System.Math.Round(Vector3.Distance(RightArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		BackText.text= System.Math.Round(Vector3.Distance(BackArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		ForwardText.text= System.Math.Round(Vector3.Distance(ForwardArrow.transform.position, CentralDot.transform.position),2).ToString() + " Н";
		
		// The resultant distance is divided by 2.5 before rounding, so a distance of 5 displays as
		// 2 Н.
		RezultText.text = System.Math.Round(Vector3.Distance(transform.position, CentralDot.transform.position)/2.5f,2).ToString() + " Н";
	}
}
