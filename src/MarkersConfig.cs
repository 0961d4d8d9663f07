/*
 * The markers the application knows, as the prefab MarkerConfigContainer holds them: the ArUco
 * board descriptions (text) and the natural marker images, marker i at index i of each. ARManager
 * sizes its marker list from them and EVAugmentReality hands them to the native tracker.
 */
using UnityEngine;

public class MarkersConfig : MonoBehaviour
{
    public TextAsset[] ArucoMarkers = new TextAsset[0];
    public Texture2D[] NaturalMarkers = new Texture2D[0];
}
