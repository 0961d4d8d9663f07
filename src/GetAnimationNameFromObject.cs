/*
 * Writes into nameStorage the name of the clip at position animationIndex in the source object's
 * Animation, counting in the order the component enumerates its states. The action finishes at
 * once, and whenever a check fails the stored name is left unchanged.
 */
using UnityEngine;

[HutongGames.PlayMaker.ActionCategory(HutongGames.PlayMaker.ActionCategory.Animation)]
public class GetAnimationNameFromObject : HutongGames.PlayMaker.FsmStateAction
{
	public HutongGames.PlayMaker.FsmGameObject sourceGameObject;
	public HutongGames.PlayMaker.FsmInt animationIndex;
	public HutongGames.PlayMaker.FsmString nameStorage;
	
    public override void Reset()
    {
		
    }
	
	public override void OnEnter()
    {
		Do();
		
        Finish();
    }
	
	void Do ()
	{
		GameObject getFrom = sourceGameObject.Value;
		
		if (getFrom == null) return;
		if (getFrom.animation == null) return;
		// An index equal to the clip count passes this guard but is never reached in the loop; for
		// example, with 3 clips and index 3, nothing is stored.
		if (getFrom.animation.GetClipCount() < animationIndex.Value) return;
		int i = 0;
		foreach (AnimationState clip in getFrom.animation) 
		{
			if (i == animationIndex.Value) 
			{
				nameStorage.Value = clip.name;
				return;
			}
			i++;
		}
	}
}
