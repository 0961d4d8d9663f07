/*
 * Destroys any object that enters this trigger volume.
 */
using UnityEngine;

public class Demo_09_18_EnviromentControll : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
