/*
 * Animates lowering an object into a filled vessel while a frozen clip shows the level rising.
 * CreateMeasure poses the clip at StartVolume, saves the object's placement and reparents it
 * beside the vessel. LocateUnder then brings the object's bottom to Up, and ImmersionInWater
 * lowers it to Down over 10 s while UpdateWaterLevel maps the submerged fraction to clip time each
 * frame. ReturnObjectOnOldPos cancels all of this and restores the object and the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeasurementVolume : MonoBehaviour
{
    private const float MaxAnimTime = 3.35f;
    private const float MaxVolume = 98.5f;

    public float distance = 1f;
    public float StartVolume = 50f;
    public ObjectOfVolumeMeasurement ObjectOfMeasure;
    public Transform WaterLevel;
    public Transform Up;
    public Transform Down;
    public float SleepTime;

    public delegate void VoidFunc();
    public VoidFunc CallbackOnFinish;

    Vector3 startPosition;
    Quaternion startRotation;
    Transform startParent;

    float VolumeToAnimTime(float volume)
    {
        // Linear map from volume to clip time in which 98.5 maps to 3.35 s; e.g. the default 50
        // gives about 1.70 s.
        return volume / MaxVolume * MaxAnimTime;
    }
    public void CreateMeasure()
    {
        gameObject.animation["Take 001"].speed = 0;
        gameObject.animation["Take 001"].time = VolumeToAnimTime(0.0f);
        gameObject.animation.Play("Take 001");
        gameObject.animation["Take 001"].time = VolumeToAnimTime(StartVolume);
        gameObject.animation.Play("Take 001");

        startPosition = ObjectOfMeasure.transform.localPosition;
        startRotation = ObjectOfMeasure.transform.localRotation;
        startParent = ObjectOfMeasure.transform.parent;
        ObjectOfMeasure.transform.parent = gameObject.transform.parent;

        LocateUnder();
    }

    void LocateUnder()
    {
        Vector3 oldPos = ObjectOfMeasure.transform.localPosition;
        ObjectOfMeasure.transform.localRotation = startRotation;
        // Shifts the object so its Down marker meets Up, then MoveFrom slides it there from its
        // old local spot in 0.5 s; the tween's name lets ReturnObjectOnOldPos stop it.
        Vector3 dir = Up.position - ObjectOfMeasure.Down.position;
        ObjectOfMeasure.transform.position += dir;

        iTween.MoveFrom(ObjectOfMeasure.gameObject, iTween.Hash("name", "LocateUnder", "position", oldPos, "islocal", true
            , "time", 0.5f, "oncomplete", "ImmersionInWater", "oncompletetarget", gameObject));
    }

    void ImmersionInWater()
    {
        Vector3 oldPos = ObjectOfMeasure.transform.localPosition;
        Vector3 dir = Down.position - ObjectOfMeasure.Down.position;

        ObjectOfMeasure.transform.position += dir;
        iTween.MoveFrom(ObjectOfMeasure.gameObject, iTween.Hash("name", "ImmersionInWater",
            "position", oldPos, "islocal", true, "time", 10.0f));
        
        StartCoroutine(UpdateWaterLevel());
    }

    private IEnumerator UpdateWaterLevel()
    {
        while (true)
        {
            // The submerged fraction is the surface's height above the object's bottom divided by
            // the object's height, both measured along the Down-to-Up axis; e.g. a height of 2
            // with the surface 0.5 above the bottom gives 0.25, which shows StartVolume + 0.25 ×
            // Volume.
            Vector3 normal = (Up.position - Down.position).normalized;
            float ObjectSize = Vector3.Dot(
                ObjectOfMeasure.Up.position - ObjectOfMeasure.Down.position, 
                normal);
            float ratio = Vector3.Dot(WaterLevel.position - ObjectOfMeasure.Down.position,
                normal) / ObjectSize;

            if(ratio < 0) ratio = 0;
            // Once the object is fully under, the final level is set, CallbackOnFinish fires if
            // assigned, and the coroutine ends.
            if(ratio > 1)
            {
                ratio = 1;
                gameObject.animation["Take 001"].time = VolumeToAnimTime(StartVolume + ObjectOfMeasure.Volume);
                gameObject.animation.Play("Take 001");
                if(CallbackOnFinish != null) 
                    CallbackOnFinish();
                yield break;
            }
            gameObject.animation["Take 001"].time = VolumeToAnimTime(StartVolume + ratio * ObjectOfMeasure.Volume);
            gameObject.animation.Play("Take 001");

            yield return null;
        }
    }

    public void ReturnObjectOnOldPos()
    {
        // Exceptions from stopping the named tweens are ignored, so the restore below still runs.
        try
        {
            iTween.StopByName("LocateUnder");
            iTween.StopByName("ImmersionInWater");
        }
        catch (System.Exception)
        { }
        StopAllCoroutines();
        ObjectOfMeasure.transform.parent = startParent;
        ObjectOfMeasure.transform.localRotation = startRotation;
        ObjectOfMeasure.transform.localPosition = startPosition;
        gameObject.animation["Take 001"].time = VolumeToAnimTime(StartVolume);
        gameObject.animation.Play("Take 001");
    }
}
