/*
 * Demo subclass that only holds animation names and a scene field; its Start is empty.
 */
using UnityEngine;

public class Demo_07_cx_start_scene : Demo {
    public string[] byLoopAnim;
    GameObject scene;
    public string startAnimation = "start";
    public string animName = "Take 001";
    // Use this for initialization
    void Start () {
    }
}
