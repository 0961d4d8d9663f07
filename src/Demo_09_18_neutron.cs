/*
 * A neutron that, on Start, claims the nearest unclaimed nucleus within SearchScale and then flies
 * toward it. FindNearestAth scans the overlapping colliders for Demo_09_18_athom components that
 * are not yet Targeted and keeps the closest one. It marks that nucleus Targeted so other neutrons
 * skip it, and destroys the neutron if none is found. Update moves toward the claimed nucleus and
 * destroys the neutron once that nucleus has exploded or it is within 0.1 units of it.
 */
using UnityEngine;

public class Demo_09_18_neutron : MonoBehaviour
{
    //距离搜索范围
    public float SearchScale = 2.0f;
    public float MovementSpeed;

    private Vector3? targetVector;

    private Collider nearedCollider;

    public void FindNearestAth()
    {
        var collList = Physics.OverlapSphere(transform.position, SearchScale);
        if (collList == null)
        {
            return;
        }

        nearedCollider = null;
        // The loop walks adjacent pairs. Entry i is taken only when nothing has been chosen yet,
        // while entry i + 1 is compared by distance. With a single result the body never runs.
        for (int i = 0; i < collList.Length - 1; i++)
        {
            if ((collList[i].GetComponent<Demo_09_18_athom>() != null) && !collList[i].GetComponent<Demo_09_18_athom>().Targeted && nearedCollider == null)
            {
                nearedCollider = collList[i];
            }

            if (collList[i + 1].GetComponent<Demo_09_18_athom>() == null)
            {
                continue;
            }

            if (collList[i + 1].GetComponent<Demo_09_18_athom>().Targeted)
            {
                continue;
            }

            if (nearedCollider == null)
            {
                nearedCollider = collList[i + 1];
                continue;
            }

            if (Vector3.Distance(transform.position, collList[i + 1].transform.position) < Vector3.Distance(transform.position, nearedCollider.transform.position))
            {
                nearedCollider = collList[i + 1];
            }
        }

        if (nearedCollider == null)
        {
            Destroy(gameObject);
            return;
        }

        nearedCollider.GetComponent<Demo_09_18_athom>().Targeted = true;
        // Stored so Update can tell whether a target was found. Movement itself follows
        // nearedCollider's world position.
        targetVector = nearedCollider.transform.localPosition;
    }

    void Start()
    {
        FindNearestAth();
    }

    void Update()
    {
        //如果target不存在，自我毁灭
        if (targetVector == null)
        {
            Destroy(gameObject);
            return;
        }
        //如果目标的原子核被裂变，自我毁灭
        if (nearedCollider.GetComponent<Demo_09_18_athom>().Exploded)
        {
            Destroy(gameObject);
        }

        //如果正好达到，自我毁灭（防止中子overspeed攻击原子核然后overkilling）
        if (Vector3.Distance(transform.position, nearedCollider.transform.position) < 0.1f)
        {
            Destroy(gameObject);
        }

        this.transform.position = Vector3.MoveTowards(this.transform.position, nearedCollider.transform.position, MovementSpeed * Time.deltaTime);
    }
}
