/*
 * Turns the object by 120 degrees per second of frame time about transform.forward.
 */
using UnityEngine;

public class SceneLoaderGUIRotater : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(transform.forward, 120 * Time.deltaTime);
    }
}
