using UnityEngine;

public class DozimetrLogic : MonoBehaviour {

	public GunLogic gunLogicObject; // объект из Gun с скриптом GunLogic
	public TextMesh textDoseRadiation; 
	public L09_17Engine mainEngine;
	public bool activateLiveStream; // активация пречитки величины излучения вживую
	public bool activateMeasurementNormalBackground; // активация изменения величина излучения в соответствии с солнечным лучом, фоновым излучением
	public int dozimetrValue; // обычное значение дозиметра при фоновом излучении, солнечном
	public int paperDozimerValue; // выаолнения задачи с помощью измерения с бумагой длин пробега -> это значение записывается
	public int plumbumDozimetrValue; // - // -, только в случае измерения с свинцом
	private float time;
	private float timer;

	void Start () 
	{

	}
	

	void Update () 
	{

        // выставление значений дозиметра соответственно фоновом излучению и значениям излучения 
		if (activateLiveStream == false && activateMeasurementNormalBackground == false) 
		{
			dozimetrValue = (int)gunLogicObject.resultPower; // вывод значения излучения с пушки в глобальную переменную
			textDoseRadiation.text = dozimetrValue.ToString ();

		}
		else
		{
			if (gunLogicObject.activateAlphaRay == true) 
			{
				dozimetrValue = (int)gunLogicObject.powerAlphaRay; // вывод значения излучения с пушки в глобальную переменную
				textDoseRadiation.text = dozimetrValue.ToString ();
				Debug.Log ("pizdec");
			}
			if (gunLogicObject.activateBetaRay == true) 
			{
				dozimetrValue = (int)gunLogicObject.powerBetaRay; // вывод значения излучения с пушки в глобальную переменную
				textDoseRadiation.text = dozimetrValue.ToString ();
			}
			if (gunLogicObject.activateGammaRay == true) 
			{
				dozimetrValue = (int)gunLogicObject.powerGammaRay; // вывод значения излучения с пушки в глобальную переменную
				textDoseRadiation.text = dozimetrValue.ToString ();
			}
		}

		if (activateMeasurementNormalBackground == true) 
		{
			timer += Time.deltaTime;
			if (timer > 0.05f) 
			{
				timer = 0;
				dozimetrValue = (int)Random.Range (20.0f, 50.0f);
				textDoseRadiation.text = dozimetrValue.ToString ();
			}
		}

        // записывание значений в соответствии с требованиями урока
		if (mainEngine.activatePaper == true) 
		{
			paperDozimerValue = dozimetrValue;
		}
		if (mainEngine.activatePlumbum == true) 
		{
			plumbumDozimetrValue = dozimetrValue;
		}
	}
}
