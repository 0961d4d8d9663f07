/*
 * Turns a two-finger pinch into a zoom factor. It adds or subtracts the change in finger distance
 * divided by the screen diagonal, and raises OnZoomIn or OnZoomOut with the old and new values.
 * Start subscribes both events to set ARManager.DepthScale to the reciprocal of the zoom.
 */
using System;
using UnityEngine;

public class GestureHandler : MonoBehaviour
{
    private float currentZoom = 1f;

    public Action<float, float> OnZoomOut = (float oldValue, float currentValue) => { };
    public Action<float, float> OnZoomIn = (float oldValue, float currentValue) => { };

    private float oldZoomDistance;
    private float ScreenDiagonal;

    void Start()
    {
        // Computed once at Start, so later resolution changes are not reflected.
        ScreenDiagonal = (float)System.Math.Sqrt(System.Math.Pow(Screen.height, 2) + System.Math.Pow(Screen.width, 2));

        OnZoomIn += (float oldValue, float currentValue) => 
        {
            ARManager.DepthScale = 1 / currentValue;
        };

        OnZoomOut += (float oldValue, float currentValue) =>
        {
            ARManager.DepthScale = 1 / currentValue;
        };
    }

    void Update()
    {
        if (Input.touchCount >= 2)
        {
            Vector2 firstTouch = Input.GetTouch(0).position;
            Vector2 secondTouch = Input.GetTouch(1).position;

            float newDistance = Vector2.Distance(firstTouch, secondTouch);

            // A stored distance of 0 marks the first frame of a gesture, which only records the
            // distance.
            if (oldZoomDistance != 0)
            {
                var newZoom = currentZoom;

                if (oldZoomDistance > newDistance)
                {
                    // Fingers moving together lower the zoom. On a 1920x1080 screen (diagonal
                    // about 2203), closing from 500 to 390 pixels gives 1 - 110/2203, about 0.95,
                    // so DepthScale is about 1.05. The floor of 0.2 applies only in this branch.
                    newZoom -= Math.Abs(oldZoomDistance - newDistance) / ScreenDiagonal;
                    if (newZoom < 0.2f)
                    {
                        newZoom = 0.2f;
                    }
                    OnZoomIn(currentZoom, newZoom);
                }
                else
                {
                    // An unchanged distance also lands here and raises OnZoomOut with the same
                    // value. Growth has no upper limit.
                    newZoom += Math.Abs(oldZoomDistance - newDistance) / ScreenDiagonal;
                    OnZoomOut(currentZoom, newZoom);
                }



                currentZoom = newZoom;
            }

            oldZoomDistance = newDistance;
        }
        else
        {
            oldZoomDistance = 0;
        }
    }
}
