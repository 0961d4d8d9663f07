/*
 * Each physics step reads the masses from two spawn points, shows them in two text meshes and
 * poses a frozen balance clip. The clip's target time is 1.65 when the masses match within 0.001,
 * 0 when the left is lighter and 3.3 when it is heavier, and the pose eases toward that target.
 * Disabling the component clears both spawn points' lists.
 */
using UnityEngine;

public class L0705_VesiMain : MonoBehaviour
{

    private float newAnimTime;
    private float currentAnimTime;
    public L0705_SpaunObject spaunePointLeft;
    public L0705_SpaunObject spaunePointRight;
    public TextMesh LeftText;
    public TextMesh RightText;


    public float speed = 1;

    void Start()
    {
        gameObject.animation["Take 001"].speed = 0;
        gameObject.animation["Take 001"].time = 1.65f;
        gameObject.animation.Play("Take 001");

        currentAnimTime = newAnimTime = 1.65f;
    }

    void OnDisable()
    {
        spaunePointLeft.ClearList();
        spaunePointRight.ClearList();
    }

    void FixedUpdate()
    {
        gameObject.animation["Take 001"].speed = 0;
        gameObject.animation["Take 001"].time = 1.65f;

        LeftText.text = "Mass:" + spaunePointLeft.GetMass().ToString(); 
        RightText.text = "Mass:" + spaunePointRight.GetMass().ToString(); 

        if (Mathf.Abs(spaunePointLeft.GetMass() - spaunePointRight.GetMass()) < 0.001)
        {
            newAnimTime = 1.65f;
        }
        else
        {
            if (spaunePointLeft.GetMass() < spaunePointRight.GetMass())
            {                
                newAnimTime = 0f;
            }
            else
            {
                newAnimTime = 3.3f;
            }
        }

        // Closes a fraction of speed × step of the remaining gap each step; e.g. with speed 1 and
        // a 0.02 s step, moving from 1.65 toward 3.3 advances by 0.033.
        currentAnimTime += (newAnimTime - currentAnimTime) * speed * Time.deltaTime;

        gameObject.animation["Take 001"].speed = 0;
        gameObject.animation["Take 001"].time = currentAnimTime;

        gameObject.animation.Play("Take 001");
    }
}
