using UnityEngine;

/// <summary>
/// Переключает этапы демонстрации и запускает активный объект.
/// </summary>
public class Demo_transc_main : Demo {
	
	ObjectSwitcher switcher;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		switcher = gameObject.GetComponent<ObjectSwitcher>();
	}
	
	/// <summary>
	/// Starts the scene.
	/// </summary>
	public void startScene ()
	{
		switcher.GetActiveGameObject().SendMessage("Exec", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Nexts the stage.
	/// </summary>
	public void nextStage ()
	{
		switcher.ActivateNext();
		switcher.GetActiveGameObject().SendMessage("Exec", SendMessageOptions.DontRequireReceiver);
	}

}
