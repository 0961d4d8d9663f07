using UnityEngine;

/// <summary>
/// Переключает этапы демонстрации и запускает активный объект.
/// </summary>
public class Demo_transc_main : Demo {
	
	ObjectSwitcher s;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		s = gameObject.GetComponent<ObjectSwitcher>();
	}
	
	/// <summary>
	/// Starts the scene.
	/// </summary>
	public void startScene ()
	{
		s.GetActiveGameObject().SendMessage("Exec", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Nexts the stage.
	/// </summary>
	public void nextStage ()
	{
		s.ActivateNext();
		s.GetActiveGameObject().SendMessage("Exec", SendMessageOptions.DontRequireReceiver);
	}

}
