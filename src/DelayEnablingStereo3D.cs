/*
 * Waits one second, enables the Stereo3D component on this object, waits another second, then
 * loads the scene at build index 1.
 */
using System.Collections;
using UnityEngine;

public class DelayEnablingStereo3D : MonoBehaviour {
    void Start()
    {
        StartCoroutine(Delay(1.0f));
    }

    IEnumerator Delay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        gameObject.GetComponent<Stereo3D>().enabled = true;
        yield return new WaitForSeconds(delayTime);
        Application.LoadLevel(1);
    }
}
