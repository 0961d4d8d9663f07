/*
 * Puts its object on a marker: each frame it moves the object to the position and the rotation of
 * its source of positions (by default the marker MarkerNum of ARManager), each while UpdatePosition
 * or UpdateOrientation allows. Another source can take the marker's place (a frozen pose, a pose
 * kept on a plane). HideObject hides the object's models (their renderers) or shows them again,
 * leaving the active state of its children to the object switchers.
 */
using UnityEngine;

public class MarkerObject : MonoBehaviour
{
    /// <summary>
    /// Номер маркера, на котором стоит объект
    /// </summary>
    public int MarkerNum;

    public bool UpdatePosition = true;
    public bool UpdateOrientation = true;

    private ARManager.IMarkerObjectPosistion source;
    private bool hideObject;

    public ARManager.IMarkerObjectPosistion MPosistion
    {
        get { return source ?? (source = ARManager.MarkersPositions[MarkerNum]); }
    }

    public void SetSourceOfPositions(ARManager.IMarkerObjectPosistion newSource)
    {
        source = newSource;
    }

    public Vector3 MarkerPosition
    {
        get { return MPosistion.Position; }
    }

    public Quaternion MarkerRotation
    {
        get { return MPosistion.Rotation; }
    }

    public bool MarkerDetected
    {
        get { return MPosistion.IsDetected; }
    }

    public bool HideObject
    {
        get { return hideObject; }
        set
        {
            hideObject = value;
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            {
                r.enabled = !value;
            }
        }
    }

    void Update()
    {
        if (UpdatePosition)
        {
            transform.position = MarkerPosition;
        }
        if (UpdateOrientation)
        {
            transform.rotation = MarkerRotation;
        }
    }
}
