using UnityEngine;

/// <summary>
/// Тест котроллер 7.19 Примера тепло и механическая энергия
/// </summary>
public class Demo_07_19_Controller : MonoBehaviour {
	
	public RevolvesAroundZ turbine;												///<ссылка на турбинут
	public ParticleEmitter burnerFlame;											///<ссылка на эмиттер горелки
	public ParticleSystem pusherSteam ;											///<ссылка на эмиттер пар из насоса
	public ParticleSystem boilingWater;											///<ссылка на эмиттер кипочения в нутри
	private int boilderIntensiviti;
	public float turbineSpeedDelta = 0.001f;
	public float maxTurbineSpeed = -1f;
	public float maxBoilerIntersivity = 500f;
	public float maxPusherSteamIntensivity = 50f;
	
	public GameObject lamp1;														///ссылка на  лампочку1
	public GameObject lamp2;														///ссылка на  лампочку2
	public GameObject lamp3;														///ссылка на  лампочку3
	
	private bool IsExecuting;
	
	// Use this for initialization
	void Start () {
	MoreLampLight();
	}
	
	// Update is called once per frame
	void Update () {
		if (IsExecuting)
		{	
			MoreTurbineSpeed();
			MoreBoilingIntesivity();
			MoreSteamEmmision();
			MoreLampLight();
		}
	}
	
	/// <summary>
	///Каждый кадр добовляем скорость турбине
	/// </summary>
	void MoreTurbineSpeed()
	{
		if (pusherSteam.emissionRate > maxPusherSteamIntensivity/5f && turbine.speed > maxTurbineSpeed)
			turbine.speed -= turbineSpeedDelta;
	}
	
	/// <summary>
	///Каждый кадр добавляем интенсивность кипения воды в котле.
	/// </summary>
	void MoreBoilingIntesivity()
	{
		if ( boilingWater.emissionRate < maxBoilerIntersivity )
		{	boilingWater.emissionRate += 0.3f;
			boilingWater.emissionRate *= 1.003f;
		}
		
	}
	
	/// <summary>
	///Каждый кадр добавляем пару на насосе.
	/// </summary>
	void MoreSteamEmmision()
	{
		if (pusherSteam.emissionRate < maxPusherSteamIntensivity)
			pusherSteam.emissionRate *= 1.02f;
	}
	
	/// <summary>
	///Каждый кадр меняем свечение лампочек в соответствии со скоростью вращения лопастей.
	/// </summary>
	void MoreLampLight()
	{
		
		Color cur = lamp1.renderer.material.GetColor("_TintColor");
		cur.a = Mathf.Abs(turbine.speed);
		lamp1.renderer.material.SetColor("_TintColor", cur);
		lamp2.renderer.material.SetColor("_TintColor", cur);
		lamp3.renderer.material.SetColor("_TintColor", cur);
	}
	
	/// <summary>
	///Выполнять с начала
	/// </summary>
	public void Execute()
	{
		IsExecuting = true;
		burnerFlame.active = true;
		pusherSteam.active = true;
	}
	
	/// <summary>
	///Остановить выполнение
	/// </summary>
	public void Stop()
	{
		IsExecuting = false;
		burnerFlame.active = false;
		pusherSteam.active = false;
	}
}
