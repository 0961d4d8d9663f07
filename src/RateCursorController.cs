/*
 * Turns this cursor's local height into a rate. The arrow keys move it 0.0002 per frame, its y is
 * clamped to min..max, and the rate counts tenths of that range down from the top, from 0 at max
 * to 10 at min.
 */
using UnityEngine;

public class RateCursorController : MonoBehaviour 
{
	private float rateValue;
	public float RateValue
	{
		get
		{
			Debug.Log("RateValue = " + rateValue);
			return rateValue;
		}
		set
		{
			rateValue = value;
		}
	}
	private float max;
	private float min;
	private float current;

	private float segmentationLenght;

	private GameObject cursor;
	private Vector3 locPos;

	private float intervalLenght;
	private float segmentLenght;

	void Start() 
	{
		max = 0.01899998f;
		min = 0.01079999f;

		segmentationLenght = 10.0f;
		intervalLenght = max - min;
		segmentLenght = intervalLenght / segmentationLenght;

		cursor = this.gameObject;
	}

	void Update() 
	{
		// Clamping runs after the key move and before the rate is computed, so the rate stays
		// within 0 to 10.
		KeyBoardListener();
		ChangePositionListener();
		CalculateRateValue();
	}

	private void ChangePositionListener()
	{
		locPos = cursor.transform.localPosition;
		current = locPos.y;

		if(current > max)
		{
			cursor.transform.localPosition = new Vector3(locPos.x, max, locPos.z);
			current = max;
		}

		if(current < min)
		{
			cursor.transform.localPosition = new Vector3(locPos.x, min, locPos.z);
			current = min;
		}
	}

	private void CalculateRateValue()
	{
		// E.g. the range is about 0.0082 and a segment about 0.00082, so a cursor one segment
		// below max reads 1.
		rateValue = (max - current) / segmentLenght;
	}

	private void KeyBoardListener()
	{
		if(Input.GetKey("up"))
		{
			locPos = cursor.transform.localPosition;
			cursor.transform.localPosition = new Vector3(locPos.x, locPos.y + 0.0002f, locPos.z);
		}
		
		if(Input.GetKey("down"))
		{
			locPos = cursor.transform.localPosition;
			cursor.transform.localPosition = new Vector3(locPos.x, locPos.y - 0.0002f, locPos.z);
		}
	}
}
