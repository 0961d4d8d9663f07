/*
 * Lets other scripts show or hide two dynamometer objects and place or animate Tools vertically.
 * Heights are accepted only strictly between 0 and 1; anything else is ignored without notice.
 */
using UnityEngine;
using System.Collections;

public class L07_08_Dynamo : MonoBehaviour {

	public GameObject FirstDynamo;
	public GameObject SecondDymano;
	public GameObject Tools;

	public L07_08_Dynamo () {}

	public void FirstDymanoVisible(bool visible)
	{
		if(this.FirstDynamo != null)
		{
			this.FirstDynamo.active = visible;
		}
	}

	public void SecondDymanoVisible(bool visible)
	{
		if(this.SecondDymano != null)
		{
			this.SecondDymano.active = visible;
		}
	}

	/// <summary>
	/// Jumps straight to the height; MoveToolsToNewHeight eases there instead.
	/// </summary>
	public void SetToolsHeight(float height)
	{
		if(height > 0 && height < 1)
		{
			Vector3 position = Tools.transform.localPosition;
			position.y = height;
			Tools.transform.localPosition = position;
		}
	}

	public void MoveToolsToNewHeight(float height)
	{
		if (height > 0 && height < 1)
		{
			StartCoroutine(MoveTools(height));
		}
	}

	/// <summary>
	/// Slerp with 0.2 * deltaTime covers about 0.33% of the remaining way per frame at 60 fps and
	/// stops within 0.01; called directly, it skips the range check.
	/// </summary>
	public IEnumerator MoveTools(float height)
	{
		Vector3 locPosition = Tools.transform.localPosition;
		var desirePosition = new Vector3 (locPosition.x, height, locPosition.z);
		while (Vector3.Distance(Tools.transform.localPosition, desirePosition) > 0.01) {
			Tools.transform.localPosition = Vector3.Slerp(Tools.transform.localPosition, desirePosition, 0.2f * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
}
