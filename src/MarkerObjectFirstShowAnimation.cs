/*
 * Reveals marker content with a one-time appearance animation when a marker is detected. Start
 * collects the candidate objects, either from an ObjectSwitcher on this object or its children or
 * else from the MarkerObject's direct children. It then subscribes OnDetect to the detection zone,
 * and also to the switcher's activation event when a switcher exists. OnDetect picks the first
 * entry not yet shown and reveals it according to the detection zone's strategy, optionally
 * through ShowCustomAnimation. Both the animation and the spawned effects are gated by
 * InterfaceSettings flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class MarkerObjectFirstShowAnimation : MonoBehaviour
{
    ObjectSwitcher ObjectSwitcher;

    List<FirstShowInfo> infoList;

    MarkerObject markerObject;

    Action<GameObject> onDetectWithParam;
    Action onDetectWithoutParam;
   

    class FirstShowInfo
    {
        public GameObject Target;
        public Vector3 InitLocalScale;
        public bool IsShown;
    }
    void Start()
    {
        markerObject = GetComponent <MarkerObject>();

        // Both delegates wrap OnDetect: the switcher event passes the newly active object, and the
        // detection zone passes none.
        onDetectWithParam = (o) => { OnDetect(o); };
        onDetectWithoutParam = () => { OnDetect(null); };
                
        if (markerObject == null) { return; }

        infoList = new List<FirstShowInfo>();

        ObjectSwitcher = GetComponent<ObjectSwitcher>();
        if (ObjectSwitcher == null)
        {
            
            var switchers = GetComponentsInChildren<ObjectSwitcher>(true);
            if (switchers != null && switchers.Length>0)
            {
                ObjectSwitcher = switchers[0];
                
            }
        }

        if (ObjectSwitcher != null)
        {

            // Reading ListOfGameObjects initializes the switcher if needed. That fires its
            // activation event before the handler below is attached, so this first activation is
            // not seen here.
            foreach (var item in ObjectSwitcher.ListOfGameObjects)
            {
                FirstShowInfo info = new FirstShowInfo
                {
                    Target = item,
                    InitLocalScale = item.transform.localScale

                };

                infoList.Add(info);
            }

            ObjectSwitcher.OnAfterGameObjectActive += onDetectWithParam;

            GUIManager.Instance.MarkerDetectionZone.onDetect += onDetectWithoutParam;
        }
        else
        {
             

            // Without a switcher, every direct child of the marker object becomes a candidate.
            for (int i = 0; i < markerObject.transform.childCount; i++)
            {
                GameObject go = markerObject.transform.GetChild (i).gameObject;
                FirstShowInfo info = new FirstShowInfo
                {
                    Target = go,
                    InitLocalScale = go.transform.localScale

                };

                infoList.Add(info);
            }

            GUIManager.Instance.MarkerDetectionZone.onDetect += onDetectWithoutParam;
        }
    }

    /// <summary>
    /// Handles at most one entry per call. The first unshown entry, restricted to prefer when one
    /// is given, is revealed and the method returns; with a null prefer any unshown entry
    /// qualifies.
    /// </summary>
    void OnDetect(GameObject prefer = null)
    {
        

        foreach (var info in infoList)
        {

            

            if (!info.IsShown)
            {


                if (prefer != null && info.Target != prefer )
                {
                    continue;
                }

                // If the strategy is neither of the two checked types, nothing is done for this
                // entry and the loop moves on.
                if (GUIManager.Instance.MarkerDetectionZone.MarkerDetectionStrategy is MarkerDetectionStrategyWithSwitcher)
                {
                   

                        if (BaseSettings<InterfaceSettings>.Instance.ShowAnimationOnMarkerAppearance.Value)
                        {
                            StartCoroutine(ShowCustomAnimation (info, ObjectSwitcher.transform));
                        }
                        
                        // This branch clears markerObject.HideObject and does not call SetActive
                        // on the target.
                        markerObject.HideObject = false;
                        return;
                }

                else if (GUIManager.Instance.MarkerDetectionZone.MarkerDetectionStrategy is MarkerDetectionStrategyWithoutSwitcher)
                {

                    // With animation off, IsShown stays false, so the same entry is chosen again
                    // on the next detection.
                    if (BaseSettings<InterfaceSettings>.Instance.ShowAnimationOnMarkerAppearance.Value)
                    {
                        StartCoroutine(ShowCustomAnimation(info, markerObject.transform));
                    }
                        info.Target.SetActive(true);
                        return;
                    
                }

            }

        }

    }

    IEnumerator ShowCustomAnimation(FirstShowInfo info, Transform parent)
    {

        // Marked before any waiting, so a detection during the clip moves on to another entry
        // instead of restarting this one.
        info.IsShown = true;

        // The dummy sits at the parent's origin with identity rotation and unit scale. The clip
        // animates the dummy, and the target, parented under it, moves with it relative to parent.
        GameObject dummy = new GameObject("dummy");
        dummy.transform.parent = parent;
        dummy.transform.localPosition = Vector3.zero;
        dummy.transform.localScale = Vector3.one;
        dummy.transform.localRotation = Quaternion.Euler(Vector3.zero);

        info.Target.transform.parent = dummy.transform;

        Animation anim = dummy.AddComponent<Animation>();

        string animName;
        AnimationClip animClip = RandomAnimationClip(out animName);


        anim.AddClip(animClip, animName);
        anim.Play(animName);

        if (BaseSettings<InterfaceSettings>.Instance.ShowEffectOnMarkerAppearance.Value)
        {
            Action effect = CreateRandomEffectDelegate(dummy.transform);

            // The effect chosen once is spawned again every 0.1 seconds, each time as a new object
            // at the dummy's position, until the clip stops.
            while (anim.isPlaying)
            {
                effect();
                yield return new WaitForSeconds(0.1f);
            }
            
        }
        else
        {
            while (anim.isPlaying)
            {
                yield return 0;
            }
            
        }

        // The target is parented to parent, whatever its parent was before the animation, and then
        // the dummy is destroyed.
        info.Target.transform.parent = parent;
        Destroy(dummy);

        yield return 0;
    }



    void Update()
    {

    }

    AnimationClip RandomAnimationClip(out string animName)
    {
        string[] names = new string[]{
            "ShowMarkerAnimation1",
            "ShowMarkerAnimation2",
            "ShowMarkerAnimation3",
            "ShowMarkerAnimation4",
            "ShowMarkerAnimation5",
            "ShowMarkerAnimation6",
        };

        System.Random rand = new System.Random();

        // The upper bound is exclusive, so the index runs from 0 to 5 for the six names.
        int index = rand.Next(0, names.Length);

        animName = names[index];

        return Resources.Load("MarkerShowAnimation/" + animName) as AnimationClip;

    }

    Action CreateRandomEffectDelegate(Transform target)
    {
        string[] effectNames = 
        {
                        
            "Effects/Projectile/horizontalLightning", 
            "Effects/HappyNewYear", 
            "Effects/groundLightsBase", 
            "Effects/ChaosExplosion", 
            "Effects/Projectile/ChaosMissile", 
            "Effects/RainbowExplosionBase", 
            "Effects/Projectile/RainbowBallBase", 
            "Effects/Projectile/greenFireBallBase", 
            "Effects/visionBuff", 
            "Effects/Projectile/arcaneMissileBase", 
            "Effects/Ritual/manaRitual", 
         
        };

        System.Random rand = new System.Random();

        // The index is fixed here, so every call of the returned delegate spawns the same effect
        // at the target's current position.
        int effectIndex = rand.Next(0, effectNames.Length);

        return () =>
        Instantiate (
            Resources.Load(effectNames[effectIndex]),
            target.position,
            Quaternion.Euler(0,0,0)
        );

    }


}
