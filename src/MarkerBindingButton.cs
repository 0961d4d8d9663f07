/*
 * Lets the user detach models from their tracked markers and reattach them. Each MarkerObject's
 * position source is recorded at start and after every level load. Unbinding replaces each source
 * with one that keeps returning the pose and detection flag captured at click time, and binding
 * restores the recorded sources. An optional IMarkerBindingButtonBehaviour gets every click, and
 * while its DisableDefault returns true each default step returns early. An info message announces
 * each switch, and Visible hides the button in MainScene.
 */
using System.Collections.Generic;

using UnityEngine;


public class MarkerBindingButton : MonoBehaviour
{
    public UISprite Background;

    private MarkerObject[] allMarkers;
    private Dictionary<MarkerObject, ARManager.IMarkerObjectPosistion> oldMarkerSources;

    /// <summary>
    /// Starts true because the sources recorded at Start are the live ones.
    /// </summary>
    private bool modelsAreBinded = true;

    public bool Visible
    {
        get
        {
            // Counts as visible only when the background is active and the collider is enabled.
            return Background.gameObject.active && collider.enabled;
        }
        set
        {
            bool lastValue = Visible;
            collider.enabled = value;
            Background.gameObject.SetActive(value);

            // Cycling the object off and on when going from hidden to shown makes Unity run its
            // components' OnDisable and OnEnable.
            if (value == true && lastValue == false)
            {
                gameObject.SetActive(false);
                gameObject.SetActive(true);
            }
        }
    }

    private IMarkerBindingButtonBehaviour advancedBehaviour;
    public IMarkerBindingButtonBehaviour AdvancedBehaviour
    {
        get
        {
            return advancedBehaviour;
        }
        set
        {
            advancedBehaviour = value;
        }
    }


    private void Start()
    {
        // AdvancedBehaviour must be set before Start for this to matter. If it disables the
        // defaults here, the level-load hook and marker recording are skipped.
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        GUIManager.Instance.onLevelWasLoaded += LevelWasLoad;

        FindAllMarkers();
        SaveMarkerSources();
    }

    private void Update()
    {
    }

    public void ClickOnButton()
    {
        // The behaviour sees the click before DisableDefault is checked, so it is notified even
        // when it suppresses the default toggle.
        if (AdvancedBehaviour != null)
        {
            AdvancedBehaviour.OnClick();
        }

        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        if (modelsAreBinded)
        {
            UnBindMarkers();
        }
        else
        {
            BindMarkers();
        }
    }

    #region Bind and Unbind actions

    private void FindAllMarkers()
    {
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        allMarkers = FindObjectsOfType<MarkerObject>();
    }

    private void SetAllMarkerOldSources()
    {
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        foreach (MarkerObject mo in allMarkers)
        {
            // Markers missing from the saved dictionary keep their current source.
            if (oldMarkerSources.ContainsKey(mo))
            {
                mo.SetSourceOfPositions(oldMarkerSources[mo]);
            }
        }
    }

    private void SetAllMarkerNewSources()
    {
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        foreach (MarkerObject mo in allMarkers)
        {
            // The locals are declared inside the loop, so each marker's lambdas capture that
            // marker's pose at unbind time, and the pose stays frozen.
            Vector3 currentPosition = mo.MarkerPosition;
            Quaternion currentRotation = mo.MarkerRotation;
            bool currentDetected = mo.MarkerDetected;
            mo.SetSourceOfPositions(
                new ARManager.MarkerPosition(
                    () => { return currentPosition; },
                    () => { return currentRotation; },
                    () => { return currentDetected; }
               )
            );
        }
    }


    private void SaveMarkerSources()
    {
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        // A fresh dictionary on each call drops entries from a previous level.
        oldMarkerSources = new Dictionary<MarkerObject, ARManager.IMarkerObjectPosistion>();
        foreach (MarkerObject mo in allMarkers)
        {
            oldMarkerSources.Add(mo, mo.MPosistion);
        }
    }
    #endregion

    #region Bind and Unbind Markers

    private void BindMarkers()
    {
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        SetAllMarkerOldSources();
        GUIManager.Instance.InfoMessage.SetText("Модель привязана к маркеру");
        GUIManager.Instance.InfoMessage.SetIcon("info_message_info_icon");
        GUIManager.Instance.InfoMessage.SetVisible(true);
        modelsAreBinded = true;
    }

    private void UnBindMarkers()
    {
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        SetAllMarkerNewSources();
        GUIManager.Instance.InfoMessage.SetText("Модель отвязана от маркера");
        GUIManager.Instance.InfoMessage.SetIcon("info_message_info_icon");
        GUIManager.Instance.InfoMessage.SetVisible(true);
        modelsAreBinded = false;
    }
    #endregion

    private void LevelWasLoad(string level)
    {
        if (AdvancedBehaviour != null)
        {
            if (AdvancedBehaviour.DisableDefault())
            {
                return;
            }
        }

        // Hidden only in the scene named MainScene and shown in every other scene.
        if (level == "MainScene")
        {
            Visible = false;
        }
        else
        {
            Visible = true;
        }

        Debug.LogWarning("MarkerBindingButton LevelWasLoad");

        // Markers are re-collected and re-recorded. modelsAreBinded is not reset, so if models
        // were unbound before the load, the next click calls BindMarkers with the new sources.
        FindAllMarkers();
        SaveMarkerSources();
    }

    /// <summary>
    /// DisableDefault is asked again at every default step, so its answer can change between calls.
    /// </summary>
    public interface IMarkerBindingButtonBehaviour
    {
        void OnClick();

        bool DisableDefault();
    }
}
