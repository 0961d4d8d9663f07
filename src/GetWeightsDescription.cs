/*
 * On entering its state, reads the description text from the Weigher component on the given
 * GameObject into a string variable, then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

///<type>Action</type> 
///<description>Получить информацию об используемых весах в OBJ</description>
[ActionCategory("Weigher")]
public class GetWeightsDescription : FsmStateAction
{
    public FsmGameObject WeigherGameObject;
    public FsmString StoreResult;

    public override void OnEnter()
    {
        StoreResult.Value = WeigherGameObject.Value.GetComponent<Weigher>().GetDescriptionWeight();
        Finish();
    }

}
