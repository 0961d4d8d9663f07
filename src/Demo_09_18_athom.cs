/*
 * A nucleus that fissions once when something enters its trigger. It marks itself Exploded,
 * disables itself and its collider so it cannot fire again, plays its animation and explosion
 * particles, and destroys the intruder. It then hides its mesh and spawns two neutrons under its
 * own parent. Neutrons set Targeted to claim it.
 */
using UnityEngine;
using System;

public class Demo_09_18_athom : MonoBehaviour
{
    public Demo_09_18_ParticleControll Explosion;
    public Demo_09_18_neutron NeutronPrefab;
    public MeshRenderer HideMesh;

    public bool Targeted { get; set; }

    public bool Exploded { get; set; }

    void Start()
    {
        Exploded = false;
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        Exploded = true;
        enabled = false;
        collider.enabled = false;
        if (other == null)
        {
            throw new ArgumentNullException("collision");
        }
        animation.Play();
        Explosion.Call();
        Destroy(other.gameObject);
        HideMesh.renderer.enabled = false;
        var obj = Instantiate(NeutronPrefab, transform.position, transform.rotation) as Demo_09_18_neutron;
        var obj2 = Instantiate(NeutronPrefab, transform.position, transform.rotation) as Demo_09_18_neutron;
        if (obj == null || obj2 == null)
        {
            return;
        }
        obj.transform.parent = transform.parent;
        obj2.transform.parent = transform.parent;
    }
}
