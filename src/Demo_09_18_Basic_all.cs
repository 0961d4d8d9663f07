using UnityEngine;

public class Demo_09_18_Basic_all : Demo
{
    public GameObject reciver;
    public string message;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartScene()
    {
        if (GetComponent<Animation>())
            animation.Play();
        else
            reciver.SendMessage(message);
    }
}
