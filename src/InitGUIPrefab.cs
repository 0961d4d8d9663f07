using UnityEngine;

public class InitGUIPrefab: MonoBehaviour
{
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		GUIManager gUIManager = GUIManager.Instance;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
