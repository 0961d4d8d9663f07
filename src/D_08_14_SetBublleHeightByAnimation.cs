using UnityEngine;


/// <summary>
/// Задает высоту подъема пузырьков по времени анимации.
/// </summary>
public class D_08_14_SetBublleHeightByAnimation : MonoBehaviour {
	
	public string animation;
	
	public float upDir;
	
	public GenerateVolume aqua;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		print ( gameObject.animation [animation].time );
		
		if ( gameObject.animation[animation].time >= gameObject.animation[animation].length - 1 )
		{
			aqua.heightFly = 0.15f;
		}
		else
			if ( gameObject.animation[animation].time == 0 )
		{
		}
		else
		{
			aqua.heightFly = upDir * (gameObject.animation[animation].time / gameObject.animation[animation].length);
		}
	}
}
