/*
 * Лабораторная L0710: КПД наклонной плоскости. Выбранное тело (грейдер, сани или снегоход - флаг
 * go...Bool, в том же порядке, что и у RopeDote) тянут тросом вверх по дороге. Сцена задаёт вместе
 * с флагом дорогу: lengthRoad - её длина, lengthHight - высота подъёма (м), и powerThrust - силу
 * тяги для этого тела (Н). Каждый кадр для выбранного тела: a1 = F l - полная работа, a2 = P h -
 * полезная работа (кДж; вес P - по массе Rigidbody тела), n = a2 / a1 - КПД, v - путь (м), который
 * точка крепления троса прошла с выбора тела.
 */
using UnityEngine;

public class Dotbind : MonoBehaviour {
    public bool goGraderBool;
    public bool goSledgeBool;
    public bool goSnowmobileBool;
    // Точки крепления троса на телах (дочерние объекты тел) и конец троса без тела.
    public GameObject lookAtPOsGrader;
    public GameObject lookAtSledge;
    public GameObject lookAtPOsSnowmobile;
    public GameObject dotFinish;
    // Задаются в сцене.
    public float lengthRoad;
    public float lengthHight;
    public float powerThrust;
    // Вычисляются.
    public float n;
    public float a1;
    public float a2;
    public float v;

    private GameObject current;
    private Vector3 startPos;

    void Update () {
        GameObject point;
        if (goGraderBool) point = lookAtPOsGrader;
        else if (goSledgeBool) point = lookAtSledge;
        else if (goSnowmobileBool) point = lookAtPOsSnowmobile;
        else { current = null; return; }

        if (point != current)
        {
            // Новое тело: путь считается от того места, где оно стоит.
            current = point;
            startPos = point.transform.position;
        }
        double weight = point.transform.parent.rigidbody.mass * Physics.gravity.magnitude;
        v = Round(Vector3.Distance(startPos, point.transform.position));
        a1 = Round(powerThrust * lengthRoad / 1000.0);
        a2 = Round(weight * lengthHight / 1000.0);
        n = Round(weight * lengthHight / (powerThrust * lengthRoad));
    }

    private static float Round(double value)
    {
        return (float)System.Math.Round(value, 2);
    }
}
