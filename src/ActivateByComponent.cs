using UnityEngine;

/// <summary>
/// Класс ActivateByComponent включает компоненты по имени.
/// </summary>
public class ActivateByComponent : MonoBehaviour 
{

	public string component;
	
	/// <summary>
	/// Включает или выключает компоненты заданного типа у дочерних объектов.
	/// </summary>
	public void Enable (bool t)
	{
		
		foreach (var i in transform.GetComponentsInChildren(System.Type.GetType(component)))
			{
				var script = (MonoBehaviour) i;
				script.enabled = t;
			}
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () 
	{
	}
}
