/*
 * Keeps the Slider and its collider disabled except while this object is pressed. Pressing also
 * points the slider at this transform so it moves this object.
 */
using UnityEngine;

public class MultiplySliderController : MonoBehaviour
{

    public Slider slider;
    void Start()
    {
        slider.enabled = false;
        slider.gameObject.collider.enabled = false;
    }

    void Update()
    {

    }

    void OnMouseDown()
    {
        slider.slideObject = transform;
        slider.enabled = true;
        slider.gameObject.collider.enabled = true;
    }

    void OnMouseUp()
    {
        slider.enabled = false;
        slider.gameObject.collider.enabled = false;
    }
}
