using UnityEngine;

public class PlumbumLogic : MonoBehaviour
{
    //Потери для свинцового кирпича, после каждого если столкновение

    private float stoppingPower;
    private float time;
    private float timer;


	// Update is called once per frame
	void Update () 
    {
        timer += Time.deltaTime;
        if (timer > 0.5f) 
        {
            timer = 0;
            stoppingPower = Random.Range (10f, 100f); // рандомайзер для значения потери мощности со свинцом

        }
	}

    public float CalculatingPowerRays(float powerRay)
    {
        return powerRay - stoppingPower; // расчет итоговой мощности излучения, выход из функции
    }
}
