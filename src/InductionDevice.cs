/*
 * Runs an induction demo through five stages by coordinating the magnet, magnetic field, two coils
 * and ammeter. Start forwards the magnet's move-in and move-out events to the field and to
 * whichever coil currently carries current. NextStage, PreviousStage and SetStage choose a stage
 * index with wraparound and pause the magnet. They then mute the ammeter for 0.3 s, run that
 * stage's setup, and resume the magnet.
 */
using UnityEngine;
using System;

public class InductionDevice : MonoBehaviour
{
    /// <summary>
    /// Stage changes cast ints to this enum and wrap using its member count of five, so the
    /// declaration order is the stage order.
    /// </summary>
    public enum Stage
    {
        BASE,
        TWO_MAGNETS,
        OTHER_COIL,
        SPEED_MAGNET,
        ROTATE_MAGNET
    }

    public InductionDeviceElectrons firstWire;
    public InductionDeviceElectrons secondWire;

    public InductionDeviceMagnet magnet;

    public InductionDeviceAMMeter ammeter;

    public InductionDeviceMagneticField magneticField;

    public bool useSecondWire;

    private Stage mStage;

    /// <summary>
    /// 指当前具有电流的线圈对象
    /// </summary>
    private InductionDeviceElectrons currentElectrons;

    // Use this for initialization
    void Start()
    {
        // The handlers read currentElectrons only when an event fires, so a coil swapped in by a
        // stage change receives events without resubscribing.
        magnet.onStartMoveOut += () => StartMoveOut();
        magnet.onStartMoveIn += () => StartMoveIn();
        // Must be set before any magnet event because the handlers use it. mStage starts at BASE,
        // which uses firstWire.
        currentElectrons = firstWire;
    }

    private void StartMoveOut()
    {
        magneticField.StartMoveOut();
        currentElectrons.StartMoveOut();
    }

    private void StartMoveIn()
    {
        magneticField.StartMoveIn();
        currentElectrons.StartMoveIn();
    }

    public void NextStage()
    {
        // Example: from ROTATE_MAGNET (4) the result is 5, which equals the member count and wraps
        // to BASE (0).
        int result = ((int)mStage + 1);
        if (result >= Enum.GetNames(typeof(Stage)).Length)
        {
            result = 0;
        }
        mStage = (Stage)result;

        // Setting Stop to true rebases the magnet's reference distance and zeroes its speed. The
        // ammeter needle is held at zero while the stage is set up.
        magnet.Stop = true;
        ammeter.DontReaction(0.3f);

        switch (mStage)
        {
            case Stage.BASE:
                SetStageBase();
                break;
            case Stage.TWO_MAGNETS:
                SetStageTwoBase();
                break;
            case Stage.OTHER_COIL:
                SetStageOtherCoil();
                break;
            case Stage.SPEED_MAGNET:
                SetStageSpeedMagnet();
                break;

            case Stage.ROTATE_MAGNET:
                SetStageRotateMagnet();
                break;
            default:
                break;
        }

        magnet.Stop = false;
    }

    public void SetStage(int number)
    {
        // A number at or past the member count, such as 7, selects BASE. A negative number matches
        // no case, so only the pause and mute take effect.
        int result = (number);
        if (result >= Enum.GetNames(typeof(Stage)).Length)
        {
            result = 0;
        }
        mStage = (Stage)result;

        magnet.Stop = true;
        ammeter.DontReaction(0.3f);

        switch (mStage)
        {
            case Stage.BASE:
                SetStageBase();
                break;
            case Stage.TWO_MAGNETS:
                SetStageTwoBase();
                break;
            case Stage.OTHER_COIL:
                SetStageOtherCoil();
                break;
            case Stage.SPEED_MAGNET:
                SetStageSpeedMagnet();
                break;

            case Stage.ROTATE_MAGNET:
                SetStageRotateMagnet();
                break;
            default:
                break;
        }

        magnet.Stop = false;
    }

    public void PreviousStage()
    {
        // Example: from BASE (0) the result is -1, which wraps to the last member, ROTATE_MAGNET
        // (4).
        int result = ((int)mStage - 1);
        if (result < 0)
        {
            result = (Enum.GetNames(typeof(Stage)).Length - 1);
        }
        mStage = (Stage)result;

        magnet.Stop = true;
        ammeter.DontReaction(0.3f);

        switch (mStage)
        {
            case Stage.BASE:
                SetStageBase();
                break;
            case Stage.TWO_MAGNETS:
                SetStageTwoBase();
                break;
            case Stage.OTHER_COIL:
                SetStageOtherCoil();
                break;
            case Stage.SPEED_MAGNET:
                SetStageSpeedMagnet();
                break;

            case Stage.ROTATE_MAGNET:
                SetStageRotateMagnet();
                break;
            default:
                break;
        }

        magnet.Stop = false;
    }

    private void SetStageBase()
    {
        magneticField.Reset();
        // Resets the coil that carried current in the previous stage, before the reference moves
        // to the newly activated coil.
        currentElectrons.Reset();
        firstWire.gameObject.SetActive(true);
        secondWire.gameObject.SetActive(false);
        currentElectrons = firstWire;

        magnet.SetOneMagnet();
        magnet.SetBaseAnimation();

        magneticField.Set1XScale();
        // The speed and scale factors are applied after currentElectrons is reassigned, so they
        // reach the coil that was just activated.
        currentElectrons.Set1XSpeed();
        ammeter.Set1XSpeed();
    }

    private void SetStageTwoBase()
    {
        magneticField.Reset();
        currentElectrons.Reset();
        firstWire.gameObject.SetActive(true);
        secondWire.gameObject.SetActive(false);
        currentElectrons = firstWire;

        magnet.SetTwoMagnet();
        magnet.SetBaseAnimation();

        // Doubles the field scale and the coil's animation speed, and raises the ammeter factor
        // from 3 to 5.
        magneticField.Set2XScale();
        currentElectrons.Set2XSpeed();
        ammeter.Set2XSpeed();
    }

    private void SetStageOtherCoil()
    {
        magneticField.Reset();
        currentElectrons.Reset();
        firstWire.gameObject.SetActive(false);
        secondWire.gameObject.SetActive(true);
        // This is the only stage in which secondWire carries the current and receives the magnet
        // events.
        currentElectrons = secondWire;

        magnet.SetOneMagnet();
        magnet.SetBaseAnimation();

        magneticField.Set1XScale();
        currentElectrons.Set1XSpeed();
        ammeter.Set1XSpeed();
    }

    private void SetStageSpeedMagnet()
    {
        magneticField.Reset();
        currentElectrons.Reset();
        firstWire.gameObject.SetActive(true);
        secondWire.gameObject.SetActive(false);
        currentElectrons = firstWire;

        magnet.SetOneMagnet();
        // Same coil and factors as BASE. Only the magnet animation differs.
        magnet.SetChangingSpeedAnimation();

        magneticField.Set1XScale();
        currentElectrons.Set1XSpeed();
        ammeter.Set1XSpeed();
    }

    private void SetStageRotateMagnet()
    {
        magneticField.Reset();
        currentElectrons.Reset();
        firstWire.gameObject.SetActive(true);
        secondWire.gameObject.SetActive(false);
        currentElectrons = firstWire;

        magnet.SetOneMagnet();
        magnet.SetRotateAnimation();

        magneticField.Set1XScale();
        currentElectrons.Set1XSpeed();
        ammeter.Set1XSpeed();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
