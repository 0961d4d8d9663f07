/*
 * Holds references to the GUI components and acts as a persistent singleton. The first access to
 * Instance (if no instance exists yet) instantiates the SceneCamera and GUI prefabs from
 * Resources, marks them persistent and loads the settings singletons. Later GUIManager objects
 * that wake after that are destroyed. On every level load, Reset returns each registered component
 * to its default, then onLevelWasLoaded is raised with the level name. Subscribers therefore see
 * the GUI already reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    //ссылки на интерфейсные элементы
    public ComponentButton GraphButtonObject;
    public ComponentButton HandbookButtonObject;
    public ComponentButton TableButtonObject;
    public ComponentButton HelpButtonObject;
    public TextInfo TextInfoOne;
    public TextInfo TextInfoSecond;
    public TextInfo TextInfoThird;
    public Dialog Dialog;
    public Header Header;
    public MainMenu MainMenu;
    public MeasureButton MeasureButton;
    public ModeOptionList ModeOptionList;
    public SettingsPanel SettingsPanel;
    public StartButton StartButton;
    public TableLoader TableLoader;
    public DemoButtons DemoButtons;
    public InfoMessage InfoMessage;
    public Timer Timer;
    public Tooltip Tooltip;
    public UpButton UpButton;
    public ZoomZone ZoomZone;
    public MarkerIndicator MarkerIndicator;
    public SceneLoaderGUI SceneLoaderGui;
    public FocusController FocusController;
    public Camera GUICamera;

    public KeyHandler KeyHandler;

    //Services
    public MarkerDetectionZone MarkerDetectionZone;
    public HelpDialog HelpDialog;
    public LeapMotionGestureHandler LeapMotionGestureHandler;

    public MarkerBindingButton MarkerBindingButton;

    public bool UseReadScenesPrefab = true;
    public bool ShowScenesAreNotInBuild = true;

    //Событие на загрузку уровня
    public Action<string> onLevelWasLoaded = (string levelName) => { };

    public GameObject RootPanel;

    public Menu Menu;

    public interface IGUIComponent
    {
        void Default();
    }

    private List<IGUIComponent> allComponents;
    /// <summary>
    /// Built once on first access and cached, with FocusController first so focus is reset before
    /// the other components. Fields reassigned later are not picked up.
    /// </summary>
    public List<IGUIComponent> AllComponents
    {
        get
        {
            if (allComponents == null)
            {
                var components = new List<MonoBehaviour>()
                    {
                        FocusController, GraphButtonObject, HandbookButtonObject, TableButtonObject, TextInfoOne, TextInfoSecond, TextInfoThird, Dialog
                        , Header, MainMenu, MeasureButton, ModeOptionList, SettingsPanel, StartButton, TableLoader, DemoButtons
                        , InfoMessage, Timer, Tooltip, UpButton, ZoomZone, MarkerIndicator, SceneLoaderGui, MarkerDetectionZone, HelpDialog
                    };

                allComponents = components.Select(x => x as IGUIComponent).ToList();
            }

            return allComponents;
        }
    }

    private static bool isInit;

    private static GUIManager instance = null;

    public static GUIManager Instance
    {
        get
        {
            // Once Init has run, a destroyed instance is not recreated, and this returns null.
            if (instance == null && !isInit)
                Init();
            return instance;
        }
    }

    void Awake()
    {
        // This runs after a first initialisation has completed, so any GUI copy placed in a later
        // scene removes itself.
        if (isInit)
        {
            Destroy(gameObject);
            return;
        }

        // During Init, Instantiate runs this Awake before isInit is set, so the prefab's own copy
        // becomes the instance.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void OnLevelWasLoaded(int level)
    {
        if (isInit && instance == this)
        {
            // Only the live, initialised instance resets the components. The event below fires for
            // every copy that receives this message.
            Reset();
        }

        onLevelWasLoaded(Application.loadedLevelName);
    }

    void Start()
    {

    }

    void Update()
    {
        
    }

    static void Init()
    {
        GameObject sceneCamera = (GameObject)Instantiate(Resources.Load("SceneCamera"));
        sceneCamera.name = "SceneCamera";
        DontDestroyOnLoad(sceneCamera);

        GameObject obj = (GameObject)Instantiate(Resources.Load("GUI"));
        obj.name = "GUI";
        instance = obj.GetComponent<GUIManager>();

        // A failing Load logs the error and skips the Loads after it, but isInit is still set
        // below.
        try
        {
            GraphicSettings.Instance.Load();
            AudioSettings.Instance.Load();
            InterfaceSettings.Instance.Load();
            Stereo3DSettings.Instance.Load();
            VideoSettings.Instance.Load();
            ARSettings.Instance.Load();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

        isInit = true;
    }

    public void Reset()
    {
        foreach (var component in AllComponents)
        {
            component.Default();
        }
    }
}
