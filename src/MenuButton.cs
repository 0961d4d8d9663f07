using UnityEngine;

/// <summary>
/// A menu entry that can grey itself out. Start saves the label and icon colors. The object named
/// "0_back" also follows the main menu's visibility: disabled while the menu is shown, restored to
/// its saved colors when it is hidden. Disabling turns off the collider, greys the label and makes
/// the icon half-transparent white.
/// </summary>
public class MenuButton : MonoBehaviour
{
    private Color textColor;
    private Color spriteColor;

    public UISprite IconSprite;
    public UILabel DescriptionLabel;
    public BoxCollider ButtonCollider;

    void Start()
    {
        textColor = DescriptionLabel.color;
        spriteColor = IconSprite.color;


        if (gameObject.name == "0_back")
        {
            OnMainMenuCloseEvent();
            GUIManager.Instance.MainMenu.onVisibleChange += () =>
            {
                OnMainMenuCloseEvent();
            };
        }

       
    }

    private void OnMainMenuCloseEvent()
    {
        if (!GUIManager.Instance.MainMenu.IsVisible())
        {
            Enable();
        }
        else
        {
            Disable();
        }
    }

    private void Enable()
    {
        DescriptionLabel.color = textColor;
        ButtonCollider.enabled = true;
        IconSprite.color = spriteColor;
    }

    private void Disable()
    {
        DescriptionLabel.color = Color.grey;
        ButtonCollider.enabled = false;
        IconSprite.color = new Color(1, 1, 1, 0.5f);
    }
}
