// Stand-in for Unity's rendering components and assets: renderers, materials and shaders, textures,
// meshes, line renderers, text meshes, lights and GL. Nothing is drawn; each holds the values it
// is given, and a mesh computes its bounds and normals from its vertices.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        Material[] instances = new Material[0];

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterials = m_Materials.Length > 1 ? new[] { value }.Concat(m_Materials.Skip(1)).ToArray() : new[] { value }; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
        /// This renderer's own copy of its first material, made on first use as Unity does.
        public Material material
        {
            get { var all = materials; return all.Length > 0 ? all[0] : null; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get
            {
                if (instances.Length != m_Materials.Length) Array.Resize(ref instances, m_Materials.Length);
                for (var i = 0; i < m_Materials.Length; i++)
                    if (m_Materials[i] != null && !ReferenceEquals(m_Materials[i], instances[i]))
                        instances[i] = m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        [SerializeField] bool m_UseWorldSpace = true;
        [SerializeField] float m_StartWidth = 1f;
        [SerializeField] float m_EndWidth = 1f;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;

        public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
        /// Stand-in (later Unity's names): the count of points, each point, and the widths and colours set.
        public int positionCount { get { return m_Positions.Length; } }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public float startWidth { get { return m_StartWidth; } }
        public float endWidth { get { return m_EndWidth; } }
        public Color startColor { get { return m_StartColor; } }
        public Color endColor { get { return m_EndColor; } }

        public void SetVertexCount(int count)
        {
            var positions = m_Positions;
            Array.Resize(ref positions, Math.Max(count, 0));
            m_Positions = positions;
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions = (Vector3[])m_Positions.Clone();
            m_Positions[index] = position;
        }
        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
        public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly List<string> propertyNames = new List<string>();

        internal Shader() { }

        /// The shader of that name (the same one each time); every name is found.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Unity's Shader.Find returns null for a name with no shader behind it, so a null
            // check after Find never fires with this stub.
            if (!found.TryGetValue(name, out var shader)) found[name] = shader = new Shader { name = name };
            return shader;
        }

        public static int PropertyToID(string name)
        {
            var id = propertyNames.IndexOf(name);
            if (id < 0) { id = propertyNames.Count; propertyNames.Add(name); }
            return id;
        }
        internal static string PropertyName(int id) { return id >= 0 && id < propertyNames.Count ? propertyNames[id] : "#" + id; }
    }

    public class Material : Object
    {
        // Immutable, so that copies (new Material(m), Instantiate) never share changes.
        ImmutableDictionary<string, object> values = ImmutableDictionary<string, object>.Empty;

        static Material defaultDiffuse;

        internal Material() { name = ""; }
        public Material(Shader shader) { name = ""; this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            values = source.values;
        }

        public Shader shader { get; set; }

        /// The one material that Unity gives primitives (GameObject.CreatePrimitive).
        internal static Material DefaultDiffuse
        {
            get { return defaultDiffuse ?? (defaultDiffuse = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" }); }
        }

        T Get<T>(string property, T fallback) { return values.TryGetValue(property, out var v) && v is T t ? t : fallback; }
        void Set(string property, object value) { values = values.SetItem(property, value); }

        /// <summary>
        /// True only for a property that one of the setters here has given a value, because there
        /// are no shader properties to check against; Unity answers from the material's shader, so
        /// a property the shader declares counts there even if it was never set.
        /// </summary>
        public bool HasProperty(string propertyName) { return values.ContainsKey(propertyName); }

        /// An unset colour is white, as most shaders start.
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetColor(string propertyName, Color color) { Set(propertyName, color); }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
        public void SetVector(string propertyName, Vector4 vector) { Set(propertyName, vector); }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.PropertyName(nameID)); }
        public void SetTexture(int nameID, Texture texture) { SetTexture(Shader.PropertyName(nameID), texture); }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { Set(propertyName + "_ST.offset", offset); }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }
        public void SetTextureScale(string propertyName, Vector2 scale) { Set(propertyName + "_ST.scale", scale); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        /// Nothing is drawn; the pass is always there.
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

    /// Holds its pixels (8 bits a channel); a blank placeholder from Resources is 0 by 0.
    public class Texture2D : Texture
    {
        Color32[] pixels;

        internal Texture2D() { pixels = new Color32[0]; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
            pixels = new Color32[width * height];
        }

        public TextureFormat format { get; private set; }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }
        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }
        public Color[] GetPixels() { return pixels.Select(p => (Color)p).ToArray(); }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data is wrong");
            pixels = colors.Select(c => (Color32)c).ToArray();
        }
        public bool Resize(int width, int height) { m_Width = width; m_Height = height; pixels = new Color32[width * height]; return true; }
        /// <summary>
        /// This overload and the one below are empty because the pixels are already kept in memory
        /// here; Unity's Apply uploads them to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }
        public int depth { get; set; }
        /// <summary>
        /// Always succeeds without allocating anything, and Release frees nothing; Unity creates
        /// and frees the GPU texture in these two calls.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    /// Getters hand out copies and setters take copies, as Unity's do.
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[][] m_SubMeshes = { new int[0] };
        Bounds m_Bounds;

        public Mesh() { name = ""; }

        public int vertexCount { get { return m_Vertices.Length; } }
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); }
        }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }
        public int[] triangles
        {
            get { return m_SubMeshes.SelectMany(t => t).ToArray(); }
            set { m_SubMeshes = new[] { (int[])value.Clone() }; }
        }
        public int subMeshCount
        {
            get { return m_SubMeshes.Length; }
            set
            {
                var subMeshes = (int[][])m_SubMeshes.Clone();
                var old = subMeshes.Length;
                Array.Resize(ref subMeshes, Math.Max(value, 1));
                for (var i = old; i < subMeshes.Length; i++) subMeshes[i] = new int[0];
                m_SubMeshes = subMeshes;
            }
        }
        public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }
        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= m_SubMeshes.Length) subMeshCount = submesh + 1;
            var subMeshes = (int[][])m_SubMeshes.Clone();
            subMeshes[submesh] = (int[])triangles.Clone();
            m_SubMeshes = subMeshes;
        }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        /// Each vertex gets the normalized sum of the (area-weighted) normals of its triangles.
        public void RecalculateNormals()
        {
            var sums = new Vector3[m_Vertices.Length];
            var tris = triangles;
            for (var i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                var n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                sums[a] += n; sums[b] += n; sums[c] += n;
            }
            m_Normals = sums.Select(n => n.normalized).ToArray();
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0]; m_Colors = new Color[0];
            m_SubMeshes = new[] { new int[0] };
            m_Bounds = new Bounds();
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var parts = combine.Where(c => c.mesh != null).ToList();
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var uvs = new List<Vector2>();
            var cols = new List<Color>();
            var subMeshes = new List<int[]>();
            bool withNormals = parts.Any(p => p.mesh.m_Normals.Length > 0), withUV = parts.Any(p => p.mesh.m_UV.Length > 0);
            bool withColors = parts.Any(p => p.mesh.m_Colors.Length > 0);
            foreach (var part in parts)
            {
                var m = part.mesh;
                var matrix = useMatrices ? part.transform : Matrix4x4.identity;
                var normalMatrix = matrix.inverse.transpose;
                var offset = verts.Count;
                for (var i = 0; i < m.m_Vertices.Length; i++)
                {
                    verts.Add(matrix.MultiplyPoint3x4(m.m_Vertices[i]));
                    if (withNormals) norms.Add(i < m.m_Normals.Length ? normalMatrix.MultiplyVector(m.m_Normals[i]).normalized : Vector3.zero);
                    if (withUV) uvs.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
                    if (withColors) cols.Add(i < m.m_Colors.Length ? m.m_Colors[i] : Color.white);
                }
                var index = Mathf.Clamp(part.subMeshIndex, 0, m.m_SubMeshes.Length - 1);
                subMeshes.Add(m.m_SubMeshes[index].Select(t => t + offset).ToArray());
            }
            m_Vertices = verts.ToArray();
            m_Normals = norms.ToArray();
            m_UV = uvs.ToArray();
            m_Colors = cols.ToArray();
            m_SubMeshes = mergeSubMeshes || subMeshes.Count == 0 ? new[] { subMeshes.SelectMany(t => t).ToArray() } : subMeshes.ToArray();
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        Mesh instance;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        /// This filter's own mesh: a copy of the shared mesh, made on first use as Unity does.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && !ReferenceEquals(m_Mesh, instance))
                {
                    instance = Instantiate(m_Mesh);
                    instance.name = m_Mesh.name + " Instance";
                    m_Mesh = instance;
                }
                return m_Mesh;
            }
            set { m_Mesh = instance = value; }
        }
    }

    public class Font : Object
    {
        internal Font() { name = ""; }
        public Font(string name) { this.name = name; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    /// <summary>
    /// Only stores its settings: unlike Unity, it builds no text mesh for the MeshRenderer, so
    /// nothing about the laid-out text can be read back from it.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] float m_CharacterSize = 1f;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] TextAnchor m_Anchor;
        [SerializeField] TextAlignment m_Alignment;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public float characterSize { get { return m_CharacterSize; } set { m_CharacterSize = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
        public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public TextAlignment alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }

    /// <summary>
    /// Has no settings at all, where Unity's Light has colour, intensity, range, type and more.
    /// </summary>
    public class Light : Behaviour { }

    /// Immediate-mode drawing: nothing is drawn.
    public static class GL
    {
        public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 mat) { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Vertex(Vector3 v) { }
    }
}
