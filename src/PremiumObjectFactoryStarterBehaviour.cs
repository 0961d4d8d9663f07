/*
 * Empty component whose Start and Update hooks run without any effect.
 */
using UnityEngine;

public class PremiumObjectFactoryStarterBehaviour : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
