/*
 * Models a fissile core as a sphere that splits when something touches it. Each frame Update looks
 * for other colliders within radius. On a hit it calls DivideCore to spawn two fragment spheres
 * and two smaller neutron spheres, then destroys itself and one other overlapping object. Each
 * spawned child gets a gravity-free rigidbody, an impulse along a random direction, and is
 * parented under worldObject.
 */
using UnityEngine;

public class Demo_09_18_Core : MonoBehaviour
{
    private Vector3 randomDirection;
    public float radius = 0.5f;
    public float energy = 2.0f;
    public Transform worldObject;
    public Material standart;
    public Material Ur;
    public Material neutron;

    // Use this for initialization
    void Start()
    {
        renderer.material = standart;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    // Update is called once per frame
    void Update()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        // If this object has its own collider it appears in the results too, so more than one
        // result means another collider is inside the radius.
        if (colliders.Length > 1)
        {
            DivideCore();
            Destroy(gameObject);
            // Picks whichever of the first two results is not this object. Any further overlapping
            // colliders are left in place.
            Destroy(colliders[colliders[0].gameObject == gameObject ? 1 : 0].gameObject);
        }
    }

    void DivideCore()
    {
        // With radius 0.5 this gives 0.5 × π / 2 ≈ 0.785, used both as the fragment scale and as
        // the spawn distance. Neutrons use a quarter of it as their scale.
        float childRadius = radius * Mathf.PI / 2f;
        //create fission fragments
        for (int index = 0; index < 2; index++)
        {
            randomDirection = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f)).normalized;
            GameObject child = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            child.transform.position = transform.position + randomDirection * childRadius;
            child.transform.rotation = transform.rotation;
            child.AddComponent<Rigidbody>();
            child.rigidbody.useGravity = false;
            child.transform.localScale = new Vector3(childRadius, childRadius, childRadius);
            //give child energy to move around
            child.rigidbody.AddForce(randomDirection * energy, ForceMode.Impulse);
            child.renderer.material = Ur;
            child.transform.parent = worldObject;
        }

        //create neutrons
        for (int index = 0; index < 2; index++)
        {
            // This direction is not normalized, so the neutron spawn offset and impulse can each
            // be up to about √3 times longer than the fragments'.
            randomDirection = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f));
            GameObject child = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            child.transform.position = transform.position + randomDirection * childRadius;
            child.transform.rotation = transform.rotation;
            child.AddComponent<Rigidbody>();
            child.rigidbody.useGravity = false;
            child.renderer.material = neutron;
            child.transform.localScale = new Vector3(childRadius / 4, childRadius / 4, childRadius / 4);
            //give child energy to move around
            child.rigidbody.AddForce(randomDirection * energy, ForceMode.Impulse);
            child.transform.parent = worldObject;
        }
    }

}
