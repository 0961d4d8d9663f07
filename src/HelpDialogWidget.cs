using UnityEngine;

public abstract class HelpDialogWidget : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}


	public abstract void RecalculateSize();
	public abstract UIWidget Widget { get; }
}
