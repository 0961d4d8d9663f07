/*
 * Spins newBuravchik around this object and reacts to two inputs: a click on newBuravchik shows or
 * hides the magnetic field and cylinder, while ClickOnEnter reverses the spin and flips the arrows
 * and field. Update and ClickOnEnter share the int state.
 */
using UnityEngine;
using System;

public class BuravchikRuleController : MonoBehaviour {

	public GameObject newBuravchik;	
	public GameObject magneticField;
	public GameObject cilinder;
	public GameObject arrow;
	public GameObject arrow2;
	/// <summary>
	/// Starts false whatever the objects' initial active state, so the first click activates both.
	/// </summary>
	bool fieldIsShow;
	public int state=0;
    
    // Use this for initialization
	void Start () {
        Action action = ClickOnBuravchik;
        newBuravchik.GetComponent<ClickOnObject>().action += action;
        
	}
	
	// Update is called once per frame
	void Update () {
        // 25 degrees per second regardless of frame rate; any state but 0 spins the opposite way.
        if (state == 0)
        {
              newBuravchik.transform.RotateAround(transform.position, transform.forward, Time.deltaTime * 25);
        }
        else
        {
             newBuravchik.transform.RotateAround(transform.position, transform.forward, -Time.deltaTime * 25);
        }
					              
	}

    void ClickOnBuravchik()
    {
        fieldIsShow = !fieldIsShow;
        magneticField.SetActive(fieldIsShow);         
        cilinder.SetActive(fieldIsShow);                                     
    }

    public void ClickOnEnter()
    {
        Debug.Log("ClickOnEnter");
        // Only 0 and 1 toggle; any other value leaves rotations and state unchanged.
        if (state == 0)
        {
            state = 1;
            arrow.transform.localRotation = Quaternion.Euler(90, 90, 0);
            magneticField.transform.localRotation = Quaternion.Euler(0, 0, 180);

            arrow2.transform.localRotation = Quaternion.Euler(90, 0, 0);
            
        }
        else if (state == 1)
        {
            state = 0;
            arrow.transform.localRotation = Quaternion.Euler(270, 90, 0);
            magneticField.transform.localRotation = Quaternion.Euler(0, 0, 0);

            arrow2.transform.localRotation = Quaternion.Euler(270, 0, 0);
        }           
    }
    
}
