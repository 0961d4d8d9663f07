/*
 * Draws the playground's connection paths as cylinders, one per segment, under its
 * ConnectionsPlace object. Each Paint call first destroys the cylinders from the previous call. A
 * separate helper can show the grid points as spheres coloured by occupancy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConnectionPaintner : MonoBehaviour
{
    List<GameObject> debugSpheres;
    List<GameObject> debugLines;

    #region To Override
    // Use this for initialization
    void Start()
    {
        debugSpheres = new List<GameObject>();
        debugLines = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    public void Paint(PlayGround playground)
    {
        DebugConnections(playground);
    }

    private void DebugConnections(PlayGround playground)
    {
        ClearDebugLines();

        foreach (var path in playground.AllPath)
        {
            for (int i = 0; i < path.Segments.Count; i++)
            {
                var segment = path.Segments[i];
                var current = segment.A;

                GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                obj.name = i.ToString();
                obj.transform.parent = playground.ConnectionsPlace.transform;

                obj.transform.localScale = new Vector3(0.15f, 0.15f, segment.Length());
                obj.transform.localPosition = current.Position;

                var next = segment.B;
                var nextPlaygroundPos = playground.PlanePositionToGlobalPosition(next.Position);

                // LookAt needs a world point, so B is converted with
                // PlanePositionToGlobalPosition; only the yaw is then kept so the cylinder lies
                // level.
                obj.transform.LookAt(nextPlaygroundPos);

                var euler = obj.transform.localRotation.eulerAngles;
                obj.transform.localRotation = Quaternion.Euler(0, euler.y, 0);

                // After aiming from A, the cylinder moves to the midpoint of A and B so that it
                // spans the segment.
                obj.transform.localPosition = Vector3.Lerp(current.Position, next.Position, 0.5f);

                debugLines.Add(obj);
            }
        }
    }

    private void DebugPoint(PlayGround playground)
    {
        ClearDebugSpheres();

        //Debug
        var points = playground.Points;
        var occupancyPoints = playground.OccupiedPoints;

        for (int i = 0; i < points.Length; i++)
        {
            for (int j = 0; j < points.Length; j++)
            {
                var point = points[i][j];
                var pos = playground.PlanePositionToGlobalPosition(point.Position);

                var go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                go.transform.position = pos;
                go.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
                debugSpheres.Add(go);

                // Occupied points turn red, other busy points blue, and free points keep the
                // default colour.
                if (occupancyPoints.Contains(point) || point.IsBusy)
                {
                    go.renderer.material.color = occupancyPoints.Contains(point) ? Color.red : Color.blue;
                }
            }
        }
    }

    private void ClearDebugSpheres()
    {
        ClearListGameObjects(debugSpheres);
    }

    private void ClearDebugLines()
    {
        ClearListGameObjects(debugLines);
    }

    /// <summary>
    /// The list is emptied before the objects are destroyed, so it never holds destroyed objects.
    /// </summary>
    private void ClearListGameObjects(List<GameObject> objects)
    {
        GameObject[] array = objects.ToArray();
        objects.Clear();
        for (int i = 0; i < array.Length; i++)
        {
            DestroyImmediate(array[i]);
        }

    }
}
