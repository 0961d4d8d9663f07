/*
 * Лабораторная L0710: КПД наклонной плоскости. Выбранное тело (грейдер, сани или снегоход - флаг
 * go...Bool, в том же порядке, что и у RopeDote) тянут тросом вверх по дороге к точке dotFinish с
 * постоянной скоростью. При выборе тела запоминается начало дороги: lengthRoad - её длина,
 * lengthHight - высота подъёма (м). Каждый кадр: v - пройденный путь (м), powerThrust - сила тяги
 * F = mg(sin a + mu cos a) (Н), a1 = F v - полная работа, a2 = mg h - полезная работа (кДж),
 * n = a2 / a1 - КПД. Масса и коэффициент трения каждого тела задаются в сцене.
 */
using UnityEngine;

public class Dotbind : MonoBehaviour {
    public bool goGraderBool;
    public bool goSledgeBool;
    public bool goSnowmobileBool;
    // Точки крепления троса на телах (дочерние объекты тел) и конец дороги.
    public GameObject lookAtPOsGrader;
    public GameObject lookAtSledge;
    public GameObject lookAtPOsSnowmobile;
    public GameObject dotFinish;
    // Задаются в сцене: массы (кг), коэффициенты трения, скорость троса (м/с).
    public float massGrader = 15000f;
    public float massSledge = 200f;
    public float massSnowmobile = 400f;
    public float frictionGrader = 0.05f;
    public float frictionSledge = 0.1f;
    public float frictionSnowmobile = 0.15f;
    public float speed = 1f;
    // Вычисляются.
    public float lengthRoad;
    public float lengthHight;
    public float powerThrust;
    public float n;
    public float a1;
    public float a2;
    public float v;

    private const double g = 9.8;
    private GameObject current;
    private Vector3 startPos;

    void Update () {
        float mass, friction;
        GameObject point;
        if (goGraderBool) { point = lookAtPOsGrader; mass = massGrader; friction = frictionGrader; }
        else if (goSledgeBool) { point = lookAtSledge; mass = massSledge; friction = frictionSledge; }
        else if (goSnowmobileBool) { point = lookAtPOsSnowmobile; mass = massSnowmobile; friction = frictionSnowmobile; }
        else { current = null; return; }

        Vector3 finish = dotFinish.transform.position;
        if (point != current)
        {
            // Новое тело: дорога от его точки крепления до конца.
            current = point;
            startPos = point.transform.position;
            lengthRoad = Round(Vector3.Distance(startPos, finish));
            lengthHight = Round(finish.y - startPos.y);
        }
        // Тянем тело (родителя точки крепления) к концу дороги.
        Transform body = point.transform.parent != null ? point.transform.parent : point.transform;
        body.position += Vector3.MoveTowards(point.transform.position, finish, speed * Time.deltaTime) - point.transform.position;

        double sin = lengthRoad > 0 ? lengthHight / lengthRoad : 0;
        double cos = System.Math.Sqrt(1 - sin * sin);
        double way = Vector3.Distance(startPos, point.transform.position);
        double force = mass * g * (sin + friction * cos);
        v = Round(way);
        powerThrust = Round(force);
        a1 = Round(force * way / 1000);
        a2 = Round(mass * g * way * sin / 1000);
        n = Round(sin / (sin + friction * cos));
    }

    private static float Round(double value)
    {
        return (float)System.Math.Round(value, 2);
    }
}
