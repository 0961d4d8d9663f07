/*
 * Help panel that lists key hints. Init runs once: it finds the parser and the first content
 * widget (including inactive ones), subscribes to GUIManager's level-load event and handles the
 * current level at once. In some listed scenes, it hides the dialog and the help button.
 * Elsewhere, it shows the button and rebuilds the list from the parser's default Helps plus the
 * module's hints text. Only KeyHelpHint entries are added.
 */
using UnityEngine;

public class HelpDialog : MonoBehaviour, GUIManager.IGUIComponent
{
    public bool Visible
    {
        get { return gameObject.active; }
        set
        {
            // Before Init has run, widgetHolder is unset, so the assignment is ignored.
            if (!isInit)
            {
                return;
            }

            gameObject.SetActive(value);
            widgetHolder.RecalculateContentPosition();
        }
    }

    private HelpDialogParser helpDialogParser;
    private HelpDialogContentWidget widgetHolder;

    private bool isInit = false;

    // Use this for initialization
    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (isInit)
        {
            return;
        }

        helpDialogParser = GetComponent<HelpDialogParser>();

        widgetHolder = GetComponentsInChildren<HelpDialogContentWidget>(true)[0];

        // Reading Instance here can trigger GUIManager's first initialisation.
        GUIManager.Instance.onLevelWasLoaded += OnLevelWasLoad;

        isInit = true;

        OnLevelWasLoad(Application.loadedLevelName);
    }

    // Use this for initialization
    void Start()
    {
    }

    void LoadDefaultHints()
    {
        // Clearing first means the module hints are appended to a fresh default list on each level
        // load.
        widgetHolder.Clear();

        foreach (var help in helpDialogParser.Helps)
        {
            if (help is KeyHelpHint)
            {
                var hint = (KeyHelpHint)help;
                widgetHolder.AddHelpPrefab<KeyHelpHint>(hint);
                widgetHolder.RecalculateContentPosition();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnLevelWasLoad(string loadedLevel)
    {
        if (loadedLevel == "MainScene" || loadedLevel == "SplashScreenScene" || loadedLevel == "PresentationScene")
        {
            Visible = false;
            GUIManager.Instance.HelpButtonObject.Visible = false;
        }
        else
        {
            GUIManager.Instance.HelpButtonObject.Visible = true;
            LoadDefaultHints();

            //Load module hints
            string objectHandbookName = loadedLevel.Split(new char[] { ' ' })[0];
            TextAsset hints = Resources.Load<TextAsset>(objectHandbookName + "/hints");

            if (hints != null)
            {
                foreach (var help in helpDialogParser.Parse(hints.text))
                {
                    if (help is KeyHelpHint)
                    {
                        var hint = (KeyHelpHint)help;
                        widgetHolder.AddHelpPrefab<KeyHelpHint>(hint);
                        widgetHolder.RecalculateContentPosition();
                    }
                }
            }
        }
    }
    public void Default()
    {
        Visible = false;

    }
}
