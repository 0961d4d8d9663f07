using UnityEngine;


public class ECPlaymakerBridge : MonoBehaviour
{
    public PlayGround playground;

    // Use this for initialization
    void Start()
    {
        playground = GetComponent<PlayGround>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
