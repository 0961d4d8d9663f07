/*
 * Every frame, colours this object's GUITexture green while ARManager reports marker MainMarkerNum
 * as detected, and red otherwise.
 */
using UnityEngine;

public class MarkerIndikator : MonoBehaviour
{
    public int MainMarkerNum;

    void Update()
    {
        if (ARManager.MarkersPositions[MainMarkerNum].IsDetected)
        {
            guiTexture.color = Color.green;
        }
        else
        {
            guiTexture.color = Color.red;
        }
    }
}
