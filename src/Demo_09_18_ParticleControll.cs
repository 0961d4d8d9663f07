/*
 * Bursts 1000 particles from each assigned particle system, either when Call is invoked or when
 * the W key is pressed.
 */
using UnityEngine;

public class Demo_09_18_ParticleControll : MonoBehaviour
{
    public ParticleSystem[] ParticleObject;

    void Start()
    {

    }

    public void Call()
    {
        foreach (ParticleSystem i in ParticleObject)
        {
            i.Emit(1000);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            Call();
        }
    }
}
