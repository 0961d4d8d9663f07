/*
 * Highlights the object: while enabled, its renderer's colour pulses from startColor to
 * highlightColor and back once a second. startColor is the colour the object had on Awake, so
 * whoever disables the highlight can put it back.
 */
using UnityEngine;

public class Lerp : MonoBehaviour
{
    public Color highlightColor = Color.yellow;
    public Color startColor;

    void Awake()
    {
        startColor = renderer.material.color;
    }

    void Update()
    {
        renderer.material.color = Color.Lerp(startColor, highlightColor, Mathf.PingPong(Time.time * 2, 1));
    }
}
