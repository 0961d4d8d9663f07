using UnityEngine;

public class PlumbumLogic : MonoBehaviour
{
    //Потери для свинцового кирпича, после каждого если столкновение

    private float stoppingPower;
    private float time;
    private float _Time;


	// Update is called once per frame
	void Update () 
    {
        _Time += Time.deltaTime;
        if (_Time > 0.5f) 
        {
            _Time = 0;
            stoppingPower = Random.Range (10f, 100f); // рандомайзер для значения потери мощности со свинцом

        }
	}

    public float CalculatingPowerRays(float powerRay)
    {
        return powerRay - stoppingPower; // расчет итоговой мощности излучения, выход из функции
    }
}
