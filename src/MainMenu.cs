/*
 * Builds a menu with a column of section buttons and a sorted, scrollable list of work buttons,
 * both filled from MainMenuParser queries. Section clicks and changes to the work type or class
 * all end in GeneralChangeHandler, which rebuilds the work list from the current class level, work
 * type and section id. Typing more than two characters into the search field runs a text query
 * instead. It also inserts a temporary search-results section button with id 999 and dims the type
 * and class filters until the text is shortened again. While the camera is unreadable, SetVisible
 * refuses to show the menu and shows an info message whose button opens the settings panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class MainMenu : MonoBehaviour, FocusController.IFocusable, GUIManager.IGUIComponent
{
    /// <summary>
    /// Indices 1 to 3 map to work levels 7, 8 and 9 in CreateCurrentConditions; index 0 or any
    /// other text leaves the level unset.
    /// </summary>
    private readonly string[] CLASS_VALUES = new string[] { "Все классы", "7 класс", "8 класс", "9 класс" };

    public MainMenuClassChoicer classClassChoicer;
    /// <summary>
    /// Compared by exact string equality with CLASS_VALUES, so the choicer's label text must match
    /// those entries exactly.
    /// </summary>
    private string oldClassValue;

    private MainMenuParser.Conditions.WorkType currentWorkType;
    private int currentSectionId;

    public UITable workList;
    public UITable sectionList;
    public UIScrollBar scrollbar;
    public MainMenuTypeChoicer typeChoicer;
    public UIInput searchInput;

    /// <summary>
    /// The highlighted section button; ClickOnSectionButton dereferences it, so it must be set
    /// before the first click.
    /// </summary>
    private MainMenuSectionButton currentSectionButton;
    /// <summary>
    /// The section to restore when the search text drops back to two characters or fewer.
    /// </summary>
    private MainMenuSectionButton currentButtonBeforeSearch;
    /// <summary>
    /// Non-null only while a search is active; its presence is what InputChange checks to decide
    /// whether to create or remove it.
    /// </summary>
    private MainMenuSectionButton SearchMainMenuSectionButton;

    private MainMenuParser.Work[] currentWorks;


    public MainMenuParser parser;
    public UILabel sectionName;
    public System.Action onVisibleChange = () => { };

    private bool isInit = false;

    #region MonoBehaviour implementation

    /// <summary>
    /// Order matters: the section list must exist before ClickOnSectionButton, since
    /// CreateSectionList picks currentSectionButton. This needs at least one section from the
    /// parser.
    /// </summary>
    private void Start()
    {
        oldClassValue = classClassChoicer.GetValue();

        CreateSectionList();

        currentWorks = parser.GetWorkInfo(MainMenuParser.ALL);

        CreateWorkList(currentWorks);

        searchInput.onChange.Add(new EventDelegate(InputChange));

        // Re-clicks the first section so its id and name become the filter, replacing the
        // unfiltered list built just above.
        ClickOnSectionButton(currentSectionButton);

        isInit = true;
    }

    private void Update()
    {
    }
    #endregion

    #region generate GUI elements

    /// <summary>
    /// With sectionId -1 the first created button becomes current; otherwise the button whose
    /// section id matches does. If none matches, currentSectionButton keeps its old value.
    /// </summary>
    private void CreateSectionList(int sectionId = -1)
    {
        MainMenuParser.Section[] sections = parser.GetSectionInfo();
        foreach (MainMenuParser.Section item in sections)
        {
            CreateSectionButton(sectionId, item);
        }

        currentSectionButton.SetSelect(true);
        sectionList.repositionNow = true;
    }


    private void CreateSectionButton(int sectionId, MainMenuParser.Section item)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("GUIPrefabs/MainMenuSectionButton"));
        obj.transform.parent = sectionList.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);

        MainMenuSectionButton button = obj.GetComponent<MainMenuSectionButton>();
        button.mainMenu = this;

        if (sectionId == -1)
        {
            if (currentSectionButton == null)
            {
                currentSectionButton = button;
            }
        }
        else
        {
            if (item.id == sectionId)
            {
                currentSectionButton = button;
            }
        }

        button.SetText(item.name);
        button.section = item;
    }

    private void CreateWorkList(MainMenuParser.Work[] works)
    {
        // Sorts a new list so the parser's array keeps its order. WorkComparer puts available
        // works first, each group ascending by id.
        List<MainMenuParser.Work> list = new List<MainMenuParser.Work>(works);
        list.Sort(new WorkComparer());

        // Removes the previous rows before adding the new ones.
        foreach (Transform child in workList.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (MainMenuParser.Work item in list)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("GUIPrefabs/MainMenuListButton"));
            obj.transform.parent = workList.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);

            MainMenuListButton button = obj.GetComponent<MainMenuListButton>();

            // Debug builds prefix each row with its scene name.
            string text = Debug.isDebugBuild ? string.Concat(item.scene, " ", item.description) : item.description;
            button.SetText(text);
            button.SetAvailable(item.available);
            button.SetSceneToLoad(item.scene);

            // Links each row to the list's drag panel so dragging a row scrolls the list.
            obj.GetComponentInChildren<UIDragPanelContents>().draggablePanel = workList.GetComponent<UIDraggablePanel>();
        }


        // Queues a re-layout, resets the list to a fixed x offset and puts the scrollbar at 0, so
        // every rebuild starts at the top.
        workList.repositionNow = true;
        Vector3 position = workList.transform.localPosition;
        workList.transform.localPosition = new Vector3(-165, position.y, position.z);

        scrollbar.scrollValue = 0;
    }
    #endregion

    #region Change value handler

    // search
    private void InputChange()
    {
        // Example: "abc" (length 3) runs a text search on every further change, while "ab" ends
        // search mode if it was active.
        if (searchInput.value.Length > 2)
        {
            MainMenuParser.Work[] works = parser.GetWorkInfo(CreateFindByTextCondition());
            CreateWorkList(works);

            // Only the first change past the threshold creates the search button. It is placed
            // first in the column and selected, the previous section is remembered, and the
            // filters are dimmed.
            if (SearchMainMenuSectionButton == null)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("GUIPrefabs/MainMenuSectionButton"));
                obj.transform.parent = sectionList.transform;
                obj.transform.localScale = new Vector3(1, 1, 1);

                MainMenuSectionButton button = obj.GetComponent<MainMenuSectionButton>();
                button.mainMenu = this;

                button.SetText("Результаты поиска");
                button.section = new MainMenuParser.Section() { id = 999 };

                SearchMainMenuSectionButton = button;
                SearchMainMenuSectionButton.transform.SetAsFirstSibling();


                currentButtonBeforeSearch = currentSectionButton;
                currentSectionButton.SetSelect(false);

                currentSectionButton = SearchMainMenuSectionButton;
                sectionList.Reposition();
                SearchMainMenuSectionButton.SetSelect(true);

                EnableFilters(false);
            }

        }
        else
        {
            // Leaving search: the search button is destroyed, the remembered section is
            // reselected, and the list is rebuilt with the normal conditions.
            if (SearchMainMenuSectionButton != null)
            {
                Destroy(SearchMainMenuSectionButton.gameObject);
                SearchMainMenuSectionButton = null;

                currentSectionButton.SetSelect(false);
                currentSectionButton = currentButtonBeforeSearch;
                currentSectionButton.SetSelect(true);
                sectionList.Reposition();

                GeneralChangeHandler();

                EnableFilters(true);
            }
        }
    }

    private void EnableFilters(bool enable)
    {
        typeChoicer.SetEnable(enable);
        classClassChoicer.SetEnable(enable);
    }

    //section
    public void ClickOnSectionButton(MainMenuSectionButton button)
    {
        // Takes focus first, then moves the highlight from the old button to the clicked one.
        ClickOnBody();
        currentSectionButton.SetSelect(false);
        currentSectionButton = button;
        currentSectionButton.SetSelect(true);


        // Id 999 marks the search-results button, which repeats the text query with the filters
        // off. Any other id becomes the section filter and the section to return to after a
        // search.
        if (button.section.id == 999)
        {
            MainMenuParser.Work[] works = parser.GetWorkInfo(CreateFindByTextCondition());
            CreateWorkList(works);
            EnableFilters(false);
        }
        else
        {
            currentSectionId = button.section.id;
            sectionName.text = button.section.name;
            currentButtonBeforeSearch = button;

            GeneralChangeHandler();
            EnableFilters(true);
        }
    }

    //type
    public void ChangeWorkType(MainMenuParser.Conditions.WorkType workType)
    {
        currentWorkType = workType;
        GeneralChangeHandler();
    }


    //class
    public void ChangeClass()
    {
        oldClassValue = classClassChoicer.GetValue();
        GeneralChangeHandler();
    }


    //change
    private void GeneralChangeHandler()
    {
        MainMenuParser.Work[] works = parser.GetWorkInfo(CreateCurrentConditions());
        CreateWorkList(works);
    }

    private MainMenuParser.Conditions CreateCurrentConditions()
    {
        MainMenuParser.Conditions conditions = new MainMenuParser.Conditions();

        // Example: label "8 класс" equals CLASS_VALUES[2], so work_level becomes 8.
        if (oldClassValue == CLASS_VALUES[1])
        {
            conditions.work_level = 7;
        }
        else if (oldClassValue == CLASS_VALUES[2])
        {
            conditions.work_level = 8;
        }
        else if (oldClassValue == CLASS_VALUES[3])
        {
            conditions.work_level = 9;
        }

        conditions.workType = currentWorkType;
        conditions.sections_id = currentSectionId;

        return conditions;
    }

    private MainMenuParser.Conditions CreateFindByTextCondition()
    {
        // The text query sets only find_template, so class, type and section have no effect on
        // search results.
        return new MainMenuParser.Conditions()
        {
            find_template = searchInput.value
        };
    }
    #endregion

    #region comparer

    /// <summary>
    /// Calculate gives available works their id and unavailable ones -id. When both are
    /// non-negative, the ids are compared ascending. Otherwise the subtraction is reversed:
    /// available 5 against unavailable 3 gives -3 - 5 = -8, so the available one comes first.
    /// Unavailable 3 against unavailable 7 gives -7 - (-3) = -4, which keeps ascending order. An
    /// unavailable work with id 0 scores 0 and sorts among the available ones.
    /// </summary>
    private class WorkComparer : IComparer<MainMenuParser.Work>
    {
        public int Compare(MainMenuParser.Work x, MainMenuParser.Work y)
        {
            int resultOfX = Calculate(x);
            int resultOfY = Calculate(y);

            if (resultOfX >= 0 && resultOfY >= 0)
            {
                return resultOfX - resultOfY;
            }
            else
            {
                return resultOfY - resultOfX;
            }
        }

        private int Calculate(MainMenuParser.Work x)
        {
            int num = x.id;

            if (x.available == false)
            {
                num = -num;
            }

            return num;
        }
    }
    #endregion

    public void SetVisible(bool visible)
    {
        // With no readable camera, the visible argument is ignored. Listeners are notified, and a
        // message with infinite lifetime is shown. Its button hides the message, clears its own
        // action and opens the settings panel. The menu is hidden if it was showing.
        if (ARManager.IsCameraReadeable == false)
        {
            onVisibleChange();
            System.Action clickAction = () =>
            {
                GUIManager.Instance.InfoMessage.SetVisible(false);
                GUIManager.Instance.InfoMessage.SetClickOnButtonAction(null);
                GUIManager.Instance.SettingsPanel.Visible = true;
            };

            GUIManager.Instance.InfoMessage.SetText("Камера не обнаружена");
            GUIManager.Instance.InfoMessage.SetLifeTime(float.MaxValue);
            GUIManager.Instance.InfoMessage.SetClickOnButtonAction(clickAction);
            GUIManager.Instance.InfoMessage.SetButtonVisible(true);
            GUIManager.Instance.InfoMessage.SetVisible(true);
            GUIManager.Instance.InfoMessage.SetButtonText("Настройки");

            if (IsVisible())
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            // Toggles and notifies only when the state actually changes.
            if (visible != IsVisible())
            {
                this.gameObject.SetActive(visible);
                onVisibleChange();
            }
        }
    }

    public bool IsVisible()
    {
        return this.gameObject.active;
    }

    public bool IsInit()
    {
        return isInit;
    }

    public void CloseButtonClick()
    {
        SetVisible(false);
    }

    public void ClickOnBody()
    {
        GUIManager.Instance.FocusController.Focus(this);
    }

    #region FocusController.IFocusable implementation

    public void OnReceiveFocus()
    {
    }

    public void OnLostFocus()
    {
    }

    #endregion

    #region GUIManager.IGUIComponent implementation

    public void Default()
    {
        SetVisible(false);
    }

    #endregion
}
