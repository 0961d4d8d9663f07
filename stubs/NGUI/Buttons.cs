// Stand-in for NGUI's buttons: UIImageButton shows on its target sprite the sprite of its state
// (normal, hover, pressed, disabled) as the OnHover and OnPress messages come; UIButton calls its
// onClick delegates when its object gets the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    /// Whether the button takes clicks: its collider is enabled (a button without one always is).
    public bool isEnabled
    {
        get { var box = collider; return box == null || box.enabled; }
        set
        {
            var box = collider;
            if (box != null) box.enabled = value;
            UpdateImage();
        }
    }

    void Awake()
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
    }

    void OnEnable() { UpdateImage(); }

    void OnHover(bool isOver)
    {
        if (isEnabled) Show(isOver ? hoverSprite : normalSprite);
    }

    void OnPress(bool pressed)
    {
        if (!isEnabled) return;
        Show(pressed ? pressedSprite : UICamera.hoveredObject == gameObject ? hoverSprite : normalSprite);
    }

    void UpdateImage()
    {
        if (!isEnabled) Show(disabledSprite);
        else Show(UICamera.hoveredObject == gameObject ? hoverSprite : normalSprite);
    }

    void Show(string sprite)
    {
        if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
