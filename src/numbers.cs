/*
 * Slides a number label left at a constant speed. When sent Respawn it shows the new number and
 * jumps back to the start position recorded in Start. GetNumber parses the shown text back to an
 * int.
 */
using UnityEngine;

public class numbers : MonoBehaviour 
{

		public TextMesh number;

	private Vector3 startPosition;
	public float speed = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		startPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(Vector3.left * Time.deltaTime * speed);
	}
	
	void Respawn(int num)
	{
		number.text = num.ToString();
		transform.position = startPosition;
	}
	
	public int GetNumber()
	{
		return int.Parse(number.text);
	}
}
