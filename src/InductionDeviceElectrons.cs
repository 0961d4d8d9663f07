/*
 * Animates a coil's current arrows in step with the magnet. Update sets the playback speed of the
 * "Take 001" clip from the magnet's capped speed, signed by direction and scaled by X_Factor.
 * Magnet events fade the arrows in when motion starts and out when it stops, stepping alpha in
 * tenths. StartMoveIn and StartMoveOut show only the arrow set for that direction. Reset has no
 * effect until Start has built allArrows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InductionDeviceElectrons : MonoBehaviour
{
    public InductionDeviceMagnet magnet;

    public GameObject[] arrowsIn;

    public GameObject[] arrowsOut;

    private List<GameObject> allArrows;

    private int colorLevel = 0;

    private float MOVE_SPEED_FACTOR = 2.5f;

    private bool isMoveIn = true;

    /// <summary>
    /// 加速比
    /// </summary>
    private float X_Factor = 1.0f;

    // Use this for initialization
    void Start()
    {
        allArrows = new List<GameObject>();
        allArrows.AddRange(arrowsIn);
        allArrows.AddRange(arrowsOut);
        // The magnet raises events to both coils. Inactive coils skip them because only the active
        // coil should animate, and an inactive object cannot start coroutines.
        magnet.onStartMoveIn += () =>
        {
			if(!gameObject.active)
				return;
            // Stops any fade or expand already running so the two never write alpha together. The
            // new animation continues from the current colorLevel.
            StopAllCoroutines();
            StartCoroutine("ExpandAnimation");
        };

        magnet.onStartMoveOut += () =>
        {
			if(!gameObject.active)
				return;
            StopAllCoroutines();
            StartCoroutine("ExpandAnimation");
        };

        magnet.onStartStanding += () =>
        {
			if(!gameObject.active)
				return;
            StopAllCoroutines();
            StartCoroutine("FadeAnimation");
        };
    }

    // Update is called once per frame
    void Update()
    {
        var delta = magnet.Speed < InductionDeviceMagnet.MAX_SPEED ? magnet.Speed : InductionDeviceMagnet.MAX_SPEED;
        // Example: speed 0.25 at factor 1 moving in gives 0.25 / 0.5 × 2.5 = 1.25. Moving out
        // makes it -1.25, which plays the clip backwards.
        var speed = (delta / InductionDeviceMagnet.MAX_SPEED) * MOVE_SPEED_FACTOR * X_Factor;
        animation["Take 001"].speed = speed;
    }

    public void StartMoveOut()
    {
        isMoveIn = false;
        MOVE_SPEED_FACTOR = -2.5f;
        foreach (GameObject arrowIn in arrowsIn)
        {
            arrowIn.SetActive(false);
        }
        foreach (GameObject arrowOut in arrowsOut)
        {
            arrowOut.SetActive(true);
        }
    }

    public void StartMoveIn()
    {
        isMoveIn = true;
        MOVE_SPEED_FACTOR = 2.5f;
        foreach (GameObject arrowIn in arrowsIn)
        {
            arrowIn.SetActive(true);
        }
        foreach (GameObject arrowOut in arrowsOut)
        {
            arrowOut.SetActive(false);
        }
    }

    IEnumerator FadeAnimation()
    {
        Color arrowColor = allArrows[0].GetComponent<MeshRenderer>().material.color;
        // Counts alpha down from the level reached so far, one tenth every 0.01 s, so an
        // interrupted expand fades back from where it stopped.
        for (int i = colorLevel; i >= 0; i--)
        {
            foreach (GameObject arrow in allArrows)
            {
                arrow.GetComponent<MeshRenderer>().material.color = new Color(arrowColor.r, arrowColor.g, arrowColor.b, i / 10.0f);
            }
            colorLevel = i;
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator ExpandAnimation()
    {
        // The color is read once from the first arrow, so every arrow takes that RGB with the new
        // alpha.
        Color arrowColor = allArrows[0].GetComponent<MeshRenderer>().material.color;
        for (int i = colorLevel; i <= 10; i++)
        {
            foreach (GameObject arrow in allArrows)
            {
                arrow.GetComponent<MeshRenderer>().material.color = new Color(arrowColor.r, arrowColor.g, arrowColor.b, i / 10.0f);
            }
            colorLevel = i;
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void Set2XSpeed()
    {
        X_Factor = 2.0f;
    }

    public void Set1XSpeed()
    {
        X_Factor = 1.0f;
    }

    public void Reset()
    {
        if (allArrows == null)
        {
            return;
        }
        StopAllCoroutines();
        // Also zeroes colorLevel so the next expand starts from fully transparent.
        colorLevel = 0;
        Color arrowColor = allArrows[0].GetComponent<MeshRenderer>().material.color;
        foreach (GameObject arrow in allArrows)
        {
            arrow.GetComponent<MeshRenderer>().material.color = new Color(arrowColor.r, arrowColor.g, arrowColor.b, 0.0f);
        }
    }
}
