// Stand-in for Unity's physics: Rigidbody holds its values and adds up the forces applied to it
// (there is no simulation), the simple colliders have real shapes in world space, and Physics casts
// rays and spheres against the enabled colliders of the active objects of the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>
    /// Mass, drag, gravity use, constraints, detection mode and interpolation are only stored and
    /// change nothing in this stub, unlike Unity, whose physics step uses them to move the body.
    /// </summary>
    public class Rigidbody : Component
    {
        [SerializeField] Vector3 m_Velocity;
        [SerializeField] Vector3 m_AngularVelocity;
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyConstraints m_Constraints;
        [SerializeField] CollisionDetectionMode m_CollisionDetection;
        [SerializeField] RigidbodyInterpolation m_Interpolate;
        Vector3 force, torque;
        int forceFrame = -1;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public CollisionDetectionMode collisionDetectionMode { get { return m_CollisionDetection; } set { m_CollisionDetection = value; } }
        public RigidbodyInterpolation interpolation { get { return m_Interpolate; } set { m_Interpolate = value; } }
        /// <summary>
        /// Setting position here moves the transform at once, unlike Unity, where the transform
        /// follows only after the next physics step.
        /// </summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// Stand-in: the world-space force added this frame (impulses and velocity changes as the
        /// force that would give them over one fixed step, accelerations times the mass).
        public Vector3 addedForce { get { return forceFrame == Time.frameCount ? force : Vector3.zero; } }
        /// Stand-in: the world-space torque added this frame, in the same units as addedForce.
        public Vector3 addedTorque { get { return forceFrame == Time.frameCount ? torque : Vector3.zero; } }

        Vector3 AsForce(Vector3 v, ForceMode mode)
        {
            var step = Time.fixedDeltaTime > 0f ? Time.fixedDeltaTime : Player.DefaultDeltaTime;
            switch (mode)
            {
                case ForceMode.Acceleration: return v * m_Mass;
                case ForceMode.Impulse: return v / step;
                case ForceMode.VelocityChange: return v * m_Mass / step;
                default: return v;
            }
        }

        void Accumulate(Vector3 f, Vector3 t)
        {
            if (forceFrame != Time.frameCount)
            {
                forceFrame = Time.frameCount;
                force = Vector3.zero;
                torque = Vector3.zero;
            }
            force += f;
            torque += t;
        }

        /// <summary>
        /// The force only goes into this frame's total read back through addedForce, and velocity
        /// never changes, unlike Unity, whose physics step turns added forces and torques into
        /// velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Accumulate(AsForce(force, mode), Vector3.zero); }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Accumulate(Vector3.zero, AsForce(torque, mode)); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            var f = AsForce(force, mode);
            Accumulate(f, Vector3.Cross(position - transform.position, f));
        }

        /// <summary>
        /// MovePosition and MoveRotation set the transform at once in this stub, unlike Unity,
        /// which moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    /// What OnCollisionEnter/Stay/Exit receive; the host builds it when it sends those messages.
    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity = default(Vector3))
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }
        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        /// The world-space box around the collider.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Cast(ray.origin, ray.direction.normalized, out var distance, out var normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.origin + ray.direction.normalized * distance, normal = normal, distance = distance, collider = this };
            return true;
        }

        // The distance along the ray (unit direction) to the surface; a ray from inside hits nothing.
        internal virtual bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
        internal virtual bool Overlaps(Vector3 center, float radius) { return false; }

        // A box in the collider's local space, in world space.
        internal bool CastBox(Vector3 boxCenter, Vector3 boxSize, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var o = transform.InverseTransformPoint(origin) - boxCenter;
            var d = transform.InverseTransformVector(direction);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var axis = -1;
            for (var i = 0; i < 3; i++)
            {
                var half = Mathf.Abs(boxSize[i]) * 0.5f;
                if (Mathf.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < -half || o[i] > half) return false;
                    continue;
                }
                var t1 = (-half - o[i]) / d[i];
                var t2 = (half - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; axis = i; }
                far = Math.Min(far, t2);
            }
            if (axis < 0 || near < 0f || near > far) return false;
            var local = Vector3.zero;
            local[axis] = d[axis] > 0f ? -1f : 1f;
            distance = near;
            normal = transform.worldToLocalMatrix.transpose.MultiplyVector(local).normalized;
            return true;
        }

        internal bool BoxOverlaps(Vector3 boxCenter, Vector3 boxSize, Vector3 center, float radius)
        {
            var p = transform.InverseTransformPoint(center) - boxCenter;
            var half = new Vector3(Mathf.Abs(boxSize.x), Mathf.Abs(boxSize.y), Mathf.Abs(boxSize.z)) * 0.5f;
            var q = new Vector3(Mathf.Clamp(p.x, -half.x, half.x), Mathf.Clamp(p.y, -half.y, half.y), Mathf.Clamp(p.z, -half.z, half.z));
            return (transform.TransformPoint(q + boxCenter) - center).sqrMagnitude <= radius * radius;
        }

        internal Bounds BoxBounds(Vector3 boxCenter, Vector3 boxSize)
        {
            var result = new Bounds(transform.TransformPoint(boxCenter), Vector3.zero);
            for (var i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                result.Encapsulate(transform.TransformPoint(boxCenter + Vector3.Scale(corner, boxSize)));
            }
            return result;
        }

        internal static float MaxAbs(float a, float b) { return Math.Max(Mathf.Abs(a), Mathf.Abs(b)); }

        // The nearest point of the ray (unit direction) on a sphere that the origin lies outside of.
        internal static bool CastSphere(Vector3 center, float radius, Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            var m = origin - center;
            var c = Vector3.Dot(m, m) - radius * radius;
            if (c <= 0f) return false;
            var b = Vector3.Dot(m, direction);
            var disc = b * b - c;
            if (b > 0f || disc < 0f) return false;
            distance = -b - Mathf.Sqrt(disc);
            return true;
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            var ab = b - a;
            var len2 = Vector3.Dot(ab, ab);
            return len2 < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return BoxBounds(m_Center, m_Size); } }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            return CastBox(m_Center, m_Size, origin, direction, out distance, out normal);
        }
        internal override bool Overlaps(Vector3 center, float radius) { return BoxOverlaps(m_Center, m_Size, center, radius); }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        Vector3 WorldCenter { get { return transform.TransformPoint(m_Center); } }
        float WorldRadius
        {
            get { var s = transform.lossyScale; return Mathf.Abs(m_Radius) * Math.Max(MaxAbs(s.x, s.y), Mathf.Abs(s.z)); }
        }
        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); } }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            normal = Vector3.zero;
            if (!CastSphere(WorldCenter, WorldRadius, origin, direction, out distance)) return false;
            normal = (origin + direction * distance - WorldCenter).normalized;
            return true;
        }
        internal override bool Overlaps(Vector3 center, float radius)
        {
            var r = WorldRadius + radius;
            return (center - WorldCenter).sqrMagnitude <= r * r;
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        /// The axis of the capsule: 0 X, 1 Y, 2 Z.
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        // The capsule in world space: the ends of its inner segment and its radius.
        void World(out Vector3 a, out Vector3 b, out float r)
        {
            var s = transform.lossyScale;
            var axis = Mathf.Clamp(m_Direction, 0, 2);
            r = Mathf.Abs(m_Radius) * (axis == 0 ? MaxAbs(s.y, s.z) : axis == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y));
            var half = Math.Max(Mathf.Abs(m_Height * s[axis]) * 0.5f - r, 0f);
            var dir = Vector3.zero;
            dir[axis] = 1f;
            var worldDir = (transform.rotation * dir).normalized;
            var c = transform.TransformPoint(m_Center);
            a = c - worldDir * half;
            b = c + worldDir * half;
        }

        public override Bounds bounds
        {
            get
            {
                World(out var a, out var b, out var r);
                var result = new Bounds(a, Vector3.one * (2f * r));
                result.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
                return result;
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            World(out var a, out var b, out var r);
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            if ((origin - ClosestOnSegment(a, b, origin)).sqrMagnitude <= r * r) return false;
            if (CastSphere(a, r, origin, direction, out var t)) distance = Math.Min(distance, t);
            if (CastSphere(b, r, origin, direction, out t)) distance = Math.Min(distance, t);
            var len = (b - a).magnitude;
            if (len > 1e-6f)
            {
                var u = (b - a) / len;
                var w = origin - a;
                var dp = direction - u * Vector3.Dot(direction, u);
                var wp = w - u * Vector3.Dot(w, u);
                var qa = Vector3.Dot(dp, dp);
                var qb = 2f * Vector3.Dot(wp, dp);
                var qc = Vector3.Dot(wp, wp) - r * r;
                var disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
                    var along = Vector3.Dot(w + direction * t, u);
                    if (t >= 0f && along >= 0f && along <= len) distance = Math.Min(distance, t);
                }
            }
            if (float.IsPositiveInfinity(distance)) return false;
            var point = origin + direction * distance;
            normal = (point - ClosestOnSegment(a, b, point)).normalized;
            return true;
        }

        internal override bool Overlaps(Vector3 center, float radius)
        {
            World(out var a, out var b, out var r);
            var reach = r + radius;
            return (center - ClosestOnSegment(a, b, center)).sqrMagnitude <= reach * reach;
        }
    }

    /// Tested as the box of its mesh's bounds, or as a unit cube when it has no mesh with vertices.
    public class MeshCollider : Collider
    {
        [SerializeField] Mesh m_Mesh;
        [SerializeField] bool m_Convex;

        /// Unity sets it to the MeshFilter's mesh when the collider is added; the stand-in falls back to it.
        public Mesh sharedMesh
        {
            get
            {
                if (m_Mesh != null) return m_Mesh;
                var filter = GetComponent<MeshFilter>();
                return filter == null ? null : filter.sharedMesh;
            }
            set { m_Mesh = value; }
        }
        public bool convex { get { return m_Convex; } set { m_Convex = value; } }

        void Box(out Vector3 center, out Vector3 size)
        {
            var mesh = sharedMesh;
            if (mesh != null && mesh.vertexCount > 0) { center = mesh.bounds.center; size = mesh.bounds.size; }
            else { center = Vector3.zero; size = Vector3.one; }
        }

        public override Bounds bounds { get { Box(out var c, out var s); return BoxBounds(c, s); } }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Box(out var c, out var s);
            return CastBox(c, s, origin, direction, out distance, out normal);
        }
        internal override bool Overlaps(Vector3 center, float radius) { Box(out var c, out var s); return BoxOverlaps(c, s, center, radius); }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>>();

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Player.AllObjects()
                .Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.GetComponents<Collider>())
                .Where(c => c.enabled)
                .ToList();
        }

        /// Every hit along the ray within maxDistance, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask))
                if (c.Raycast(ray, out var hit, maxDistance)) hits.Add(hit);
            // Hits are sorted nearest first here, unlike Unity, which gives RaycastAll results in
            // no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out _, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        }

        /// The colliders that touch or lie inside the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();
        }

        /// Recorded only; GetIgnoreCollision tells it back.
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            ignored.RemoveAll(p => Same(p, collider1, collider2));
            if (ignore) ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
        }
        public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
        {
            return ignored.Any(p => Same(p, collider1, collider2));
        }
        static bool Same(KeyValuePair<Collider, Collider> pair, Collider a, Collider b)
        {
            return ReferenceEquals(pair.Key, a) && ReferenceEquals(pair.Value, b) || ReferenceEquals(pair.Key, b) && ReferenceEquals(pair.Value, a);
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

        /// The host's part: names a user layer, as the project's tag manager would.
        public static void SetLayerName(int layer, string name) { names[layer] = name; }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var name in layerNames)
            {
                var layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
