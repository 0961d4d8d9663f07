/*
 * Drops physical copies of weights onto this pan and reports the mass resting on it. Awake adds a
 * kinematic Rigidbody, and Mass compares that body's velocity with each spawned body's. AddWeight
 * and RemoveWeight keep the spawned list in step with the scene, and ClearList destroys all of
 * them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Scalepan : MonoBehaviour
{
    private Rigidbody rigB;
    private float dispersion = 0.2f;
    private float eps = 1f;

    private List<Rigidbody> spauned = new List<Rigidbody>();


    void Awake()
    {
        rigB = gameObject.AddComponent<Rigidbody>();
        rigB.isKinematic = true;
    }

    public void AddWeight(Rigidbody rb)
    {
        // The copy appears at the pan with up to ±0.2 jitter per axis, takes the original's world
        // scale, sits under the pan's parent and starts moving down at 1 plus the pan's velocity.
        GameObject instance = UnityEngine.Object.Instantiate(rb.gameObject,
            gameObject.transform.position + new Vector3
            (
                UnityEngine.Random.Range(-dispersion, dispersion),
                UnityEngine.Random.Range(-dispersion, dispersion),
                UnityEngine.Random.Range(-dispersion, dispersion)), 
            rb.gameObject.transform.rotation
            ) as GameObject;
        
        instance.transform.localScale = rb.transform.lossyScale;
        instance.transform.parent = gameObject.transform.parent;
        instance.rigidbody.isKinematic = false;

        instance.rigidbody.velocity = -transform.up.normalized * eps + rigB.velocity;

        instance.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        instance.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

        spauned.Add(instance.rigidbody);
    }

    public bool RemoveWeight(Rigidbody rb)
    {
        bool found = false;
        int index = -1;

        for(int i = 0; i < spauned.Count; ++i)
        {
            Rigidbody body = spauned[i];

            // Matches on exact mass and removes only the first match.
            if(!found && body.mass == rb.mass)
            {
                index = i;
                found = true;
            }
        }

        if(index != -1)
        {
            UnityEngine.Object.Destroy(spauned[index].gameObject);
            spauned.RemoveAt(index);
            return true;
        }
        
        return false;
    }

    public float Mass 
    {
        get
        {
            float ret = 0;
            Vector3 dir = transform.up;

            float panSpeed = 0;
            // Any exception while reading the pan's velocity makes Mass return 0.
            try
            {
                panSpeed = Vector3.Dot(rigB.velocity, dir);
            }
            catch(Exception)
            {
                Debug.Log("WTF???");
                return 0;
            }

            foreach(Rigidbody rigidBody in spauned)
            {
                // A body counts only when its speed along the pan's up axis is within 1 of the
                // pan's, so one still falling 3 faster than the pan is left out.
                if (Mathf.Abs(panSpeed - Vector3.Dot(rigidBody.velocity, dir)) < eps)
                {
                    ret += rigidBody.mass;
                }
            }
            
            return ret;
        }
    }

    void FixedUpdate()
    {
        
    }

    public void ClearList()
    {
        foreach (Rigidbody s in spauned)
        {
            UnityEngine.Object.Destroy(s.gameObject);
        }

        spauned.Clear();
    }
}
