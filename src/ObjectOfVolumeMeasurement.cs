/*
 * Marks an object's top and bottom points and holds its volume.
 */
using UnityEngine;

public class ObjectOfVolumeMeasurement : MonoBehaviour
{
    public Transform Up;
    public Transform Down;
    public float Volume;
}
