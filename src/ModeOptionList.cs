using UnityEngine;

/// <summary>
/// A drop-down that picks the stereo mode of the Stereo3D component on the object named SceneCamera
/// and shows that mode's icon. Clicking the base icon or the current icon toggles the list and
/// takes focus. Each mode button closes the list and sets its mode, while ReceiveKeyDown sets a
/// mode by number and leaves the list alone. Losing focus closes the list and shows the icon only
/// when a mode other than Off is active. On Android and iPhone the object deactivates itself
/// whenever it is enabled.
/// </summary>
public class ModeOptionList : MonoBehaviour,FocusController.IFocusable,GUIManager.IGUIComponent
{
    public UISprite currentIcon;
    public UITable buttonsList;
    public UISprite buttonsListBack;

    public static Stereo3D Stereo
    {
        // A new Find runs on every access, so each use of Stereo searches the scene by name.
        get { return GameObject.Find("SceneCamera").GetComponent<Stereo3D>(); }
    }
    void OnEnable()
    {
        // This runs on every enable, so on mobile the list never stays active and SetVisible(true)
        // is undone.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
            
    }

    void Update()
    {
            
    }

    public void ReceiveKeyDown(int number)
    {
        Debug.Log("ReceiveKeyDown = " + number);

        // Numbers map as 0 Off, 1 Chess, 2 Interlaced, 3 VerticalStereo, 4 HorizontalStereo, 5
        // Anaglyph. Any other number changes nothing apart from the log line.
        if (number == 0)
        {
            Stereo.stereoMode = Stereo3D.StereoMode.Off;
            // Off hides the icon; every other mode shows it with that mode's sprite.
            currentIcon.gameObject.SetActive(false);
        }
        if (number == 1)
        {
            Stereo.stereoMode = Stereo3D.StereoMode.Chess;
            currentIcon.gameObject.SetActive(true);
            currentIcon.spriteName = "3d_list_chess_icon";
        }
        if (number == 2)
        {
            Stereo.stereoMode = Stereo3D.StereoMode.Interlaced;
            currentIcon.gameObject.SetActive(true);
            currentIcon.spriteName = "3d_list_interlaced_icon";
        }
        if (number == 3)
        {
            Stereo.stereoMode = Stereo3D.StereoMode.VerticalStereo;
            currentIcon.gameObject.SetActive(true);
            currentIcon.spriteName = "3d_list_vertical_icon";
        }
        if (number == 4)
        {
            Stereo.stereoMode = Stereo3D.StereoMode.HorizontalStereo;
            currentIcon.gameObject.SetActive(true);
            currentIcon.spriteName = "3d_list_horizontal_icon";
        }
        if (number == 5)
        {
            Stereo.stereoMode = Stereo3D.StereoMode.Anaglyph;
            currentIcon.gameObject.SetActive(true);
            currentIcon.spriteName = "3d_list_anaglif_icon";
        }

    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }


    #region открытие и закрытие списка и кнопок схем

    public void ClickOnBaseIcon()
    {
        ShowOrCloseButtonList();
        GUIManager.Instance.FocusController.Focus(this);
    }

    public void ClickOnCurrentIcon()
    {
        ShowOrCloseButtonList();
        GUIManager.Instance.FocusController.Focus(this);
    }

    //флаг открыт список или закрыт
    private bool isOpen = false;
    /// <summary>
    /// isOpen must match the objects. Opening shows the list and its background and hides the
    /// current icon; closing does the reverse.
    /// </summary>
    private void ShowOrCloseButtonList()
    {
        if (isOpen)
        {
            isOpen = false;
            buttonsList.gameObject.SetActive(false);
            buttonsListBack.gameObject.SetActive(false);
            currentIcon.gameObject.SetActive(true);
        }
        else
        {
            isOpen = true;
            buttonsList.gameObject.SetActive(true);
            buttonsListBack.gameObject.SetActive(true);
            currentIcon.gameObject.SetActive(false);
        }

        
    }

    public void ClickOnOffModeButton()
    {
        // The toggle runs first, so the icon is visible again if the list was open; Off then hides
        // it.
        ShowOrCloseButtonList();
        Stereo.stereoMode = Stereo3D.StereoMode.Off;
        currentIcon.gameObject.SetActive(false);
    }

    public void ClickOnChessModeButton()
    {
        ShowOrCloseButtonList();
        Stereo.stereoMode = Stereo3D.StereoMode.Chess;
        // Only the sprite changes here; the icon stays as visible or hidden as
        // ShowOrCloseButtonList left it.
        currentIcon.spriteName = "3d_list_chess_icon";
    }

    public void ClickOnInterlaceModeButton()
    {
        ShowOrCloseButtonList();
        Stereo.stereoMode = Stereo3D.StereoMode.Interlaced;
        currentIcon.spriteName = "3d_list_interlaced_icon";
    }

    public void ClickOnVerticalModeButton()
    {
        ShowOrCloseButtonList();
        Stereo.stereoMode = Stereo3D.StereoMode.VerticalStereo;
        currentIcon.spriteName = "3d_list_vertical_icon";
    }

    public void ClickOnHorizontalModeButton()
    {
        ShowOrCloseButtonList();
        Stereo.stereoMode = Stereo3D.StereoMode.HorizontalStereo;
        currentIcon.spriteName = "3d_list_horizontal_icon";
    }

    public void ClickOnAnagliphModeButton()
    {
        ShowOrCloseButtonList();
        Stereo.stereoMode = Stereo3D.StereoMode.Anaglyph;
        currentIcon.spriteName = "3d_list_anaglif_icon";
    }
    #endregion


    public void OnReceiveFocus()
    {
    }

    public void OnLostFocus()
    {
        isOpen = false;
        buttonsList.gameObject.SetActive(false);
        buttonsListBack.gameObject.SetActive(false);
        // Same rule as ReceiveKeyDown: the icon is visible exactly when a mode other than Off is
        // active.
        currentIcon.gameObject.SetActive(Stereo.stereoMode != Stereo3D.StereoMode.Off);
    }

    public void Default()
    {
    }
}
