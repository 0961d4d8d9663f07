/*
 * When any trigger collider enters, hides its own object and then calls the optional destr
 * callback. The empty catch absorbs both an unset delegate and any exception thrown from the
 * callback.
 */
using UnityEngine;

public class L0708_DisableOnCollision : MonoBehaviour {
    public delegate void ActionOnDestroy();
    public ActionOnDestroy destr;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider other)
    {
        gameObject.SetActive(false);
        try
        {
            destr();
        }
        catch
        { }
    }
}
