/*
 * Detection strategy for markers whose layers are driven by an ObjectSwitcher. On scene load it
 * hides the marker chosen by MarkerToCheck and deactivates that marker's direct children. On
 * detection it activates the marker's switcher and shows the marker again. Both methods look the
 * marker up in the zone's list on each call and do nothing if no entry has that number.
 */
using UnityEngine;

/// <summary>
/// Стратегия детекции маркера, когда слои управляются с помощью ObjectSwitcher
/// </summary>
public class MarkerDetectionStrategyWithSwitcher :
    MarkerDetectionZone.IMarkerDetectionStrategy
{
    private MarkerDetectionZone detectionZone;

    public MarkerDetectionStrategyWithSwitcher(MarkerDetectionZone detectionZone)
    {
        this.detectionZone = detectionZone;
    }
    public void OnLevelWasLoaded()
    {
         // Only the marker whose MarkerNum equals MarkerToCheck is hidden; other markers in the
         // list keep their state.
         MarkerObject marker = detectionZone.AllMarkerBeheviour.Find(x => x.MarkerNum == detectionZone.MarkerToCheck);
        if (marker != null)
        {
            marker.HideObject = true;
            for (int i = 0; i < marker.transform.childCount; i++)
            {
                GameObject layer = marker.transform.GetChild(i).gameObject;
                layer.SetActive(false);
            }
        }

    }


    public void OnMarkerDetection()
    {
        MarkerObject marker = detectionZone.AllMarkerBeheviour.Find(x => x.MarkerNum == detectionZone.MarkerToCheck);
        if (marker != null)
        {
            ObjectSwitcher objectSwitcher = marker.GetComponent<ObjectSwitcher>();

            if (objectSwitcher == null)
            {
                // The switcher may sit on a child that OnLevelWasLoaded deactivated, so inactive
                // children are searched too. The first switcher found is reactivated before use.
                ObjectSwitcher[] objectSwitchers = marker.GetComponentsInChildren<ObjectSwitcher>(true);
               
                if (objectSwitchers.Length > 0)
                {
                    objectSwitcher = objectSwitchers[0];
                    objectSwitcher.gameObject.SetActive(true);
                }
                    
            }

            // If no switcher is found anywhere, the marker stays hidden.
            if (objectSwitcher != null)
            {
                objectSwitcher.Activate();
                marker.HideObject = false;
            }
               
        }
    }
}
