/*
 * Sets the alpha of every shine's _TintColor to 3.5 times the magnet's speed, capped at MAX_SPEED,
 * keeping the first shine's RGB. At the 0.5 cap the alpha is 1.75.
 */
using UnityEngine;

public class InductionDeviceLamp : MonoBehaviour
{
    public InductionDeviceMagnet magnet;

    public GameObject[] shines;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var delta = magnet.Speed < InductionDeviceMagnet.MAX_SPEED ? magnet.Speed : InductionDeviceMagnet.MAX_SPEED;
        var c = shines[0].GetComponent<MeshRenderer>().material.GetColor("_TintColor");
        Color color = new Color(c.r, c.g, c.b, 3.5f * delta);
        foreach (GameObject shine in shines)
        {
            shine.GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
        }
    }
}
