using Leap;
using UnityEngine;

using static Stereo3D;

public class ModeOptionSpike: MonoBehaviour
{
	/// <summary> The stereo mode. </summary>
	public StereoMode mode;

	/// <summary> The depth scale. </summary>
	public float DepthScale = 1.0f;

	void Start()
	{
	}

	void Update()
	{
	}

	void Awake()
	{
		// необходимо сохранить конфигурацию стерео3д между сценами
		DontDestroyOnLoad(transform.gameObject);
	}
}
