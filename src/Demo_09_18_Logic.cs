/*
 * Steps the ObjectSwitcher to its next child, starts the active child's Demo_09_18_Basic_all, and
 * switches time to one fifth speed or back.
 */
using UnityEngine;

public class Demo_09_18_Logic : Demo
{
    public void NextStage()
    {
        GetComponent<ObjectSwitcher>().ActivateNext();
    }

    public void StartScene()
    {
        GetComponent<ObjectSwitcher>().GetActiveGameObject().GetComponent<Demo_09_18_Basic_all>().StartScene();
    }

    public void SlowMotion()
    {
        Time.timeScale = 0.2f;
    }

    public void ReturnScale()
    {
        Time.timeScale = 1.0f;
    }
}
