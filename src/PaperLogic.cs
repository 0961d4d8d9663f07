using UnityEngine;

public class PaperLogic : MonoBehaviour 
{
    private float stoppingPower; // потеря мощности излучения в бумаге
    private float time;
    private float timer;

    void Update () 
    {
        timer += Time.deltaTime; // ф-ция времени
        if (timer > 0.5f) 
        {
            timer = 0;
            stoppingPower = Random.Range (5.0f, 20.0f); // рандомайзер для значения потери мощности с бумагой

        }
    }

    public float CalculatingPowerRays(float powerRay)
    {
        return powerRay - stoppingPower; // расчет поглощ мощности с учетом потери, и выход из функции
    }
}
