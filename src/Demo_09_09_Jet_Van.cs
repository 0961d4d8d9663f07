/*
 * Execute starts a sequence that FixedUpdate runs: boiling grows first, steam starts once boiling
 * passes 50, and the object sinks once steam passes 90.
 */
using UnityEngine;

public class Demo_09_09_Jet_Van : MonoBehaviour, ExecutableObjectSwitcher.IExecutableObject{
    private bool isExecuting = false;

    public float maxBoilingRate = 100f;
    public float maxSteamRate = 100f;

    public ParticleSystem boiling;
    public ParticleSystem fire;
    public ParticleSystem steam;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate() 
    {
        if(isExecuting == true)
        {
            if (boiling.emissionRate < maxBoilingRate)
            {
                // Growth is 0.5% per step, so from 1 the rate passes 50 after 785 steps and
                // reaches 100 after 924, and it can overshoot the cap by up to 0.5%.
                boiling.emissionRate *= 1.005f;
            }

            if (boiling.emissionRate > 50f && steam.emissionRate < maxSteamRate)
            {
                // Steam is seeded to 1 because multiplying 0 would keep it at 0.
                if (steam.emissionRate == 0)
                {
                    steam.emissionRate = 1f;
                }
                steam.emissionRate *= 1.005f;
                // Lifetime follows the rate, so a rate of 90 gives a lifetime of 9.
                steam.startLifetime = (steam.emissionRate/10);

            }

            if (steam.emissionRate > 90f)
            {
                transform.Translate(Vector3.down * Time.deltaTime);
            }
        }
    }

    public void Execute()
    {
        this.isExecuting = true;
        boiling.emissionRate = 1f;
        steam.emissionRate = 0f;
        steam.startLifetime = 0;
    }
}
