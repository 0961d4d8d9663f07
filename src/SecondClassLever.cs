/*
 * Simulates a lever whose weights hang from a chain at one of the ordered clutchs points on the
 * arm, while a dynamometer presses at another point. Every frame, Update recomputes the arm angle
 * from the dynamometer's position, derives the dynamometer reading from a moment balance, and
 * raises balance events when the state changes. Weights arrive through AddWeight, which creates
 * the chain lazily. Tab toggles between moving the dynamometer and stepping the chain, and arrow
 * key releases step the chain along clutchs. Readings are stored as Measurement triples so that
 * repeats can be detected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SecondClassLever : Lever
{
    /// <summary>
    /// Dynamo lets the arrow keys move the dynamometer, while Weights lets arrow key releases step
    /// the chain. Tab switches between them.
    /// </summary>
    public WorkState workState = WorkState.Weights;
    public Transform arm;
    public Transform angleOrienteer1;
    public Transform dynamometerPoint;
    public LeverDynamometr dynamometr;
    /// <summary>
    /// Hook points ordered along the arm. Index i stands for a shoulder length of i + 1 segments,
    /// and at least one entry is required.
    /// </summary>
    public Transform[] clutchs;
    public Lerp armLerp;
    public Lerp dynamoLerp;

    public BoxCollider[] weightsColliders;

    private LeverChain chain;

    /// <summary>
    /// -1 means no position has been chosen yet. ChainPosition and NearestOrienteer turn it into 0
    /// on first use.
    /// </summary>
    private int chainPositionIndex = -1;

    private float currentAngle;

    private bool isEquilibrium;

    /// <summary>
    /// Set by any dynamometer move and cleared only by Reset. While it is set, chain changes no
    /// longer start FallAnimation.
    /// </summary>
    private bool dynamoIsMoved;
    public Action OnBalanced = delegate() { };
    public Action OnDisBalanced = delegate() { };
    public Action OnDynamoMoved = delegate() { };
    public Action<Vector3> onChainMoved = delegate(Vector3 globalPos) { };

    private bool euquliable = true;

    private bool isEnable = true;

    public float CurrentAngle
    {
        get { return currentAngle; }
    }

    public bool IsEquilibrium
    {
        get { return isEquilibrium; }
        set { isEquilibrium = value; }
    }

    public bool Euquliable
    {
        get { return euquliable; }
        set { euquliable = value; }
    }
    void Start()
    {
        KeyHandler keyHandler = GameObject.Find("GUI").GetComponent<KeyHandler>();
        // Chain stepping is bound to key release, while LeverDynamometr moves on the arrow key
        // events themselves.
        keyHandler.TabKeyUp += delegate { TabKeyUp(); };
        keyHandler.LeftArrowKeyUp += delegate { Left(); };
        keyHandler.RightArrowKeyUp += delegate { Right(); };
        // onMoved fires for both true and false, so even the end of a move marks the dynamometer
        // as moved.
        dynamometr.onMoved += delegate(bool obj) { DynamoMoved(obj); };
        armLerp.enabled = true;
        // measurements exists only after Start has run, and SaveMeasurement and
        // CheckExistCurrentMeasurement depend on it.
        measurements = new List<Measurement>();
    }

    /// <summary>
    /// Picks the clutch nearest to a world point, then caps it at the dynamometer's clutch. For
    /// example, a dynamometer at index 4 and a nearest clutch of 6 give 4.
    /// </summary>
    public void ArrowMove(Vector3 globalPos)
    {
        float minDist = float.MaxValue;
        int index = 0;
        for (int i = 0; i < clutchs.Length; i++)
        {
            Transform point = clutchs[i];
            float distance = Vector3.Distance(point.position, globalPos);

            if (distance < minDist)
            {
                minDist = distance;
                index = i;
            }
        }
        this.chainPositionIndex = index;

        int indexOfDynamo = Array.IndexOf(clutchs, GetNearestClutchToDynamo());
        if (indexOfDynamo != -1 && this.chainPositionIndex >= indexOfDynamo)
        {
            this.chainPositionIndex = indexOfDynamo;
        }
    }

    private void DynamoMoved(bool isMove)
    {
        OnDynamoMoved();
        this.dynamoIsMoved = true;
    }

    void Left()
    {
        if (!IsEnable) return;
        // Stepping needs an existing chain.
        if (workState != WorkState.Weights || chain == null) return;
        PreviousChainPosition();
    }

    void Right()
    {
        if (!IsEnable) return;
        if (workState != WorkState.Weights || chain == null) return;

        NextChainPosition();
    }
    void TabKeyUp()
    {
        if (!IsEnable) return;
        // Swaps which Lerp highlight is active and restores the start color of the one being
        // turned off.
        if (workState == WorkState.Dynamo)
        {
            workState = WorkState.Weights;
            dynamoLerp.enabled = false;
            dynamoLerp.gameObject.renderer.material.color = dynamoLerp.startColor;
            armLerp.enabled = true;
        }
        else
        {
            workState = WorkState.Dynamo;
            armLerp.enabled = false;
            armLerp.gameObject.renderer.material.color = armLerp.startColor;
            dynamoLerp.enabled = true;
        }
    }

    void Update()
    {
        // CheckAngle runs first, so the force and balance checks use this frame's angle.
        CheckAngle();
        RecalculateDynamoValue();
        CheckEquilibrium();
    }

    private void CheckEquilibrium()
    {
        // Balanced means strictly under 2 degrees either way. The events fire only when the state
        // changes.
        if (Math.Abs(currentAngle) < 2)
        {
            if (!isEquilibrium)
            {
                isEquilibrium = true;
                OnBalanced();
            }
        }
        else
        {
            if (isEquilibrium)
            {
                isEquilibrium = false;
                OnDisBalanced();
            }
        }
    }

    private void CheckAngle()
    {
        // The angle between the orienteer-to-dynamometer vector and the dynamometer's forward is
        // subtracted from 180. Opposite vectors give 0, and a 170 degree angle gives 10.
        Vector3 vec1 = dynamometerPoint.position - angleOrienteer1.position;
        Vector3 vec2 = dynamometerPoint.forward;
        float angle = 180 - Vector3.Angle(vec1, vec2);

        Vector3 pos1 = this.transform.InverseTransformPoint(dynamometerPoint.position);
        Vector3 pos2 = this.transform.InverseTransformPoint(angleOrienteer1.position);
        // The sign is negative when the dynamometer is below the orienteer in lever space.
        if (pos1.y < pos2.y)
        {
            angle = -angle;
        }
        currentAngle = angle;
        arm.localRotation = Quaternion.Euler(0, 0, 0 + angle);

        // While the scale is not being moved, it is snapped onto the nearest clutch, so it rests
        // only at clutch positions.
        if (!dynamometr.IsMoving)
        {
            dynamometerPoint.position = GetNearestClutchToDynamo().position;
        }

        if (chain != null)
        {
            // Counter-rotates the chain by the arm angle and keeps it 0.04 below its clutch in arm
            // space. onChainMoved fires only when that position changes.
            chain.transform.localRotation = Quaternion.Euler(0, 0, -currentAngle);
            Vector3 clutchPoint = arm.InverseTransformPoint(ChainPosition().position);
            Vector3 newPos = new Vector3(clutchPoint.x, clutchPoint.y - 0.04f, clutchPoint.z);
            if (chain.transform.localPosition != newPos)
            {
                chain.transform.localPosition = newPos;
                onChainMoved(chain.transform.position);
            }
        }
    }

    /// <summary>
    /// Linear scan in which a tie keeps the lower index.
    /// </summary>
    private Transform GetNearestClutchToDynamo()
    {
        float minDist = float.MaxValue;
        int index = 0;
        for (int i = 0; i < clutchs.Length; i++)
        {
            Transform point = clutchs[i];
            float distance = Vector3.Distance(point.position, dynamometerPoint.position);

            if (distance < minDist)
            {
                minDist = distance;
                index = i;
            }
        }
        return clutchs[index];
    }

    public Transform GetStartPoint()
    {
        return clutchs[0];
    }

    public Transform GetEndPoint()
    {
        return clutchs[clutchs.Length - 1];
    }

    public override Transform NearestOrienteer()
    {
        // Without a chain, weights go to the selected clutch; with a chain, they go to the chain's
        // linkage point.
        if (chain == null)
        {
            if (chainPositionIndex == -1)
            {
                chainPositionIndex = 0;
            }
            return clutchs[chainPositionIndex];
        }
        return chain.GetLinkagePoint();
    }

    public override void AddWeight(LeverWeight weight)
    {
        // The chain is created on the first weight, under the arm at the current clutch and
        // rotated against the arm angle.
        if (chain == null)
        {
            GameObject newChain = new GameObject("chain");
            chain = newChain.AddComponent<LeverChain>();
            newChain.transform.parent = arm;
            newChain.transform.position = ChainPosition().position;
            newChain.transform.localRotation = Quaternion.Euler(0, 0, -currentAngle);
            chain.destroy += delegate() { OnChainDestroy(); };
            chain.change += delegate() { OnChainChange(); };
        }
        chain.AddWeight(weight);
        weight.SetChain(chain);
    }

    private void OnChainDestroy()
    {
        this.chainPositionIndex = 0;
    }

    private void OnChainChange()
    {
        if (dynamoIsMoved)
            return;
        // Started by name so that StopCoroutine can cancel a running fall before restarting it.
        StopCoroutine("FallAnimation");
        StartCoroutine("FallAnimation");
    }

    IEnumerator FallAnimation()
    {
        float chainForce;
        if (chain != null)
        {
            chainForce = chain.GetWeightCount() * FORCE_OF_ONE_WEIGHT * (chainPositionIndex + 1) * LENGH_OF_ONE_SEGMENT;
            chainForce = chainForce * 10;
        }
        else
        {
            chainForce = 0;
        }
        // Any nonzero load collapses to 1, so the target is -40 degrees with weights and 0
        // without; the computed moment only decides which case applies.
        if (chainForce != 0)
            chainForce = 1;
        float angle = -40 * chainForce;
        // Lowers the dynamometer by 0.05 every 0.01 s until CheckAngle reports an angle at or
        // below the target.
        if (CurrentAngle > angle)
        {
            while (CurrentAngle > angle)
            {
                dynamometr.transform.localPosition = dynamometr.transform.localPosition + new Vector3(0, -0.05f, 0);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    public Transform ChainPosition()
    {
        if (chainPositionIndex == -1)
        {
            chainPositionIndex = 0;
        }
        return clutchs[chainPositionIndex];
    }

    private Transform NextChainPosition()
    {
        chainPositionIndex++;
        // Clamped first to the last clutch and then to the dynamometer's clutch, so the chain
        // never passes the scale.
        if (chainPositionIndex >= clutchs.Length)
        {
            chainPositionIndex = clutchs.Length - 1;
        }
        int indexOfDynamo = Array.IndexOf(clutchs, GetNearestClutchToDynamo());
        if (indexOfDynamo != -1 && this.chainPositionIndex >= indexOfDynamo)
        {
            this.chainPositionIndex = indexOfDynamo;
        }
        OnChainChange();
        return ChainPosition();
    }

    private Transform PreviousChainPosition()
    {
        // Clamped at the first clutch, so that the fall OnChainChange starts counts the chain's load.
        chainPositionIndex--;
        if (chainPositionIndex < 0)
        {
            chainPositionIndex = 0;
        }
        OnChainChange();
        return ChainPosition();
    }

    private void RecalculateDynamoValue()
    {
        if (chain == null)
        {
            dynamometr.ForceValue = 0;
            return;
        }
        // Moment balance: weights × FORCE_OF_ONE_WEIGHT × the chain arm equals force × the
        // dynamometer arm, with both arms counted in 1-based clutch steps, so the segment length
        // cancels. For example, 2 weights at clutch 2 against the scale at clutch 4 read the force
        // of one weight. Results outside ForceValue's open range are dropped by its setter.
        float chainValue = chain.GetWeightCount() * FORCE_OF_ONE_WEIGHT * (chainPositionIndex + 1) * LENGH_OF_ONE_SEGMENT;
        float dynamoValue = chainValue / ((Array.IndexOf(clutchs, GetNearestClutchToDynamo()) + 1) * LENGH_OF_ONE_SEGMENT);
        dynamometr.ForceValue = dynamoValue;
    }

    /// <summary>
    /// The length is the 1-based clutch count times LENGH_OF_ONE_SEGMENT, rounded to two decimals.
    /// </summary>
    public float GetShoulderLenght()
    {
        return (float)Math.Round((chainPositionIndex + 1) * LENGH_OF_ONE_SEGMENT, 2);
    }
    /// <summary>
    /// Returns the raw index, which may still be -1 before any position has been used.
    /// </summary>
    public int GetChainPosition()
    {
        return chainPositionIndex;
    }

    /// <summary>
    /// Returns the lever to its starting pose: weights released, chain position unset, dynamometer
    /// on the last clutch and arm level.
    /// </summary>
    public void Reset()
    {
        if (chain != null)
        {
            chain.ReleaseAll();
        }
        this.chainPositionIndex = -1;
        dynamometr.transform.position = GetEndPoint().position;
        arm.localRotation = Quaternion.Euler(0, 0, 0);
        this.dynamoIsMoved = false;
        this.isEquilibrium = false;
        this.euquliable = true;
        this.currentAngle = 0;
    }

    public float GetDynamoLenght()
    {
        return (float)Math.Round((Array.IndexOf(clutchs, GetNearestClutchToDynamo()) + 1) * LENGH_OF_ONE_SEGMENT, 2);
    }

    public float GetShoulderNewtons()
    {
        // Returns the chain's moment, weight count × FORCE_OF_ONE_WEIGHT × shoulder length,
        // rounded to two decimals.
        if (chain == null)
            return 0;
        return (float)Math.Round(chain.GetWeightCount() * FORCE_OF_ONE_WEIGHT * (chainPositionIndex + 1) * LENGH_OF_ONE_SEGMENT, 2);
    }
    public float GetDynamoNewtons()
    {
        return (float)Math.Round(dynamometr.ForceValue, 2);
    }

    public bool IsEnable
    {
        get
        {
            return isEnable;
        }
        // Also turns the weight colliders on or off, so weights cannot be clicked while the lever
        // is disabled.
        set
        {
            isEnable = value;

            foreach (BoxCollider boxCollaider in weightsColliders)
            {
                boxCollaider.enabled = isEnable;
            }
        }

    }
    public enum WorkState
    {
        Dynamo,
        Weights
    }

    public void SaveMeasurement()
    {
        // Saves without checking for duplicates; positions are stored 1-based.
        if (chain == null) return;
        Measurement measurement = new Measurement();
        measurement.dynamoPos = Array.IndexOf(clutchs, GetNearestClutchToDynamo()) + 1;
        measurement.shoulderLenght = chainPositionIndex + 1;
        measurement.weightCount = chain.GetWeightCount();
        measurements.Add(measurement);
    }

    private List<Measurement> measurements;

    public bool CheckExistCurrentMeasurement()
    {
        // Unlike SaveMeasurement, this does not check for a chain and needs one to exist.
        Measurement measurement = new Measurement()
        {
            dynamoPos = Array.IndexOf(clutchs, GetNearestClutchToDynamo()) + 1,
            shoulderLenght = chainPositionIndex + 1,
            weightCount = chain.GetWeightCount()
        };

        foreach (var m in measurements)
        {
            if (Measurement.Compare(m, measurement)) return true;
        }

        return false;
    }
    public struct Measurement
    {
        public int shoulderLenght;
        public int weightCount;
        public int dynamoPos;

        /// <summary>
        /// Two measurements are equal only when all three fields match.
        /// </summary>
        public static bool Compare(Measurement A, Measurement B)
        {
            return A.shoulderLenght == B.shoulderLenght && A.weightCount == B.weightCount && A.dynamoPos == B.dynamoPos;
        }
    }
}
