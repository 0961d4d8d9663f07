/*
 * Drives one measurable object. Activation plays its turn_up animation forward or backward, swaps
 * a moving background and a highlight plane, and starts or stops its fire emitters. While active,
 * Update stretches a graph line from the origin to (elapsed time, elapsed × speed) and cycles the
 * left and right particle systems together, one index each PeriodOfColorChange seconds. The
 * IsReady marker shows only when the object is completed and inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class L0703_ObjController : MonoBehaviour {
	
	public GameObject IsReady;
	
	/// <summary>
	/// Left and Right are used with the same index, so Right needs at least as many entries as
	/// Left.
	/// </summary>
	public ParticleSystem[] Left;
	public ParticleSystem[] Right;
	
	public ParticleEmitter[] fire;
	
	/// <summary>
	/// Index of the particle pair now emitting; wraps to 0 at Left.Length.
	/// </summary>
	private int currentParticleSystem = 0;
	private float lastChangedTime = 0f;
	private bool isActive = false;
	
	private bool completed = false;
	
	public float speed = 383.33334f;
	public float PeriodOfColorChange = 1f;

	public GameObject MovingBackground;
	public GameObject HightLightPlane;

	public Color graphColor;
	private GraphicLine line;
	/// <summary>
	/// Two points: the fixed origin and the end point moved in Update.
	/// </summary>
	private List<Vector2> graphPointsArray = new List<Vector2>();

	private float startTime = 0f;
	
	public bool Completed {
		get
		{
			return completed;
		}
		set {
			completed = value;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		graphPointsArray.Add(new Vector2(0,0));
		graphPointsArray.Add(new Vector2(0,0));
		line =new GraphicLine( graphPointsArray, graphColor );
		Plot.Instance.Lines.Add( line );
		Plot.Instance.InvalidateLines();
		// Start ends inactive, so the object begins lowered with nothing emitting.
		Activate(false);
	}
	
	public void Activate(bool active)
	{

		isActive = active;
		if(active)
		{
			lastChangedTime = Time.time;
			animation["turn_up"].speed = 1;
			animation["turn_up"].time = 0;
			animation.Play("turn_up");
			startTime = Time.time;
			MovingBackground.SetActive(true);
			HightLightPlane.SetActive(false);
		}
		else
		{
			// Starting at the clip length with speed −1 plays turn_up backwards from its end.
			animation["turn_up"].speed = -1;
			animation["turn_up"].time = animation["turn_up"].length;
			animation.Play("turn_up");
			MovingBackground.SetActive(false);
			HightLightPlane.SetActive(true);
		}
		
		// All left and right systems are switched off on both activation and deactivation; Update
		// turns on the next pair only after the first period passes.
		foreach(ParticleSystem pS in Left)
		{
			pS.enableEmission = false;
		}
		
		foreach(ParticleSystem pS in Right)
		{
			pS.enableEmission = false;
		}
		
		foreach(ParticleEmitter pS in fire)
		{
			pS.emit = active;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isActive)
		{
			float elapsed = (Time.time - startTime);
			// For example, 2 seconds after activation with speed 10 the end point is (2, 20).
			graphPointsArray[1] = new Vector2(elapsed, elapsed * speed);
			if(!animation.isPlaying) animation.CrossFade("fly");
			
			if(Time.time - lastChangedTime > PeriodOfColorChange)
			{
				Left[currentParticleSystem].enableEmission = false;
				Right[currentParticleSystem].enableEmission = false;
				
				lastChangedTime = Time.time;
				currentParticleSystem++;
				if(currentParticleSystem == Left.Length) currentParticleSystem = 0;
				
				Left[currentParticleSystem].enableEmission = true;
				Right[currentParticleSystem].enableEmission = true;
			}
			line.Invalidate();
		}
		
		if(Completed && !isActive)
		{
			IsReady.SetActive(true);
		}
		else
		{
			IsReady.SetActive(false);
		}
	}
	
	public int GetCurrentColorIndex()
	{
		return currentParticleSystem;
	}
}
