/*
 * Lets a weight be clicked onto a lever or back off it. An unchained weight glides to the lever's
 * nearest hook and is registered through AddWeight. Clicking a chained weight asks its chain to
 * release from that weight onward. Released weights return under the lever's dumbbels object to
 * the local position captured in Start.
 */
using System.Collections;
using UnityEngine;
using Leap;
using System.Collections.Generic;

public class LeverWeight : MonoBehaviour {

    public Lever lever;
    public Transform linkagePoint;
    private LeverChain chain;
    private bool isChained;
    private Vector3 startPosition;

	void Start ()
    {
        startPosition = transform.localPosition;
	}
	
	void Update ()
    {
        
	}

    /// <summary>
    /// Reparenting under the chain makes the weight follow the chain as the arm tilts.
    /// </summary>
    public void SetChain(LeverChain _chain)
    {
        chain = _chain;
        this.transform.parent = chain.transform;
        isChained = true;
    }

    /// <summary>
    /// Reparenting comes first, so the return glide runs in dumbbels' local space, which is where
    /// startPosition is applied.
    /// </summary>
    public void ReleaseFromChain()
    {
        this.transform.parent = lever.dumbbels.transform;
        StartCoroutine(MoveToStartPosition());

        chain = null;
        isChained = false;
    }

    void OnMouseUp()
    {
        if (!isChained)
        {
            if (lever.CurrentArmExist())
            {
                StartCoroutine(MoveToOrienteer());
            }
            else
            {
                Debug.Log("Current Arm not Exist");
            }
        }
        else
        {
            if (chain != null)
                chain.ReleaseStartWith(this);
        }
    }

    /// <summary>
    /// Each 0.01 s tick covers half the remaining distance and rereads the target, so the weight
    /// follows a moving arm. From 1 unit away it drops under 0.01 after seven ticks, then snaps
    /// into place and is added to the lever.
    /// </summary>
    IEnumerator MoveToOrienteer()
    {
        Transform destTrans = lever.NearestOrienteer();
        Vector3 destination = destTrans.position;
        transform.LookAt(lever.NearestOrienteer());

        while (Vector3.Distance(transform.position, destination) > 0.01)
        {
            destination = destTrans.position;
            transform.position = Vector3.Lerp(transform.position, destination, 0.5f);
            yield return new WaitForSeconds(0.01f);
        }

        destination = destTrans.position;
        transform.position = destination;
        transform.localRotation = Quaternion.Euler(270, 90, 0);

        lever.AddWeight(this);
        yield return new WaitForSeconds(0.01f);
    }

    IEnumerator MoveToStartPosition()
    {
        Vector3 destination = startPosition;

        // Uses the same halving glide as MoveToOrienteer, but in local space and toward the fixed
        // start position.
        while (Vector3.Distance(transform.localPosition, destination) > 0.01)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, destination, 0.5f);
            yield return new WaitForSeconds(0.01f);
        }

        transform.localPosition = destination;
        transform.localRotation = Quaternion.Euler(0, 90, 90);
        yield return new WaitForSeconds(0.01f);
    }
}
