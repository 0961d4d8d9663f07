/*
 * Three-way switch between the ALL, LAB and DEM work types. A click moves the activeBack highlight
 * under the chosen label, recolours the three labels and passes the type to
 * MainMenu.ChangeWorkType. The CurrentType setter does the same visual change without notifying
 * the menu. SetEnable fades every part to half alpha and toggles the label colliders, which
 * MainMenu uses to lock the filters during a search.
 */
using System.Collections.Generic;

using UnityEngine;

public class MainMenuTypeChoicer : MonoBehaviour
{
    public UILabel allLabel, labLabel, demLabel;
    public MainMenu mainMenu;
    private MainMenuParser.Conditions.WorkType currentType;
    public UISprite activeBack;
    private UISprite back;

    /// <summary>
    /// Light grey (173/255, about 0.68) for inactive labels and dark grey (51/255 = 0.2) for the
    /// current one, both with alpha 1.
    /// </summary>
    private readonly Color DEFAULT_LABEL = new Color(173.0f / 255.0f, 173.0f / 255.0f, 173.0f / 255.0f);
    private readonly Color CURRENT_LABEL = new Color(51.0f / 255.0f, 51.0f / 255.0f, 51.0f / 255.0f);

    private List<BoxCollider> colliders;
    private bool init = false;

    public MainMenuParser.Conditions.WorkType CurrentType
    {
        get
        {
            return currentType;
        }
        set
        {
            currentType = value;
            // Any value outside the three known types falls back to the ALL position.
            switch (currentType)
            {
                case MainMenuParser.Conditions.WorkType.ALL:
                    SetFirstPosition();
                    break;
                case MainMenuParser.Conditions.WorkType.LAB:
                    SetSecondPosition();
                    break;
                case MainMenuParser.Conditions.WorkType.DEM:
                    SetThirdPosition();
                    break;
                default:
                    SetFirstPosition();
                    break;
            }
        }
    }

    #region MonoBehaviour

    private void Start()
    {
    }

    /// <summary>
    /// Runs only from SetEnable, since Start is empty. Until then, back and colliders are null.
    /// </summary>
    private void Init()
    {
        back = GetComponent<UISprite>();
        colliders = new List<BoxCollider>()
        {
            allLabel.GetComponent<BoxCollider>(),
            labLabel.GetComponent<BoxCollider>(),
            demLabel.GetComponent<BoxCollider>()
        };
        init = true;
    }

    private void Update()
    {
    }
    #endregion

    #region button listener

    public void ClickOnFirst()
    {
        SetFirstPosition();
        mainMenu.ChangeWorkType(currentType);
    }

    private void SetFirstPosition()
    {
        activeBack.gameObject.transform.localPosition = allLabel.gameObject.transform.localPosition;
        currentType = MainMenuParser.Conditions.WorkType.ALL;
        // These constants have alpha 1, so changing position also undoes any half alpha set by
        // SetEnable.
        allLabel.color = CURRENT_LABEL;
        labLabel.color = DEFAULT_LABEL;
        demLabel.color = DEFAULT_LABEL;
    }

    public void ClickOnSecond()
    {
        SetSecondPosition();
        mainMenu.ChangeWorkType(currentType);
    }

    private void SetSecondPosition()
    {
        activeBack.gameObject.transform.localPosition = labLabel.gameObject.transform.localPosition;
        currentType = MainMenuParser.Conditions.WorkType.LAB;
        allLabel.color = DEFAULT_LABEL;
        labLabel.color = CURRENT_LABEL;
        demLabel.color = DEFAULT_LABEL;
    }

    public void ClickOnThird()
    {
        SetThirdPosition();
        mainMenu.ChangeWorkType(currentType);
    }

    private void SetThirdPosition()
    {
        activeBack.gameObject.transform.localPosition = demLabel.gameObject.transform.localPosition;
        currentType = MainMenuParser.Conditions.WorkType.DEM;
        allLabel.color = DEFAULT_LABEL;
        labLabel.color = DEFAULT_LABEL;
        demLabel.color = CURRENT_LABEL;
    }
    #endregion

    public void SetEnable(bool enable)
    {
        if (!init)
        {
            Init();
        }

        // Only alpha changes and RGB is kept, so the current and default label distinction
        // survives a disable and re-enable.
        if (enable)
        {
            allLabel.color = new Color(allLabel.color.r, allLabel.color.g, allLabel.color.b, 1.0f);
            labLabel.color = new Color(labLabel.color.r, labLabel.color.g, labLabel.color.b, 1.0f);
            demLabel.color = new Color(demLabel.color.r, demLabel.color.g, demLabel.color.b, 1.0f);
            activeBack.color = new Color(activeBack.color.r, activeBack.color.g, activeBack.color.b, 1.0f);
            back.color = new Color(back.color.r, back.color.g, back.color.b, 1.0f);
        }
        else
        {
            allLabel.color = new Color(allLabel.color.r, allLabel.color.g, allLabel.color.b, 0.5f);
            labLabel.color = new Color(labLabel.color.r, labLabel.color.g, labLabel.color.b, 0.5f);
            demLabel.color = new Color(demLabel.color.r, demLabel.color.g, demLabel.color.b, 0.5f);
            activeBack.color = new Color(activeBack.color.r, activeBack.color.g, activeBack.color.b, 0.5f);
            back.color = new Color(back.color.r, back.color.g, back.color.b, 0.5f);
        }

        // With colliders off the labels ignore clicks, so no ChangeWorkType call can happen while
        // disabled.
        colliders.ForEach(x => x.enabled = enable);
    }
}
