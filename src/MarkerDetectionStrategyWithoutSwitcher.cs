/*
 * Detection strategy for markers without an ObjectSwitcher, where showing a marker means toggling
 * its direct children. On scene load, every marker in the zone's list is hidden and its children
 * deactivated. On detection, only the marker matching MarkerToCheck gets its children reactivated
 * and is shown.
 */
using UnityEngine;

/// <summary>
/// Стратегия детекции маркера, когда слои не управляются с помощью ObjectSwitcher
/// </summary>
public class MarkerDetectionStrategyWithoutSwitcher :
    MarkerDetectionZone.IMarkerDetectionStrategy 
{
    private MarkerDetectionZone detectionZone;

    public MarkerDetectionStrategyWithoutSwitcher(MarkerDetectionZone detectionZone)
    {
        this.detectionZone = detectionZone;
    }

    public void OnLevelWasLoaded()
    {
        // Unlike the switcher strategy, this hides every listed marker, not just the one being
        // checked.
        foreach (var mo in detectionZone.AllMarkerBeheviour)
        {
            mo.HideObject = true;
            for (int i = 0; i < mo.transform.childCount; i++)
            {
                GameObject layer = mo.transform.GetChild(i).gameObject;
                layer.SetActive(false);
            }
        }
    }

    public void OnMarkerDetection()
    {
        var marker =detectionZone.AllMarkerBeheviour.Find(x => x.MarkerNum == detectionZone.MarkerToCheck);
        if (marker != null)
        {
            // Only direct children are reactivated; deeper objects keep their own active state.
            for (int i = 0; i < marker.transform.childCount; i++)
            {
                GameObject layer = marker.transform.GetChild(i).gameObject;
                layer.SetActive(true);
            }
            marker.HideObject = false;
        }
    }
}
