/*
 * Shows whether the marker numbered MarkerNumber is detected by switching the sprite between an on
 * name and an off name. Which pair of names is used depends on the AR system and, for Torravo, on
 * the current detector type. Clicking the indicator toggles the Torravo detector between Aruco and
 * Natural, then refreshes the names and the state. Update polls ARManager every frame but changes
 * the sprite only when the detected flag changes. On Android and iPhone the object deactivates
 * itself whenever it is enabled.
 */
using UnityEngine;

/// <summary>
/// Класс представляющий собой разноцветный индикатор , который загорается если на нем нахожиться маркер
/// </summary>
public class MarkerIndicator : MonoBehaviour, GUIManager.IGUIComponent
{
    private const string NATURAL_ON = "classic_marker_on";
    private const string NATURAL_OFF = "classic_marker_off";
    private const string ARUCO_ON= "non_classic_marker_on";
    private const string ARUCO_OFF = "non_classic_marker_off";

    /// <summary>
    /// Юнити Спрайт представляющий индикатор
    /// </summary>
    public UISprite sprite;

    /// <summary>
    /// На реконизацию какого маркера должнен реагировать индикатор
    /// </summary>
    private int markerNumber;

    public int MarkerNumber
    {
        get { return markerNumber; }
        set { markerNumber = value; }
    }

    private bool state;
    private string CURRENT_ON;
    private string CURRENT_OFF;

    public void Update()
    {
        CheckCurrentState();
    }

    /// <summary>
    /// Проверяем не изменилось ли состояние - результат реконизации маркера, ARManager
    /// </summary>
    private void CheckCurrentState()
    {
        // markerNumber indexes ARManager.MarkersPositions directly, so it must be a valid index
        // there.
        bool currentIsDetected = ARManager.MarkersPositions[markerNumber].IsDetected;
        // Comparing with the cached state avoids setting the sprite name every frame.
        if (state != currentIsDetected)
        {
            state = currentIsDetected;
            SetCurrentState(state);
        }
    }

    private void SetCurrentState(bool st)
    {
        // With no sprite assigned, the state is still tracked but nothing is displayed.
        if (sprite != null)
        {
            if (!st)
            {
                sprite.spriteName = CURRENT_OFF;
            }
            else
            {
                sprite.spriteName = CURRENT_ON;
            }
        }
    }

    void OnEnable()
    {
        // This runs on every enable, so on mobile SetVisible(true) is undone at once.
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        SetCurrentNames();
        // The first sync sets the sprite unconditionally, because CheckCurrentState reacts only to
        // changes.
        state = ARManager.MarkersPositions[markerNumber].IsDetected;
        SetCurrentState(state);

    }

    private void SetCurrentNames()
    {
        // For Torravo the names follow the detector type, and any other detector type keeps the
        // previous names; Vuforia always uses the natural sprites.
        if (ARManager.ARSystem == ARManager.ARSystemType.Torravo)
        {
            if (EVAugmentReality.MarkerDetector ==
                EVAugmentReality.MarkerDetectorType.Aruco)
            {
                CURRENT_ON = ARUCO_ON;
                CURRENT_OFF = ARUCO_OFF;
            }
            else if (EVAugmentReality.MarkerDetector ==
                     EVAugmentReality.MarkerDetectorType.Natural)
            {
                CURRENT_ON = NATURAL_ON;
                CURRENT_OFF = NATURAL_OFF;
            }
        }
        else if (ARManager.ARSystem ==  ARManager.ARSystemType.Vuforia)
        {
            CURRENT_ON = NATURAL_ON;
            CURRENT_OFF = NATURAL_OFF;
        }
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public bool IsVisible()
    {
        return gameObject.active;
    }

    public void ChangeMarkerType()
    {
        //если наткруал меняем на арко
        if (ARManager.ARSystem == ARManager.ARSystemType.Torravo)
        {
            // Flips between the two detector types. Under Vuforia nothing changes, but the names
            // and state are still refreshed below.
            if (EVAugmentReality.MarkerDetector ==
                EVAugmentReality.MarkerDetectorType.Aruco)
            {
                EVAugmentReality.MarkerDetector =
                    EVAugmentReality.MarkerDetectorType.Natural;
            }
            else if (EVAugmentReality.MarkerDetector ==
                     EVAugmentReality.MarkerDetectorType.Natural)
            {
                EVAugmentReality.MarkerDetector =
                    EVAugmentReality.MarkerDetectorType.Aruco;
            }
        }
        else if (ARManager.ARSystem == ARManager.ARSystemType.Vuforia)
        {
            
        }

        SetCurrentNames();
        // The state is reapplied because the names may have changed even though the detected flag
        // did not.
        state = ARManager.MarkersPositions[markerNumber].IsDetected;
        SetCurrentState(state);
    }

    public void Default()
    {

    }

    // Нажатие кнопки изменение маркера 
    private void OnClick()
    {
        ChangeMarkerType();
    }
}
