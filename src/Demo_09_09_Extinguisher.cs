/*
 * Stays idle until Execute activates the flame particle object and starts a continuous spin of the
 * first child about its local x axis in each physics step.
 */
using UnityEngine;

public class Demo_09_09_Extinguisher : MonoBehaviour, ExecutableObjectSwitcher.IExecutableObject
{
    public GameObject fameParticle;
    public float speed = 1f;
    bool isExecuting = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (isExecuting)
        {
            // Needs at least one child; the angle per step scales with speed and the step time.
            transform.GetChild(0).RotateAroundLocal(Vector3.right, speed*Time.deltaTime);
        }
        
    }


    public void Execute()
    {
        isExecuting = true;
        fameParticle.SetActive(true);
    }
}
