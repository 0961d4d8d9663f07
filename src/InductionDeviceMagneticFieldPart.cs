/*
 * Plays one field part's arrow animation forward or backward and shows one of two arrow meshes
 * depending on direction. Setting Speed or switching direction re-applies the clip speed, negated
 * when moving out.
 */
using UnityEngine;

public class InductionDeviceMagneticFieldPart : MonoBehaviour {
	
	
	public GameObject[] arrows;
	
	/// <summary>
	/// True shows each arrow's own mesh and hides its first child's; false swaps them.
	/// </summary>
	private bool moveIn = true;
	
	private float speed = 1f;
	public float Speed
	{
		get
		{
			return speed;
		}
		set
		{
			speed = value;
			CheckSpeed();
		}
	}
	// Use this for initialization
	void Start () 
	{
		CheckSpeed();
		CheckMovement();
	}
	
	void Update () 
	{
		
	}
	
	private void CheckMovement()
	{
		if(moveIn)
		{
			foreach(GameObject arrow in arrows)
			{
				arrow.GetComponent<MeshRenderer>().enabled = true;
				arrow.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
			}
		}
		else
		{
			foreach(GameObject arrow in arrows)
			{
				arrow.GetComponent<MeshRenderer>().enabled = false;
				arrow.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
			}
		}
	}
	
	private void CheckSpeed()
	{
		if(moveIn)
		{
			animation["Take 001"].speed = Speed;
		}
		else
		{
			// A negative clip speed plays "Take 001" in reverse, so the arrows run the other way
			// at the same rate.
			animation["Take 001"].speed = -Speed;
		}
	}
	
	public void StartMoveOut()
	{
		moveIn = false;
		CheckSpeed();
		CheckMovement();
	}
	
	public void StartMoveIn()
	{
		moveIn = true;
		CheckSpeed();
		CheckMovement();
	}
	
}
