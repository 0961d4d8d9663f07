/*
 * On entering its state, reads the scene's Dotbind values and writes them into string variables
 * with unit suffixes. It also copies n, a1 and a2 into float variables, sets _n1 to a2 divided by
 * a1, and finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Custom")]
public class GetValuesForces : FsmStateAction
{
    /// <summary>
    /// This field is static, so FindObjectOfType runs only once and every instance of the action
    /// shares the result.
    /// </summary>
    static Dotbind object0710;
    public FsmFloat _n1;
    public FsmFloat _a1;
    public FsmFloat _a2;
    //--------
    public FsmString a1;
    public FsmString a2;
    public FsmString powerTrust;
    public FsmString lengthRoad;
    public FsmString lenghHight;
    public FsmString n;
    public FsmString v;

    public override void OnEnter()
    {

        if (object0710 == null)
        {
            object0710 = GameObject.FindObjectOfType<Dotbind>();
        }
        lengthRoad.Value = object0710.lengthRoad.ToString() + " M";
        lenghHight.Value = object0710.lengthHight.ToString() + " M";
        powerTrust.Value = object0710.powerThrust.ToString() + " Н";
        n.Value = object0710.n.ToString();
        a1.Value = object0710.a1.ToString() + " кДж";
        a2.Value = object0710.a2.ToString() + " кДж";
        v.Value = object0710.v.ToString() + " M";

        _n1.Value = object0710.n;
        _a1.Value = object0710.a1;
        _a2.Value = object0710.a2;

        // Replaces the n copied above. For example, a1 = 4 and a2 = 3 gives 0.75, and an a1 of 0
        // gives Infinity or NaN rather than an exception.
        _n1.Value = _a2.Value / _a1.Value;
        //n =  a2 / a1
        Finish();
    }
}
