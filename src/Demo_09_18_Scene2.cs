/*
 * Moves this object straight toward Target at Speed units per second, stopping on the target
 * instead of overshooting.
 */
using UnityEngine;

public class Demo_09_18_Scene2 : MonoBehaviour
{
    public float Speed;
    public Transform Target;

    public void StartScene()
    {

    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position, transform.right);
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, Target.position, Speed * Time.deltaTime);
    }
}
