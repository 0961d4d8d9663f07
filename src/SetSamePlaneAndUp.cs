/*
 * Replaces the MarkerObject's position source, once at start, with functions that can project the
 * marker position onto the plane through Origin (using Origin's up as the normal) and can turn its
 * rotation so its up matches Origin's up. Detection is passed through unchanged.
 */
using System;
using UnityEngine;
using static ARManager;

[RequireComponent(typeof(MarkerObject))]
public class SetSamePlaneAndUp : MonoBehaviour
{
  public MarkerObject Origin;
  public bool SamePlane = true;
  public bool SameUp = true;

  void Start ()
  {
    var markerPosition = GetComponent<MarkerObject> ().MPosistion;

    Func<Vector3> getSamePlanePos = () => {
      var originUp = Origin.transform.up;
      var originPos = Origin.transform.position;
      var thisPos = markerPosition.Position;

      var vec = thisPos - originPos;
      // d is the signed height of the marker along originUp. With the origin at 0, up (0,1,0) and
      // the marker at (2,3,1), d is 3 and the result is (2,0,1).
      var d = Vector3.Dot (originUp, vec);

      return thisPos - originUp * d;
    };

    Func<Vector3> getMarkerPos = () => {
      return markerPosition.Position;
    };

    Func<Quaternion> getSameUp = () => {
      var originUp = Origin.transform.up;
      var thisUp = markerPosition.Rotation * Vector3.up;
      // The shortest rotation from the marker's up to Origin's up is applied on the left, in world
      // space, so the marker's heading is otherwise kept.
      var originRot = Quaternion.FromToRotation (thisUp, originUp);
      return originRot * markerPosition.Rotation;
    };

    Func<Quaternion> getMarkerRot = () => {
      return markerPosition.Rotation;
    };

		// The getters are chosen once here, but each one reads markerPosition when called, so it
		// follows live marker values.
		gameObject.GetComponent<MarkerObject> ().SetSourceOfPositions (new MarkerPosition (
      SamePlane ? getSamePlanePos : getMarkerPos,
      SameUp ? getSameUp : getMarkerRot,
      () => {return markerPosition.IsDetected;}
      ));
  }
}
