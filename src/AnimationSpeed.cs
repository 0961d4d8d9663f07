using UnityEngine;


/// <summary>
/// Управляет скоростью анимации и определенные анимации можно проиграть в обратную сторону.
/// </summary>
public class AnimationSpeed : MonoBehaviour {
	
	private bool startTrigger;
	public float animationSpeed = 1f;
	public bool inversePlayBack = false;
	
	public string[] applyToAnimation;
	
	public bool destroyOnFinish = false;
	
	void Start ()
	{
		foreach (string anim in applyToAnimation)
		{
			if (inversePlayBack)
			{
			animation[anim].time = animation[anim].length;
			}
			animation[anim].speed = inversePlayBack ? -Mathf.Abs(animationSpeed) : animationSpeed;
		}
	}
	
	void Update () 
	{
		if (destroyOnFinish)
		{
			if ( !animation.isPlaying)
			{
			if (!inversePlayBack)
				DestroyGo ();
			}
		}
	}
	
	/// <summary>
	/// Destroys the go.
	/// </summary>
	public void DestroyGo() 
	{
		Destroy ( gameObject );
	}
}
