/*
 * Adds the rigidbody of the switcher's active object to the target scalepan whenever this object
 * is within Distance of it. With IsWeights true it repeats at most once per TimeInterval while
 * close; otherwise it adds once and disables itself. Nothing happens while the target scalepan is
 * inactive.
 */
using UnityEngine;

[RequireComponent (typeof (ObjectSwitcher))]

/// <summary>
/// Add weight in to target scalepan on near
/// </summary>
public class AddWeightOnNear : MonoBehaviour 
{
	/// <summary>
	/// Scalepan that will be get new weight
	/// </summary>
	public Scalepan Target;
	
	/// <summary>
	/// Distance to target scalepan - as I understand it need for adding weight;
	/// </summary>
	public float Distance;
	
	/// <summary>
	/// Minimum seconds between additions while in range; lastExecTime starts at 0, so the first
	/// addition needs Time.time to pass TimeInterval.
	/// </summary>
	public float TimeInterval;
	
	/// <summary>
	/// for adding sevaral weights of one become false
	/// </summary>
	public bool IsWeights = true;
	
	private ObjectSwitcher objSwitcher;
	
	private float lastExecTime;
	
	void Start()
	{
		objSwitcher = gameObject.GetComponent<ObjectSwitcher>();
		lastExecTime = 0;
	}
	
	void Update()
	{
		if(!Target.gameObject.activeInHierarchy)
			return;
		
		if(Vector3.Distance(transform.position, Target.transform.position) < Distance  &&
			lastExecTime + TimeInterval < Time.time)
		{
			Target.AddWeight(objSwitcher.GetActiveGameObject().rigidbody);
			
			if(IsWeights)
			{
				lastExecTime = Time.time;
			}else{
				// Disabling stops Update, so no more weight is added until the component is
				// enabled again.
				enabled = false;
			}
		}
	}
}
