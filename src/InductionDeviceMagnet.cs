/*
 * Tracks how the magnet moves relative to a reference point and publishes the result. Each frame
 * CheckMove compares the CENTER–ORIENTEER distance with the previous one and classifies the motion
 * as moving in, moving out or standing. It raises the matching event only when that state changes.
 * Speed is the average per-frame distance change over the last averageLevel frames. The pause key
 * and Stop suspend tracking.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 可移动的磁铁
/// </summary>
public class InductionDeviceMagnet : MonoBehaviour
{
    public enum Move
    {
        /// <summary>
        /// 静止
        /// </summary>
        STANDING,

        /// <summary>
        /// 移入，即逼近物体所对方向
        /// </summary>
        MOVE_IN,

        /// <summary>
        /// 移出，即离开物体
        /// </summary>
        MOVE_OUT
    }

    public const float MAX_SPEED = 0.5f;

    public Transform CENTER;

    public Transform ORIENTEER;

    /// <summary>
    /// 磁铁对象1，第一阶段
    /// </summary>
    public GameObject magnetOne;

    /// <summary>
    /// 磁铁对象2，第二阶段
    /// </summary>
    public GameObject magnetTwo;

    /// <summary>
    /// Starts as an empty lambda so CheckMove can invoke it without a null check when nothing has
    /// subscribed.
    /// </summary>
    public System.Action onStartMoveOut = () => { };

    public System.Action onStartMoveIn = () => { };

    public System.Action onStartStanding = () => { };

    private float distance;

    private Move currentMove;

    private float speed;

    private List<float> deltaStorage;

    private bool onPause;

    public int averageLevel = 4;

    private bool stop;

    public Move CurrentMove
    {
        get
        {
            return currentMove;
        }
    }

    /// <summary>
    /// Measured in distance per frame, not per second.
    /// </summary>
    public float Speed
    {
        get
        {
            return speed;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Sets the reference distance before the first CheckMove, so the first frame compares
        // against the real starting point.
        distance = Vector3.Distance(CENTER.position, ORIENTEER.position);
        deltaStorage = new List<float>();
        KeyHandler handle = GUIManager.Instance.KeyHandler;
        // While the pause flag is true CheckMove returns early, leaving Speed and CurrentMove at
        // their last values.
        handle.PauseKeyUp += (obj) =>
        {
            onPause = obj;
        };
    }

    // Update is called once per frame
    void Update()
    {
        CheckMove();
    }

    public bool Stop
    {
        set
        {
            stop = value;
            if (stop)
            {
                // Rebases the distance and zeroes Speed at the moment of stopping. Releasing the
                // stop takes no new reading.
                distance = Vector3.Distance(CENTER.position, ORIENTEER.position);
                deltaStorage.Clear();
                speed = 0.0f;
            }
        }

        get
        {
            return stop;
        }
    }

    private void CheckMove()
    {
        if (onPause || Stop)
        {
            return;
        }
        var newDistance = Vector3.Distance(CENTER.position, ORIENTEER.position);
        // Changes under 0.005 units count as no motion, which lets the state settle to STANDING.
        if (System.Math.Abs(newDistance - distance) < 0.005f)
        {
            newDistance = distance;
        }
        if (newDistance > distance && currentMove != Move.MOVE_OUT)
        {
            currentMove = Move.MOVE_OUT;
            deltaStorage.Clear();
            onStartMoveOut();
        }
        else if (newDistance < distance && currentMove != Move.MOVE_IN)
        {
            currentMove = Move.MOVE_IN;
            deltaStorage.Clear();
            onStartMoveIn();
        }
        else if (newDistance == distance && currentMove != Move.STANDING)
        {
            currentMove = Move.STANDING;
            deltaStorage.Clear();
            onStartStanding();
        }
        // The sample is added after any Clear, so right after a state change Speed equals this
        // single frame's change.
        var deltaSpeed = Mathf.Abs(newDistance - distance);
        CalculateAverageSpeed(deltaSpeed);
        distance = newDistance;
    }

    private void CalculateAverageSpeed(float deltaSpeed)
    {
        // Rolling window example: with averageLevel 4 and samples 0.01, 0.02, 0.03, 0.04, adding
        // 0.06 drops 0.01 and gives 0.15 / 4 = 0.0375.
        if (deltaStorage.Count >= averageLevel)
        {
            deltaStorage.RemoveAt(0);
        }
        deltaStorage.Add(deltaSpeed);
        float all = 0.0f;
        foreach (var oneDelta in deltaStorage)
        {
            all = all + oneDelta;
        }
        speed = all / deltaStorage.Count;
    }

    public void SetOneMagnet()
    {
        magnetOne.SetActive(true);
        magnetTwo.SetActive(false);
        magnetOne.transform.localPosition = Vector3.zero;
    }

    public void SetTwoMagnet()
    {
        magnetOne.SetActive(true);
        magnetTwo.SetActive(true);
        // Offsets the two bodies 0.008 each way along local Z.
        magnetOne.transform.localPosition = new Vector3(0f, 0f, 0.008f);
        magnetTwo.transform.localPosition = new Vector3(0f, 0f, -0.008f);
    }

    public void SetBaseAnimation()
    {
        if (!animation.IsPlaying("base_stage"))
            animation.Stop("base_stage");
        animation["base_stage"].time = 0f;
        animation.Play("base_stage");
        animation.playAutomatically = true;
    }

    public void SetRotateAnimation()
    {
        animation["rotate_stage"].time = 0f;
        animation.Play("rotate_stage");
        animation.playAutomatically = true;
    }

    public void SetChangingSpeedAnimation()
    {
        animation["changing_speed_stage"].time = 0f;
        animation.Play("changing_speed_stage");
        animation.playAutomatically = true;
    }
}
