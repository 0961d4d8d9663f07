/*
 * Controls two sheets, two balls and two weights through three inspector checkboxes that act as
 * one-shot triggers. Start records each object's local position and Rigidbody, and the handlers
 * rely on these, so triggers work only after Start. Update checks the flags in a fixed order, and
 * each handler clears its own flag, so one tick of a checkbox runs its action once. The actions
 * hand the objects to physics, put them back and freeze them, or raise their drag.
 */
using UnityEngine;
using System.Resources;


public class D09_03_Logic : MonoBehaviour {

    public GameObject SheetOwn;
    public GameObject SheetTwo;
    public GameObject BallOwn;
    public GameObject BallTwo;
    public GameObject WeightOwn;
    public GameObject WeightTwo;

    public bool activateGravity;
    public bool activateNullPosition;
    public bool activateStageTwoParameters;

    private Vector3 SheetOwnPosition;
    private Vector3 SheetTwoPosition;
    private Vector3 BallOwnPosition;
    private Vector3 BallTwoPosition;
    private Vector3 WeightOwnPosition;
    private Vector3 WeightTwoPosition;

    private Rigidbody SheetOwnRigidbody;
    private Rigidbody SheetTwoRigidbody;
    private Rigidbody BallOwnRigidbody;
    private Rigidbody BallTwoRigidbody;
    private Rigidbody WeightOwnRigidbody;
    private Rigidbody WeightTwoRigidbody;

    // Use this for initialization
	void Start ()
	{

	    SheetOwnPosition = SheetOwn.transform.localPosition;
	    SheetTwoPosition = SheetTwo.transform.localPosition;
	    BallOwnPosition = BallOwn.transform.localPosition;
	    BallTwoPosition = BallTwo.transform.localPosition;
	    WeightOwnPosition = WeightOwn.transform.localPosition;
	    WeightTwoPosition = WeightTwo.transform.localPosition;

	    SheetOwnRigidbody = SheetOwn.GetComponent<Rigidbody>();
	    SheetTwoRigidbody = SheetTwo.GetComponent<Rigidbody>();
	    BallOwnRigidbody = BallOwn.GetComponent<Rigidbody>();
	    BallTwoRigidbody = BallTwo.GetComponent<Rigidbody>();
	    WeightOwnRigidbody = WeightOwn.GetComponent<Rigidbody>();
	    WeightTwoRigidbody = WeightTwo.GetComponent<Rigidbody>();
	}

    // Update is called once per frame
	void Update () {
	    // Order matters when several flags are set in one frame: gravity followed by reset leaves
	    // every object kinematic at its start position.
	    if (activateGravity)
	    {
	        ActivateGravityMethod();
	    }
	    if (activateNullPosition)
	    {
	        ActivateNullPositionMethod();
	    }
	    if (activateStageTwoParameters)
	    {
	        StageTwoParameters();
	    }

	}

    #region activatePhisicMethod
    void ActivateGravityMethod()
    {
        // Turning off isKinematic hands each body to the physics engine, so forces and its gravity
        // setting start to move it.
        SheetOwnRigidbody.isKinematic = false;
        SheetTwoRigidbody.isKinematic = false;
        BallOwnRigidbody.isKinematic = false;
        BallTwoRigidbody.isKinematic = false;
        WeightOwnRigidbody.isKinematic = false;
        WeightTwoRigidbody.isKinematic = false;
        
        activateGravity = false;
    }

    void ActivateNullPositionMethod()
    {
        SheetOwn.transform.localPosition = SheetOwnPosition;
        SheetTwo.transform.localPosition = SheetTwoPosition;
        BallOwn.transform.localPosition = BallOwnPosition;
        BallTwo.transform.localPosition = BallTwoPosition;
        WeightOwn.transform.localPosition = WeightOwnPosition;
        WeightTwo.transform.localPosition = WeightTwoPosition;

        // Making the bodies kinematic after moving them stops physics from moving them again until
        // gravity is triggered.
        SheetOwnRigidbody.isKinematic = true;
        SheetTwoRigidbody.isKinematic = true;
        BallOwnRigidbody.isKinematic = true;
        BallTwoRigidbody.isKinematic = true;
        WeightOwnRigidbody.isKinematic = true;
        WeightTwoRigidbody.isKinematic = true;

        activateNullPosition = false;

    }

    void StageTwoParameters()
    {
        // Drag is multiplied, not set, so repeats compound: a drag of 0.1 on BallTwo becomes 10
        // after one trigger and 1000 after two, while a drag of 0 stays 0.
        SheetOwnRigidbody.drag      = SheetOwnRigidbody.drag*3;
        SheetTwoRigidbody.drag      = SheetTwoRigidbody.drag*80;
        BallOwnRigidbody.drag       = BallOwnRigidbody.drag*3;
        BallTwoRigidbody.drag       = BallTwoRigidbody.drag*100;
        WeightOwnRigidbody.drag     = WeightOwnRigidbody.drag*80;
        WeightTwoRigidbody.drag     = WeightTwoRigidbody.drag*80;

        activateStageTwoParameters = false;
    }
    #endregion
}
