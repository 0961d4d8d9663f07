/*
 * Turns the magnet's averaged speed into a needle angle. Speed times X_Factor, capped at
 * MAX_SPEED, maps linearly onto 0–45 degrees of Y rotation, negated while the magnet moves in.
 * DontReaction holds the needle at zero for a given time.
 */
using UnityEngine;
using System.Collections;

public class InductionDeviceAMMeter : MonoBehaviour
{
    public InductionDeviceMagnet magnet;

    public Transform arrow;

    private float MAX_Y_ROTATION = 45.0f;

    private float X_Factor = 3.0f;

    private bool react = true;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (react)
        {
            // Example with factor 3: a speed of 0.1 gives 0.3, and 45 × 0.3 / 0.5 = 27 degrees.
            // Any speed above about 0.167 pins the needle at 45.
            var delta = magnet.Speed * X_Factor < InductionDeviceMagnet.MAX_SPEED ? magnet.Speed * X_Factor : InductionDeviceMagnet.MAX_SPEED;
            var yrot = MAX_Y_ROTATION * (delta / InductionDeviceMagnet.MAX_SPEED);

            if (magnet.CurrentMove == InductionDeviceMagnet.Move.MOVE_IN)
            {
                yrot = -yrot;
            }

            arrow.localRotation = Quaternion.Euler(
                arrow.localRotation.eulerAngles.x,
               yrot,
               arrow.localRotation.eulerAngles.z);
        }
        else
        {
            arrow.localRotation = Quaternion.Euler(
                arrow.localRotation.eulerAngles.x,
               0,
               arrow.localRotation.eulerAngles.z);
        }
    }

    public void Set2XSpeed()
    {
        X_Factor = 5.0f;
    }

    public void Set1XSpeed()
    {
        X_Factor = 3.0f;
    }

    public void DontReaction(float time = 0.3f)
    {
        StartCoroutine(DontReact(time));
    }

    /// <summary>
    /// If calls overlap, each one sets react back to true when its own wait ends, so the
    /// earliest-finishing call re-enables the needle.
    /// </summary>
    IEnumerator DontReact(float time)
    {
        react = false;
        yield return new WaitForSeconds(time);
        react = true;
        yield return 0;
    }
}
