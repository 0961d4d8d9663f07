// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout and their styles), GUITexture and
// Gizmos. Nothing is drawn; a button returns false unless the host clicked it (GUI.hostClick). A
// text field returns the text it was given, unless it has the keyboard: a release of the left mouse
// button over its rect (Input.mousePosition, y up from the bottom, as in Unity) gives it the
// keyboard, and then it takes Input.inputString ('\b' deletes).
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
        }
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUIContent
    {
        public GUIContent() : this("") { }
        public GUIContent(string text) : this(text, null, "") { }
        public GUIContent(Texture image) : this("", image, "") { }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public string text;
        public Texture image;
        public string tooltip;
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public sealed class GUISkin : Object
    {
        public GUISkin() { name = ""; }
        public Font font;
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle textField = new GUIStyle { name = "textfield" };
    }

    public sealed class GUILayoutOption
    {
        internal readonly string type;
        internal readonly float value;
        internal GUILayoutOption(string type, float value) { this.type = type; this.value = value; }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static Color contentColor = Color.white;
        public static bool enabled = true;
        public static bool changed;
        public static int depth;
        public static GUISkin skin = new GUISkin();

        /// The host's click: the next button drawn with this text returns true, once.
        public static string hostClick;
        internal static bool Clicked(string text)
        {
            if (text == null || text != hostClick) return false;
            hostClick = null;
            return true;
        }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return Clicked(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(text); }
        /// <summary>
        /// This GUIContent overload never looks at GUI.hostClick, so it returns false even for a
        /// host click. Unity's returns true on a click, and so do the string overloads here.
        /// </summary>
        public static bool Button(Rect position, GUIContent content) { return false; }
        public static string TextField(Rect position, string text) { return Typed(position, text); }
        public static string TextField(Rect position, string text, int maxLength) { text = Typed(position, text); return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return Typed(position, text); }

        /// <summary>
        /// Focus is kept as the field's rect, not as a control id as in Unity. Two text fields
        /// drawn at the same rect therefore share focus, and both take the typed text.
        /// </summary>
        static Rect? keyboardFocus;
        static string Typed(Rect position, string text)
        {
            // Focus moves here on the release of the left button, whereas Unity's text field takes
            // the keyboard on the press.
            if (Input.GetMouseButtonUp(0))
            {
                var over = position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
                if (over) keyboardFocus = position;
                else if (keyboardFocus == position) keyboardFocus = null;
            }
            if (keyboardFocus != position) return text;
            foreach (char c in Input.inputString)
                text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
            return text;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static void Space(float pixels) { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
    }

    /// A texture drawn on the screen (Unity 4's GUIElement); it holds its colour and texture.
    public sealed class GUITexture : Behaviour
    {
        [SerializeField] Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_PixelInset;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }
    }

    /// Editor gizmos: nothing is drawn.
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
