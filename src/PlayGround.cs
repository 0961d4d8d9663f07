/*
 * Keeps a grid of points on a plane where electric components are placed, records connections
 * between their contact pads, and routes each connection across the grid. Start builds the grid
 * from MatrixWidth by MatrixHeight cells over a square of half-size DefaultPlaneSize, then sets up
 * the palette and calls ElementInitializer.Init. Placing, moving or removing a component reserves
 * or releases the block of points around it and then calls RepaintConnections. RepaintConnections
 * rebuilds every path, then asks ConnectionPaintner to draw and ParameterCalculator to recompute.
 * Changing GeneralWorkMode fires OnChangeWorkMode, which Start wires so every registered component
 * gets OnSetup or OnWork. The grid, the lists and the dictionary are all null until Start runs, so
 * most public methods need Start to have run first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Random = UnityEngine.Random;

/// <summary>
/// Unity adds an ECPlaymakerBridge to the same GameObject whenever this component is added.
/// </summary>
[RequireComponent(typeof(ECPlaymakerBridge))]
public class PlayGround : MonoBehaviour
{
    #region constants

    /// <summary>
    /// Half-size of the plane in its local units, so the grid spans -5 to 5 on local x and z, and
    /// IsPointOnPlane uses the same bound.
    /// </summary>
    public const int DefaultPlaneSize = 5;

    #endregion


    #region properties


    /// <summary>
    /// Points is only assigned in Start, so this is false until Start has run.
    /// </summary>
    public bool IsInited
    {
        get { return points != null; }
    }

    /// <summary>
    /// Jagged grid indexed [i][j], with i along the plane's local x (MatrixWidth rows) and j along
    /// local z (MatrixHeight entries per row).
    /// </summary>
    public Point[][] Points
    {
        get { return points; }
    }
    public List<Point> OccupiedPoints
    {
        get { return occupiedPoints; }
    }

    /// <summary>
    /// The setter fires OnChangeWorkMode before recalculating parameters, so the calculation sees
    /// components already switched; assigning the current value fires both again.
    /// </summary>
    public WorkMode GeneralWorkMode
    {
        get { return generalWorkMode; }
        set
        {
            generalWorkMode = value;
            OnChangeWorkMode(generalWorkMode);
            ParameterCalculator.CalculateParameters(this);
        }
    }

    public List<Path> AllPath
    {
        get { return allPath; }
    }

    public List<ElecticComponent> ComponentsOnMatrix
    {
        get { return componentsOnMatrix; }
    }

    /// <summary>
    /// A connection's index in this list becomes the Id of its path in RecalculateAllPath.
    /// </summary>
    public List<Connection> AllConnections { get; set; }

    #endregion

    #region public methods

    /// <summary>
    /// Segments match in either direction, so a hop from a to b also counts as used when some path
    /// has it from b to a.
    /// </summary>
    public bool IsTherePathWhoSuperimposeWith(Point a, Point b)
    {
        return AllPath.Any(x => x.IsSuperimposeWith(a, b));
    }

    /// <summary>
    /// Only reparents the component under the plane; it does not reserve grid points or add it to
    /// ComponentsOnMatrix.
    /// </summary>
    public void AddToPlane(ElecticComponent eComponent)
    {
        eComponent.transform.parent = Plane.transform;
    }

    /// <summary>
    /// The first component of a given runtime type adds a new slot and lays out all slots again;
    /// later components of that type go to the same local position.
    /// </summary>
    public void AddComponentToPalette(ElecticComponent eComponent)
    {
        var type = eComponent.GetType();
        if (!samplePositions.Keys.Contains(type))
        {
            samplePositions.Add(type, Vector3.zero);
            RecalculateSamplePositions();
        }

        eComponent.transform.parent = palette.transform;
        eComponent.transform.localPosition = samplePositions[type];
        eComponent.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        // Called last, so it sees the final local position and rotation set just above.
        eComponent.SetCurrentPositionAsStart();
    }
    public void SetAllComponentsWorkMode(WorkMode workMode)
    {
        // componentsOnMatrix exists only after Start, so before then the mode is left unchanged.
        if (componentsOnMatrix != null)
        {
            GeneralWorkMode = workMode;
        }
    }

    /// <summary>
    /// The list is created lazily, so components can register before Start; only registered
    /// components receive OnSetup and OnWork.
    /// </summary>
    public void RegisterComponentInBundle(ElecticComponent eComponent)
    {
        if (allComponentBundle == null)
        {
            allComponentBundle = new List<ElecticComponent>();
        }
        allComponentBundle.Add(eComponent);
    }

    public List<Point> SortedPointListByOtherPoint(Point other, List<Point> setPoints)
    {
        // Returns a new list ordered nearest first; setPoints itself is not reordered.
        return setPoints.OrderBy(x => x.Dinstace(other)).ToList();
    }


    public void CheckClickedContactPad(PossibleElement possibleElement)
    {
        // Clicking a pad that is already selected deselects it and returns it to NORMAL.
        var samePossible = possibleElements.FindAll(x => x.IsSame(possibleElement));
        if (samePossible.Count > 0)
        {
            possibleElements.RemoveAll(x => x.IsSame(possibleElement));
            samePossible.ForEach(x => x.ContactPad.SetPresentState(ContactPad.PresentState.NORMAL));
            return;
        }

        // A different pad on a component that already has a pending pad is ignored, so both ends
        // of a connection always come from different components.
        var onlyDifferent = possibleElements.FindAll(x => x.OnlyDifferentPads(possibleElement));
        if (onlyDifferent.Count > 0)
        {
            return;
        }

        possibleElements.Add(possibleElement);
        possibleElement.ContactPad.SetPresentState(ContactPad.PresentState.CLICKED);

        // The list is cleared whenever it reaches two, so at this point it holds exactly the two
        // pads to join, in click order.
        if (possibleElements.Count >= 2)
        {
            Connection connect = new Connection()
            {
                AComponent = possibleElements[0].EComponent,
                APad = possibleElements[0].ContactPad,
                BComponent = possibleElements[1].EComponent,
                BPad = possibleElements[1].ContactPad
            };
            AllConnections.Add(connect);
            possibleElements.Clear();
            connect.APad.SetPresentState(ContactPad.PresentState.JOINED);
            connect.BPad.SetPresentState(ContactPad.PresentState.JOINED);
            RepaintConnections();
        }
    }

    /// <summary>
    /// Snaps the component to the nearest free interior point from its current world position and
    /// reserves the points around it. It returns the world position the caller should move the
    /// component to. The component is added to componentsOnMatrix only after RepaintConnections, so
    /// the repaint run here does not see it in that list.
    /// </summary>
    public Vector3 AddComponentToMatrix(ElecticComponent eComponent)
    {
        var point = NearestFreePointFromComponent(
            eComponent.transform.position);
        point.Component = eComponent;
        point.IsBusy = true;
        SetBusyNeighboringPoint(points, point, true);
        eComponent.IsOnPlaygroud = true;
        occupiedPoints.Add(point);
        RepaintConnections();
        componentsOnMatrix.Add(eComponent);
        return PlanePositionToGlobalPosition(point.Position);
    }

    public bool DeleteComponentFromMatrix(ElecticComponent eComponent)
    {
        // Returns false, changing nothing, when the component holds no grid point.
        var point = occupiedPoints.Find(x => x.Component == eComponent);
        if (point != null)
        {
            point.Component = null;
            point.IsBusy = false;
            // The point is cleared before the release, so the release also applies to the centre
            // point, which is no longer held by a component.
            SetBusyNeighboringPoint(points, point, false);
            eComponent.IsOnPlaygroud = false;
            occupiedPoints.Remove(point);
            RepaintConnections();
            componentsOnMatrix.Remove(eComponent);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The old point is released before searching, so the component can snap back onto the point it
    /// just left. IsOnPlaygroud and componentsOnMatrix are not touched, so a component that was not
    /// already placed gets a grid point but stays out of ComponentsOnMatrix.
    /// </summary>
    public Vector3 MovementComponent(ElecticComponent eComponent)
    {
        var point = occupiedPoints.Find(x => x.Component == eComponent);
        if (point != null)
        {
            point.Component = null;
            point.IsBusy = false;
            SetBusyNeighboringPoint(points, point, false);
            occupiedPoints.Remove(point);
        }
        point = NearestFreePointFromComponent(
            eComponent.transform.position);
        point.Component = eComponent;
        point.IsBusy = true;
        SetBusyNeighboringPoint(points, point, true);
        occupiedPoints.Add(point);
        RepaintConnections();

        return PlanePositionToGlobalPosition(point.Position);
    }

    public bool IsPointOnPlane(Vector3 globalPosition)
    {
        var planePosition = GlobalPositionToPlanePosition(globalPosition);
        // Inclusive bound on the plane's local x and z; the height above the plane is ignored.
        return Mathf.Abs(planePosition.x) <= DefaultPlaneSize
            && Mathf.Abs(planePosition.z) <= DefaultPlaneSize;
    }

    public Vector3 GlobalPositionToPlanePosition(Vector3 globalPosition)
    {
        return Plane.transform.InverseTransformPoint(globalPosition);
    }

    public Vector3 PlanePositionToGlobalPosition(Vector3 planePosition)
    {
        return Plane.transform.TransformPoint(planePosition);
    }

    public Vector3 NearestFreePositionForComponent(Vector3 globalPosition)
    {
        var point = NearestFreePointFromComponent(globalPosition);
        return PlanePositionToGlobalPosition(point.Position);
    }

    /// <summary>
    /// Only interior indices are scanned (1 to Length-2, so 1 to 8 on a 10 by 10 grid), which means
    /// a border point is never chosen while an interior point is free. A strict less-than keeps the
    /// first point found on ties. If every interior point is busy, di and dj stay 0 and
    /// Points[0][0] is returned whatever its state.
    /// </summary>
    public Point NearestFreePointFromComponent(Vector3 globalPosition)
    {
        var planePosition = GlobalPositionToPlanePosition(globalPosition);
        var minDistance = float.MaxValue;
        var dj = 0;
        var di = 0;
        for (int i = 1; i < Points.Length - 1; i++)
        {
            var ar = Points[i];
            for (int j = 1; j < ar.Length - 1; j++)
            {
                if (!ar[j].IsBusy)
                {
                    var value = Vector3.Distance(planePosition, ar[j].Position);
                    if (value < minDistance)
                    {
                        di = i;
                        dj = j;
                        minDistance = value;
                    }  
                }
            }
        }
        return Points[di][dj];
    }

    /// <summary>
    /// Same interior scan as NearestFreePointFromComponent but ignores busy state.
    /// </summary>
    public Point NearestPoint(Vector3 globalPosition)
    {
        var planePosition = GlobalPositionToPlanePosition(globalPosition);
        var minDistance = float.MaxValue;
        var dj = 0;
        var di = 0;
        for (int i = 1; i < Points.Length - 1; i++)
        {
            var ar = Points[i];
            for (int j = 1; j < ar.Length - 1; j++)
            {
                var value = Vector3.Distance(planePosition, ar[j].Position);
                if (value < minDistance)
                {
                    di = i;
                    dj = j;
                    minDistance = value;
                }
            }
        }
        return Points[di][dj];
    }

    /// <summary>
    /// Searches square rings of growing radius r around (i,j). For each r it checks the two columns
    /// jMinus and jPlus across the ring, then the two rows iMinus and iPlus, and returns the first
    /// free point. Unlike the nearest-point scans, border points can be returned here. Example:
    /// (4,4) busy and (3,3) free gives r = 1, k = 3, jMinus = 3, so (3,3) is returned at once.
    /// (i,j) itself must be in range, because it is indexed before any check.
    /// </summary>
    public Point NearestFreePointToMatrixCoordinate(int i, int j)
    {
        Point p = Points[i][j];
        if (!p.IsBusy)
        {
            return p;
        }
        if (!HasFreePoints())
        {
            return null;
        }
        var freeCount = 1;
        // Each pass recounts the whole grid. Since a free point exists, some ring eventually
        // reaches it, and TryGetPoint skips coordinates beyond the grid.
        while (HasFreePoints())
        {
            Point ap;
            var iMinus = i - freeCount;
            var iPlus = i + freeCount;
            var jMinus = j - freeCount;
            var jPlus = j + freeCount;
            for (int k = iMinus; k <= iPlus; k++)
            {
                if (TryGetPoint(k, jMinus, true, out ap))
                {
                    return ap;
                }
                if (TryGetPoint(k, jPlus, true, out ap))
                {
                    return ap;
                }
            }
            for (int k = jMinus; k <= jPlus; k++)
            {
                if (TryGetPoint(iMinus, k, true, out ap))
                {
                    return ap;
                }
                if (TryGetPoint(iPlus, k, true, out ap))
                {
                    return ap;
                }
            }
            freeCount++;
        }
        return null;
    }

    public Vector3 NearestFreePositionToMatrixCoordinate(int i, int j)
    {
        var point = NearestFreePointToMatrixCoordinate(i, j);
        if (point == null)
        {
            // With no free point the result is the world origin.
            return Vector3.zero;
        }
        return PlanePositionToGlobalPosition(point.Position);
    }

    #endregion

    #region private methods

    /// <summary>
    /// Splits a fixed palette width of 14 among the types and places three slots across. Because
    /// counter / 3f is float division, each slot sits 20/3 further back than the one before.
    /// Example with 4 types: widthBlock is 3.5, slots get x 1.75, 5.25, 8.75, 1.75 and z -10,
    /// -16.67, -23.33, -30.
    /// </summary>
    private void RecalculateSamplePositions()
    {
        var paletteWidth = 14f;
        var count = samplePositions.Count();
        var widthBlock = paletteWidth / (count);
        var counter = 0;
        var keys = samplePositions.Keys.ToList();
        foreach (var key in keys)
        {
            samplePositions[key] = 
                new Vector3(widthBlock / 2 + widthBlock * (counter % 3), 1, -10 - counter / 3f * 20);
            counter++;
        }
        ReplaceSamples();
    }

    /// <summary>
    /// Moves every palette child of each registered type to its slot; components already moved
    /// under the plane are not palette children and stay put.
    /// </summary>
    private void ReplaceSamples()
    {
        foreach (var key in samplePositions.Keys)
        {
            var position = samplePositions[key];
            var comps = palette.GetComponentsInChildren(key);
            foreach (var comp in comps)
            {
                comp.transform.localPosition = position;
            }
        }
    }

    private void RepaintConnections()
    {
        // Paths are rebuilt first so the painter and the calculator both work from the current
        // allPath.
        RecalculateAllPath();
        ConnectionPaintner.Paint(this);
        ParameterCalculator.CalculateParameters(this);
    }

    /// <summary>
    /// Each path is built in connection order. While CreateSegment runs, AllPath holds only the
    /// paths of earlier connections. A connection whose component is not on the grid gets no path,
    /// so allPath indexes can drift from AllConnections, while Id keeps the connection index.
    /// </summary>
    private void RecalculateAllPath()
    {
        allPath.Clear();
        for (int i = 0; i < AllConnections.Count; i++)
        {
            var con = AllConnections[i];
            var path = CalculatePathForConnection(con, i);
            if (path != null)
            {
                allPath.Add(path);
            }
        }
    }

    private Path CalculatePathForConnection(Connection con, int id = 0)
    {
        var componentPointA = GetPointByElectricComponent(con.AComponent);
        var componentPointB = GetPointByElectricComponent(con.BComponent);
        if (componentPointA == null || componentPointB == null)
        {
            return null;
        }
        // Each end of the route is the neighbouring grid point closest to that pad's world
        // position, not the component's own point.
        var startPoint= GetPointForContactPad(componentPointA, con.APad);
        var endPoint = GetPointForContactPad(componentPointB, con.BPad);
        
        var path = new Path();
        path.Segments = new List<PathSegment>();
        CreateSegment(path, startPoint, endPoint);
        path.Id = id;
        return path;
    }

    /// <summary>
    /// Greedy recursive router. From start, it takes the eight neighbours that do not hold a
    /// component, prefers those nearest end, and skips any hop already used by an earlier path. It
    /// then adds a segment and recurses from the chosen point. It stops when start equals end, when
    /// no candidate remains, or once the path has more than ten segments, leaving a partial path in
    /// those cases. Every call writes both grid coordinates to the Unity log.
    /// </summary>
    private void CreateSegment(Path path, Point start, Point end)
    {
        Debug.Log(
            string.Format("start point i =  {0}  ; j = {1} ; endpoint i = {2}  ; j = {3}",
                start.I,
                start.J,
                end.I,
                end.J));

        if (start != end && path.Segments.Count <= 10)
        {
            var around = GetAroundPointsForPoint(start);
            around.RemoveAll(x => x.IsBusyByComponent());
            if (around.Any())
            {
                var nearestPoints = new List<Point>();
                Point nearestPoint = GetNearestPointToPointFromSet(end, around);
                int allPointsCount = around.Count;
                
                do
                {
                    if (!IsTherePathWhoSuperimposeWith(start, nearestPoint))
                    {
                        nearestPoints.Add(nearestPoint);
                    }
                    else
                    {
                        around.Remove(nearestPoint);
                        allPointsCount = around.Count;
                        if (allPointsCount > 0)
                        {
                            nearestPoint = GetNearestPointToPointFromSet(end, around);
                        }
                    }
                } while (allPointsCount > 0 && nearestPoints.Count < 3);

                if (nearestPoints.Count > 0)
                {
                    // On the first step the path has no segments, so the direction preference
                    // below applies only from the second step on: a horizontal hop first, then a
                    // vertical one, else the first candidate.
                    if (path.Segments.Count > 0)
                    {
                        if (nearestPoints.Any(x => PathSegment.CalculateDirection(start, x) == PathSegment.Direction.Horizontal))
                        {
                            var point = nearestPoints.Where(x => PathSegment.CalculateDirection(start, x) == PathSegment.Direction.Horizontal).ToList()[0];
                            var segment = new PathSegment()
                            {
                                A = start,
                                B = point
                            };
                            path.AddSegment(segment);
                            CreateSegment(path, point, end);
                            return;
                        }
                        if (nearestPoints.Any(x => PathSegment.CalculateDirection(start, x) == PathSegment.Direction.Vertical))
                        {
                            var point = nearestPoints.Where(x => PathSegment.CalculateDirection(start, x) == PathSegment.Direction.Vertical).ToList()[0];
                            var segment = new PathSegment()
                            {
                                A = start,
                                B = point
                            };
                            path.AddSegment(segment);
                            CreateSegment(path, point, end);
                            return;
                        }
                    }
                    nearestPoint = nearestPoints[0];
                    var newSegment = new PathSegment()
                    {
                        A = start,
                        B = nearestPoint
                    };
                    path.AddSegment(newSegment);
                    CreateSegment(path, nearestPoint, end);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first point at the minimum distance. An empty set would make setPoints[0] throw,
    /// so callers check that the set is not empty first.
    /// </summary>
    private Point GetNearestPointToPointFromSet(Point dest, List<Point> setPoints)
    {
        var index = 0;
        var min = float.MaxValue;
        for (int i = 0; i < setPoints.Count; i++)
        {
            var d = dest.Dinstace(setPoints[i]);
            if (d < min)
            {
                index = i;
                min = d;
            }
        }
        return setPoints[index];
    }

    /// <summary>
    /// Row-major scan of the whole grid; returns the first point holding the component, or null
    /// when it has not been placed.
    /// </summary>
    private Point GetPointByElectricComponent(ElecticComponent eComponent)
    {
        for (int i = 0; i < Points.Length; i++)
        {
            var p = Points[i];
            var arr = p.Where(x => x.Component == eComponent).ToArray();
            if (arr.Length > 0)
            {
                return arr[0];
            }
        }
        return null;
    }

    private Point[] GetContactPadPointsFromComponent(ElecticComponent eComponent)
    {
        var point = GetPointByElectricComponent(eComponent);
        var around = GetAroundPointsForPoint(point);
        var positions = new Dictionary<Point, Vector3>();
        foreach (var p in around)
        {
            positions.Add(p, PlanePositionToGlobalPosition(p.Position));
        }
        var points = new List<Point>();
        foreach (var pad in eComponent.contactPads)
        {
            
        }
        return points.ToArray();
    }

    /// <summary>
    /// Picks, among the eight neighbours, the one whose world position is closest to the pad's
    /// transform, keeping the earlier neighbour on ties.
    /// </summary>
    private Point GetPointForContactPad(Point componentPoint, ContactPad pad)
    {
        var around = GetAroundPointsForPoint(componentPoint);
        var pointIndex = 0;
        var minDis = float.MaxValue;
        for (int i = 0; i < around.Count; i++)
        {
            var ap = around[i];
            var dis = Vector3.Distance(pad.transform.position, PlanePositionToGlobalPosition(ap.Position));
            if (dis < minDis)
            {
                minDis = dis;
                pointIndex = i;
            }
        }
        return around[pointIndex];
    }

    /// <summary>
    /// Returns up to eight neighbours, orthogonal and diagonal, clipped to the grid (a corner point
    /// gives three). The fixed order +i, +j, +i+j, -i, -j, -i-j, -i+j, +i-j decides ties in the
    /// nearest-point choices that use this list.
    /// </summary>
    private List<Point> GetAroundPointsForPoint(Point componentPoint)
    {
        var width = Points.Length;
        var height = Points[0].Length;
        var resultPoints = new List<Point>();
        if (componentPoint.I < width - 1)
        {
            resultPoints.Add(Points[componentPoint.I + 1][componentPoint.J]);
        }
        if (componentPoint.J < height - 1)
        {
            resultPoints.Add(Points[componentPoint.I][componentPoint.J + 1]);
        }
        if (componentPoint.I < width - 1 && componentPoint.J < height - 1)
        {
            resultPoints.Add(Points[componentPoint.I + 1][componentPoint.J + 1]);
        }
        if (0 < componentPoint.I)
        {
            resultPoints.Add(Points[componentPoint.I - 1][componentPoint.J]);
        }
        if (0 < componentPoint.J)
        {
            resultPoints.Add(Points[componentPoint.I][componentPoint.J - 1]);
        }
        if (0 < componentPoint.I && 0 < componentPoint.J)
        {
            resultPoints.Add(Points[componentPoint.I - 1][componentPoint.J - 1]);
        }
        if (0 < componentPoint.I && componentPoint.J < height - 1)
        {
            resultPoints.Add(Points[componentPoint.I - 1][componentPoint.J + 1]);
        }
        if (componentPoint.I < width - 1 && 0 < componentPoint.J)
        {
            resultPoints.Add(Points[componentPoint.I + 1][componentPoint.J - 1]);
        }
        return resultPoints;
    }

    /// <summary>
    /// Reserves or releases the 5 by 5 block centred on centerPoint, clamped to the grid, with
    /// reference counting. Each reservation sets IsBusy and increments BusyCount. A release
    /// decrements it, and only frees the point once the count is below 2. Example: a point reserved
    /// by two components has count 2; the first release leaves it busy at 1, and the second frees
    /// it and resets the count to 0. Points holding a component are skipped either way.
    /// </summary>
    private void SetBusyNeighboringPoint(Point[][] allPoints, Point centerPoint, bool busyValue)
    {
        var i = centerPoint.I;
        var j = centerPoint.J;
        var width = allPoints.Length;
        var height = allPoints[0].Length;
        Action<Point> replaceValue = delegate (Point toCheck)
        {
            if (!toCheck.IsBusyByComponent())
            {
                if (busyValue)
                {
                    toCheck.IsBusy = true;
                    toCheck.BusyCount++;
                }
                else
                {
                    if (toCheck.BusyCount < 2)
                    {
                        toCheck.IsBusy = false;
                        toCheck.BusyCount = 0;
                    }
                    else
                    {
                        toCheck.BusyCount--;
                    }
                }
            }
        };

        var iMin = i - 2;
        // The upper bounds are exclusive, so i+3 covers i+2, and clamping to width keeps the loop
        // in range. Example: i = 0 gives rows 0 to 2.
        var iMax = i + 2 + 1;
        iMin = iMin >= 0 ? iMin : 0;
        iMax = iMax <= width ? iMax : width;

        var jMin = j - 2;
        var jMax = j + 2 + 1;
        jMin = jMin >= 0 ? jMin : 0;
        jMax = jMax <= height ? jMax : height;

        for (int k = iMin; k < iMax; k++)
        {
            for (int l = jMin; l < jMax; l++)
            {
                replaceValue(allPoints[k][l]);
            }
        }
    }

    private bool HasFreePoints()
    {
        return FreePointsCount() > 0;
    }

    /// <summary>
    /// Scans the whole grid on every call, counting points that are neither held nor reserved.
    /// </summary>
    private int FreePointsCount()
    {
        var result = 0;
        foreach (var dummies in Points)
        {
            foreach (var dummie in dummies)
            {
                if (!dummie.IsBusy)
                {
                    result++;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The grid and all collections are created before ElementInitializer.Init runs last, so the
    /// initializer can already use the public methods.
    /// </summary>
    private void Start()
    {
        var mPositions = CalculateMatrixPointsPositions(MatrixWidth, MatrixHeight, DefaultPlaneSize);
        points = CalculateDummiesMatrixPoint(mPositions);
        occupiedPoints = new List<Point>();
        AllConnections = new List<Connection>();
        possibleElements = new List<PossibleElement>();
        allPath = new List<Path>();
        pointComparer = new PointDinstanceComparer();
        componentsOnMatrix = new List<ElecticComponent>();
        samplePositions = new Dictionary<Type, Vector3>();

        // Uses += so the default empty delegate and any handlers added before Start stay attached.
        OnChangeWorkMode += delegate(WorkMode wm)
        {
            switch (wm)
            {
                case WorkMode.Setup:
                {
                    if (allComponentBundle != null)
                    {
                        allComponentBundle.ForEach(x => x.OnSetup());
                    }
                    break;
                }
                case WorkMode.Work:
                {
                    if (allComponentBundle != null)
                    {
                        allComponentBundle.ForEach(x => x.OnWork());
                    }
                    break;
                }
            }
        };

        InitPalette();

        ElementInitializer.Init(this);
    }

    private void Update()
    {

    }

    private void InitPalette()
    {
        // Reuses any scene object named "palette", and always places it under this object at local
        // origin.
        palette = GameObject.Find("palette");
        if (palette == null)
        {
            palette = new GameObject("palette");
        }
        palette.transform.parent = transform;
        palette.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns cell centres, not corners. Example: width 10 and planeSize 5 give a block of 1, so i
    /// = 0 sits at x -4.5 and i = 9 at x 4.5. Every point lies at local y 0.
    /// </summary>
    private Vector3[][] CalculateMatrixPointsPositions(int width, int height, int planeSize)
    {
        var pWidth = planeSize * 2f;
        var pHeight = planeSize * 2f;
        var widthBlock = pWidth / width;
        var heightBlock = pHeight / height;
        var result = new Vector3[width][];
        for (int i = 0; i < width; i++)
        {
            var line = new Vector3[height];
            for (int j = 0; j < height; j++)
            {
                line[j] = 
                    new Vector3(
                    -planeSize + widthBlock / 2 + widthBlock * i,
                    0,
                    -planeSize + heightBlock / 2 + heightBlock * j);
            }
            result[i] = line;
        }
        return result;
    }

    private Point[][] CalculateDummiesMatrixPoint(Vector3[][] positions)
    {

        var result = new Point[positions.Length][];
        for (int i = 0; i < positions.Length; i++)
        {
            var line = new Point[positions[i].Length];

            for (int j = 0; j < positions[i].Length; j++)
            {
                // Each Point stores its own array indexes, which the neighbour lookups and the
                // ring search use to index Points directly.
                line[j] = new Point(i, j, positions[i][j]);
            }
            result[i] = line;
        }
        return result;
    }

    /// <summary>
    /// Points[0].Length is used as the height of every row, which holds because the grid is built
    /// rectangular. Out-of-range indexes, a null entry, or a busy point when onlyFree is set all
    /// give false with p null.
    /// </summary>
    private bool TryGetPoint(int i, int j, bool onlyFree, out Point p)
    {
        var width = Points.Length;
        var height = Points[0].Length;
        if (i >= 0 && i < width && j >= 0 && j < height)
        {
            var retPoint = Points[i][j];
            if (retPoint != null)
            {
                if (onlyFree)
                {
                    if (!retPoint.IsBusy)
                    {
                        p = retPoint;
                        return true;
                    }
                }
                else
                {
                    p = retPoint;
                    return true;
                }
            }
        }
        p = null;
        return false;
    }
    #endregion

    #region nested classes

    /// <summary>
    /// One pending pad selection while the user is clicking out a connection.
    /// </summary>
    public class PossibleElement
    {
        public ElecticComponent EComponent { get; set; }
        public ContactPad ContactPad { get; set; }

        public bool IsSame(PossibleElement possible)
        {
            return EComponent == possible.EComponent && ContactPad == possible.ContactPad;
        }

        public bool OnlyDifferentPads(PossibleElement possible)
        {
            return EComponent == possible.EComponent && ContactPad != possible.ContactPad;
        }
    }


    /// <summary>
    /// Direct is recomputed whenever A or B is set. In an object initializer A is set while B is
    /// still null, which gives NotDefined, and setting B then gives the real direction.
    /// </summary>
    public class PathSegment
    {
        public enum Direction
        {
            Horizontal, Vertical, Ascend, Descend, NotDefined
        }

        private Point a;
        private Point b;
        private Direction direct = Direction.NotDefined;

        public Point A
        {
            get { return a; }
            set
            {
                a = value;
                direct = CalculateDirection(A, B);
            }
        }

        public Point B
        {
            get { return b; }
            set
            {
                b = value;
                direct = CalculateDirection(A, B);
            }
        }

        public Direction Direct
        {
            get { return direct; }
        }

        public static Direction CalculateDirection(Point a, Point b)
        {
            if (a == null || b == null)
            {
                return Direction.NotDefined;
            }
            if (a.I == b.I)
            {
                return Direction.Horizontal;
            }
            if (a.J == b.J)
            {
                return Direction.Vertical;
            }
            var first = a;
            var second = b;
            if (first.I > second.I)
            {
                first = b;
                second = a;
            }
            if (first.J < second.J)
            {
                return Direction.Ascend;
            }
            return Direction.Descend;
        }

        public bool IsSameSegment(PathSegment other)
        {
            return IsSameSegment(other.A, other.B);
        }

        /// <summary>
        /// Undirected comparison by reference, so (start,end) and (end,start) match.
        /// </summary>
        public bool IsSameSegment(Point start, Point end)
        {
            if (A == start && B == end)
            {
                return true;
            }
            if (A == end && B == start)
            {
                return true;
            }
            return false;
        }

        public float Length()
        {
            return A.Dinstace(B);
        }

        public bool IsIntersectWith(PathSegment other)
        {
            return false;
        }
    }

    /// <summary>
    /// Segments stays null until assigned or AddSegment is called, and IsSuperimposeWith needs it
    /// to be set; CalculatePathForConnection assigns it before routing.
    /// </summary>
    public class Path
    {
        public void AddSegment(PathSegment segment)
        {
            if (Segments == null)
            {
                Segments = new List<PathSegment>();
            }
            Segments.Add(segment);
        }

        public List<PlayGround.PathSegment> Segments { get; set; }
        public int Id { get; set; }

        public bool IsSuperimposeWith(PathSegment otherSegment)
        {
            return IsSuperimposeWith(otherSegment.A, otherSegment.B);
        }

        public bool IsSuperimposeWith(Point a, Point b)
        {
            return Segments.Any(x => x.IsSameSegment(a, b));
        }
    }

    public class PointDinstanceComparer : IComparer<Point>
    {
        public int Compare(Point x, Point y)
        {
            return (int)(y.Dinstace(x) * 1000000);
        }
    }

    /// <summary>
    /// IsBusy is set both on a point holding a component and on points reserved around one;
    /// IsBusyByComponent tells the two apart, and BusyCount counts overlapping reservations.
    /// </summary>
    public class Point
    {
        public Point(int i, int j, Vector3 position)
        {
            Component = null;
            I = i;
            J = j;
            Position = position;
        }

        private List<ElecticComponent> ties = new List<ElecticComponent>();

        public int I { get; private set; }
        public int J { get; private set; }
        public Vector3 Position { get; set; }
        public ElecticComponent Component { get; set; }
        public bool IsBusy { get; set; }
        public int BusyCount { get; set; }

        /// <summary>
        /// Formats the grid indexes as "[i][j]".
        /// </summary>
        public string Info
        {
            get
            {
                return string.Format("[{0}][{1}]", I, J);
            }
        }

        public bool IsBusyByComponent()
        {
            return IsBusy && Component != null;
        }

        /// <summary>
        /// True when any of the eight neighbours holds a component.
        /// </summary>
        public bool NeighborsWithBusyByComponent(PlayGround playground)
        {
            var points = playground.GetAroundPointsForPoint(this);
            return points.Any(x => x.IsBusyByComponent());
        }

        /// <summary>
        /// Straight-line distance between the plane-local positions.
        /// </summary>
        public float Dinstace(Point other)
        {
            return Vector3.Distance(Position, other.Position);
        }
    }

    public class Connection
    {
        public ElecticComponent AComponent { get; set; }
        public ContactPad APad { get; set; }
        public ElecticComponent BComponent { get; set; }
        public ContactPad BPad { get; set; }

        public float Length
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Setup and Work map to OnSetup and OnWork through the handler attached in Start.
    /// </summary>
    public enum WorkMode
    {
        Setup, Work
    }

    #endregion

    #region plane objects, assigned in inspector

    /// <summary>
    /// Local space of the grid; every conversion between grid and world positions goes through this
    /// transform.
    /// </summary>
    public Transform Plane;

    /// <summary>
    /// Called with this object on every RepaintConnections, after the paths are rebuilt.
    /// </summary>
    public ConnectionPaintner ConnectionPaintner;

    public ElementInitializer ElementInitializer;

    public GameObject ConnectionsPlace;

    /// <summary>
    /// Called on every repaint and on every work mode change.
    /// </summary>
    public ParameterCalculator ParameterCalculator;

    #endregion

    #region private context variables

    /// <summary>
    /// Read once in Start, so changing these afterwards does not rebuild the grid.
    /// </summary>
    public int MatrixWidth = 10;
    public int MatrixHeight = 10;

    private Point[][] points;
    private List<Point> occupiedPoints;
    private List<PossibleElement> possibleElements;
    private List<Path> allPath;
    private PointDinstanceComparer pointComparer;
    private List<ElecticComponent> componentsOnMatrix;
    private List<ElecticComponent> allComponentBundle;
    private GameObject palette;

    private Dictionary<Type, Vector3> samplePositions;
    private WorkMode generalWorkMode;
    #endregion

    #region delegates
    /// <summary>
    /// Starts as an empty delegate so the GeneralWorkMode setter can invoke it without a null
    /// check.
    /// </summary>
    public Action<WorkMode> OnChangeWorkMode = delegate(WorkMode wm) { };
    #endregion
}
