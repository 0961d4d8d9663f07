using UnityEngine;

/// <summary>
/// Смешивает анимацию в зависимости от расстояния до цели.
/// </summary>
public class Demo_transc_scaled : MonoBehaviour {
	
	public Transform target;
	
	bool needToUpdate = true;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		gameObject.animation.Play("idle");
	}
	
	void Update ()
	{
		if (needToUpdate)
		{
			float dist = Vector3.Distance ( gameObject.transform.position, target.position);
			if (dist < 1f && dist > 0.1f)
			{
				gameObject.animation.Blend("Take 001", Mathf.Sqrt(dist));
			}
			else if (dist < 0.1f)
			{
				gameObject.animation.Play("Take 001");
				needToUpdate = false;
			}
			else
			{
				gameObject.animation.Play("idle");
			}
		}
	}

}
