using UnityEngine;

/// <summary>
/// Деммо урок 8_6.
/// </summary>
public class Demo_transc_bigPrevStart : MonoBehaviour {
	
	public string startAnimation = string.Empty;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		gameObject.animation.playAutomatically = false;
		
	}
	
	/// <summary>
	/// Выполняет регулирование.
	/// </summary>
	public void Exec ()
	{
		gameObject.animation.Play(startAnimation);
	}

}
