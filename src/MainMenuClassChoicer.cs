/*
 * Drop-down that picks the class filter. Clicking it toggles buttonList, and its
 * MainMenuDropButton children report hover and click through static methods that act on the one
 * instance found by the name NewClassChoicer. The chosen value is stored as the label's text, and
 * MainMenu is told to re-filter only when that text changes. SetEnable dims the panel and switches
 * the collider off to block input.
 */
using UnityEngine;

public class MainMenuClassChoicer : MonoBehaviour
{
    private const string NAME = "NewClassChoicer";

    private static MainMenuClassChoicer instance;
    /// <summary>
    /// Looked up lazily by object name; if the object has no MainMenuClassChoicer, instance stays
    /// null and the lookup repeats on the next access.
    /// </summary>
    private static MainMenuClassChoicer Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = GameObject.Find(NAME);
                MainMenuClassChoicer choicer = obj.GetComponent<MainMenuClassChoicer>();
                if (choicer != null)
                {
                    instance = choicer;
                }
            }
            return instance;
        }
    }

    public GameObject buttonList;
    public UILabel label;
    public MainMenu mainMenu;

    private MainMenuDropButton currentButton;
    private UIPanel panel;
    private BoxCollider coll;

    private bool isInit = false;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        panel = GetComponent<UIPanel>();
        coll = GetComponent<BoxCollider>();
        isInit = true;
    }

    void Update()
    {
    }

    public static void SetButton(MainMenuDropButton button)
    {
        // Highlights the hovered button and keeps it so Clear can restore its colours later.
        Instance.currentButton = button;
        Instance.currentButton.ReceiveHover();
    }

    public static void Clear()
    {
        if (Instance.currentButton != null)
        {
            Instance.currentButton.ReturnHover();
        }
        Instance.currentButton = null;
    }

    public static void WasClick(MainMenuDropButton button)
    {
        // The old text is read before overwriting, so ChangeClass runs only when the value
        // actually differs.
        string oldClassVal = Instance.label.text;

        Clear();

        Instance.label.text = button.buttonValue;
        // Flips the list's active flag, which closes the list when it was open.
        Instance.buttonList.active = !Instance.buttonList.active;

        if (oldClassVal != button.buttonValue && Instance.mainMenu != null)
        {
            Instance.mainMenu.ChangeClass();
        }
    }

    private void OnClick()
    {
        if (buttonList != null)
        {
            buttonList.active = !buttonList.active;
        }
    }


    public string GetValue()
    {
        return Instance.label.text;
    }

    public void SetValue(string val)
    {
        // Includes inactive children, so values can be matched while the list is hidden.
        MainMenuDropButton[] buttons = gameObject.GetComponentsInChildren<MainMenuDropButton>(true);

        foreach (var item in buttons)
        {
            if (item.buttonValue == val)
            {
                // Goes through WasClick so the change notification fires too, then forces the list
                // closed because WasClick only toggles it. If no button matches, nothing changes.
                MainMenuClassChoicer.WasClick(item);
                Instance.buttonList.active = false;
                return;
            }
        }
    }

    public void SetEnable(bool enable)
    {
        // SetEnable can be called before Start, so the components are fetched here if needed.
        if (!isInit)
        {
            Init();
        }

        if (enable)
        {
            panel.alpha = 1.0f;
        }
        else
        {
            panel.alpha = 0.5f;

            if (buttonList != null)
            {
                if (buttonList.active)
                    buttonList.active = false;
            }
        }

        coll.enabled = enable;
    }
}
