/*
 * A drop-down chooser. Init rebuilds one prefab button per entry in values, sizes the buttons to
 * this widget's sprite width, stacks them vertically around the container's origin, sizes the
 * container's background and places it below the header. OnClick toggles the list. Only one
 * chooser's list is open at a time, tracked through a static field. A click on an entry comes back
 * through ClickOnButton, which updates the label and raises changeEvent. In the editor, Update
 * compares the layout inputs with a stored snapshot and rebuilds whenever one of them changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class DropChoicer : MonoBehaviour
{
    //Список отображаемых элементов
    public string[] values;

    //Расстояние между элементами (в пикселях)
    public float offsetY = 1;
    //Место от начала виджета (в пикселях)
    public float offsetFromHeader = 10;

    //Контейнер для кнопок
    public GameObject buttonContainer;

    //Label для отображения выбраного элемента
    public UILabel textLabel;

    //Отступ слева для кнопок элементов (нужен для отображения текста с правильным отступом)
    public float leftOffsetButton = 10;

    public string initValue = string.Empty;

    //Событие смены значения
    public Action changeEvent = () => { };

    //Флаг - обязательно ли вызывать инициализацию вручную, или можно в Start()
    public bool manualInit = true;

    /// <summary>
    /// Shared by all choosers, so opening one list closes the list that was open before.
    /// </summary>
    private static DropChoicer currentOpened;

    private List<GameObject> buttonsList;
    private DropChoicerButton currentButton;

    /// <summary>
    /// Holds the layout inputs seen at the last check. CheckChange compares the current inputs
    /// against it.
    /// </summary>
    private ChangeChecker checker = new ChangeChecker();

    private class ChangeChecker
    {
        public string[] values = new string[0];
        public float offsetY = 0;
        public float offsetFromHeader = 0;
        public float leftOffsetButton = 0;
        public int width = 0;
        public int height = 0;
    }

    public string[] Values
    {
        get
        {
            return values;
        }
        set
        {
            // Assigning new values can rebuild the buttons straight away through CheckChange.
            values = value;
            CheckChange();
        }
    }


    void Start()
    {
        // When manualInit is true, the caller must call Init after setting values.
        if (!manualInit)
        {
            Init();
        }
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            CheckChange();
        }
    }

    void Awake()
    {
        // Keeps the list closed when the object loads.
        buttonContainer.SetActive(false);
    }

    /// <summary>
    /// Returns early with no values, so the previously built buttons are kept.
    /// </summary>
    public void Init()
    {
        //Если данных нет - выходим
        if (values.Length == 0)
            return;

        buttonsList = null;

        //Удаляем предыдущие кнопки
        while (buttonContainer.transform.GetChildCount() > 0)
        {
            // The child is detached and destroyed immediately so GetChildCount drops at once and
            // the loop ends. DestroyImmediate also works in edit mode.
            GameObject gameObj = buttonContainer.transform.GetChild(0).gameObject;
            gameObj.transform.parent = null;
            DestroyImmediate(gameObj);
        }

        //Высчитываем ширину родителя
        int parentWidth = gameObject.GetComponent<UISprite>().width;

        //Создаем кнопку по образцу и узнаем ее высоту
        GameObject button = Instantiate(Resources.Load("GUIPrefabs/DropChoicerButton")) as GameObject; //Кнопка по образцу
        // A throwaway instance of the prefab, used only to read the button height.
        int buttonHeight = button.GetComponent<UISprite>().height;   //Высота кнопки
        DestroyImmediate(button);

        //Список кнопок
        buttonsList = new List<GameObject>();

        //Создаем кнопки
        foreach (var value in values)
        {
            GameObject obj = Instantiate(Resources.Load("GUIPrefabs/DropChoicerButton")) as GameObject;
            OtherUtils.AddObjectToParentWithNormalScale(obj, buttonContainer);

            DropChoicerButton choicerButton = obj.GetComponent<DropChoicerButton>();
            choicerButton.Value = value;
            choicerButton.choicer = this;
            choicerButton.LeftOffSet = leftOffsetButton;

            obj.GetComponent<UISprite>().width = parentWidth;
            BoxCollider col = obj.GetComponent<BoxCollider>();
            col.size = new Vector3(parentWidth, buttonHeight, 1);

            buttonsList.Add(obj);

            choicerButton.RecalculateOffset();
        }

        buttonContainer.SetActive(values.Length == 0 ? false : true);

        // After the reversal, the first entry of values sits last and gets the highest Y, so it
        // appears at the top of the list.
        buttonsList.Reverse();

        int listCount = buttonsList.Count;
        int jump = listCount / 2;

        //Позиционируем кнопки
        for (int i = 0; i < listCount; i++)
        {
            GameObject obj = buttonsList[i];
            float positionY;

            // The buttons are centred on 0. With 3 buttons of height 20 and offsetY 1, jump is 1
            // and the Y values are -21, 0 and 21. With 4 buttons, jump is 2 and the integer
            // buttonHeight/2 gives -31.5, -10.5, 10.5 and 31.5.
            if (listCount % 2 == 0)
            {
                positionY = buttonHeight / 2 + (offsetY / 2f) + (buttonHeight + offsetY) * (i - jump);
            }
            else
            {
                positionY = (buttonHeight + offsetY) * (i - jump);
            }

            obj.transform.localPosition = new Vector3(0, positionY, 0);
        }


        UISprite background = buttonContainer.GetComponent<UISprite>();
        background.width = parentWidth;
        // The span from the first to the last centre, plus one button and one gap. For the
        // 3-button case this is 42+20+1=63.
        background.height = (int)(Vector3.Distance(buttonsList[0].transform.localPosition, buttonsList[listCount - 1].transform.localPosition) + buttonHeight + offsetY);

        // Moves the list down by half its own height, offsetFromHeader and half this widget's
        // height, using integer halves. For example, 63, 10 and 30 give -(31+10+15)=-56.
        float backgroundY = -(background.height / 2 + offsetFromHeader + GetComponent<UISprite>().height / 2);
        background.gameObject.transform.localPosition = new Vector3(0, backgroundY, 0);

        // The label is narrowed by the left offset. Its X works out to about -parentWidth/2 +
        // leftOffsetButton: with 200 and 10, the width is 190 and X is -95+5=-90.
        textLabel.width = (int)(parentWidth - leftOffsetButton);
        // buttonsList is reversed at this point, so this shows the last entry of values.
        // currentButton is still unset, so GetCurrentValue returns empty until a choice is made or
        // initValue matches.
        textLabel.text = buttonsList[0].GetComponent<DropChoicerButton>().Value;
        textLabel.gameObject.transform.localPosition = new Vector3(-textLabel.width / 2 + leftOffsetButton / 2, 0, 0);

        // The list stays visible in the editor so the layout can be seen. At play time it starts
        // closed.
        if (Application.isPlaying == false)
        {
            buttonContainer.SetActive(true);
        }
        else
        {
            buttonContainer.SetActive(false);
        }

        // values.Contains guarantees that a matching button exists, so ElementAt(0) finds one.
        if (!string.IsNullOrEmpty(initValue) && values.Contains(initValue))
        {
            var needButtons      = buttonsList.Where(x => x.GetComponent<DropChoicerButton>().Value == initValue);
            DropChoicerButton newButton = needButtons.ElementAt(0).GetComponent<DropChoicerButton>();

            if (newButton != null)
            {
                currentButton = newButton;
                textLabel.text = newButton.Value;
            }
        }
        UISprite bg = GetComponent<UISprite>();
        BoxCollider col2 = GetComponent<BoxCollider>();
        // The collider is resized to the sprite so clicks anywhere on the widget reach OnClick.
        col2.size = new Vector3(bg.width, bg.height, 1);
    }

    public void ClickOnButton(DropChoicerButton button)
    {
        // Choosing the entry that is already selected only closes the list and does not raise
        // changeEvent.
        if (currentButton != null && currentButton == button)
        {
            buttonContainer.SetActive(false);
            return;
        }

        currentButton = button;
        textLabel.text = button.Value;

        changeEvent();

        buttonContainer.SetActive(false);
    }

    public string GetCurrentValue()
    {
        if (currentButton != null)
        {
            return currentButton.Value;
        }

        return string.Empty;
    }

    void OnClick()
    {
        // If another chooser is open, it is closed first, then this one toggles.
        if (currentOpened != this)
        {
            if (currentOpened != null)
            {
                currentOpened.buttonContainer.SetActive(false);
            }
            currentOpened = this;
        }

        buttonContainer.SetActive(!buttonContainer.active);
    }

    void CheckChange()
    {
        bool isChanged = false;

        // Every input is compared and its snapshot updated before deciding, so one Init covers
        // several changes made in the same frame.
        if (!OtherUtils.ArraysEqual(values, checker.values))
        {
            isChanged = true;
            checker.values = values;
        }

        if (offsetY != checker.offsetY)
        {
            isChanged = true;
            checker.offsetY = offsetY;
        }

        if (offsetFromHeader != checker.offsetFromHeader)
        {
            isChanged = true;
            checker.offsetFromHeader = offsetFromHeader;
        }

        if (leftOffsetButton != checker.leftOffsetButton)
        {
            isChanged = true;
            checker.leftOffsetButton = leftOffsetButton;
        }


        var bg = GetComponent<UISprite>();

        if (bg.width != checker.width)
        {
            isChanged = true;
            checker.width = bg.width;
        }
        if (bg.height != checker.height)
        {
            isChanged = true;
            checker.height = bg.height;
        }

        if (isChanged)
        {
            Init();
        }
    }
}
