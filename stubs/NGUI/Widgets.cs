// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture) and UIPanel. They draw
// nothing: they keep their values (text, sprite, colour, alpha, size, depth, pivot), and a widget
// tells whether it would be seen (isVisible) from its own state and the panels above it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// The widget's alpha times the alpha of every UIPanel on its object and above it.
    public float finalAlpha
    {
        get
        {
            var result = color.a;
            for (var t = transform; t != null; t = t.parent)
                foreach (var panel in t.GetComponents<UIPanel>()) result *= panel.alpha;
            return result;
        }
    }

    /// Whether the widget would be drawn: active, enabled, under enabled panels, with a final alpha above zero.
    public bool isVisible
    {
        get
        {
            if (!isActiveAndEnabled) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var panel in t.GetComponents<UIPanel>())
                    if (!panel.enabled) return false;
            return finalAlpha > 0f;
        }
    }

    // NGUI rebuilds the widget's geometry here; the stand-in draws nothing.
    public void Update() { }

    /// The widget's rectangle in its own transform's space, placed by its pivot.
    internal Rect localRect
    {
        get
        {
            float px = 0.5f, py = 0.5f;
            if (pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft) px = 0f;
            if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight) px = 1f;
            if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight) py = 0f;
            if (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight) py = 1f;
            return new Rect(-px * width, -py * height, width, height);
        }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;

    /// Sizes the widget to its texture's pixels.
    public void MakePixelPerfect()
    {
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    /// The clipping rectangle: centre x, centre y, width, height.
    public Vector4 clipRange;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
