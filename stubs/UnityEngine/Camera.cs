// Stand-in for Unity's Camera: it draws nothing, but holds its settings and does the real
// projection math between the screen (Screen's size, the camera's rect), the viewport and the world.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] float m_Depth;
        [SerializeField] float m_Aspect;
        [SerializeField] RenderingPath m_RenderingPath = RenderingPath.UsePlayerSettings;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackGroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] RenderTexture m_TargetTexture;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        /// The first enabled camera tagged "MainCamera" among the active objects of the scene.
        public static Camera main
        {
            get
            {
                return Player.AllObjects().Where(go => go.activeInHierarchy && go.CompareTag("MainCamera"))
                    .SelectMany(go => go.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
            }
        }
        public static Camera mainCamera { get { return main; } }
        /// The enabled cameras of the active objects, by depth.
        public static Camera[] allCameras
        {
            get
            {
                return Player.AllObjects().Where(go => go.activeInHierarchy)
                    .SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public RenderingPath renderingPath { get { return m_RenderingPath; } set { m_RenderingPath = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackGroundColor; } set { m_BackGroundColor = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        /// The part of the screen the camera draws to, from 0 to 1.
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        /// The part of the screen (or of the target texture) the camera draws to, in pixels.
        public Rect pixelRect
        {
            get
            {
                float w = m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
                float h = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
                return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
            }
            set
            {
                float w = m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
                float h = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        /// Width over height: set, or else from the pixel rect.
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = 0f; }

        // Half the height of the view at distance z (world units).
        float HalfHeight(float z)
        {
            return m_Orthographic ? m_OrthographicSize : z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        /// z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var rot = transform.rotation;
            var halfHeight = HalfHeight(position.z);
            return transform.position + rot * new Vector3((2f * position.x - 1f) * halfHeight * aspect, (2f * position.y - 1f) * halfHeight, position.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfHeight = HalfHeight(local.z);
            return new Vector3((local.x / (halfHeight * aspect) + 1f) * 0.5f, (local.y / halfHeight + 1f) * 0.5f, local.z);
        }
        /// A ray from the near plane through the viewport point.
        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            var direction = m_Orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
