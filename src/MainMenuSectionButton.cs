/*
 * Section tab that forwards clicks to MainMenu.ClickOnSectionButton and shows its selection. When
 * selected, all four UIImageButton sprites are pinned to the pressed one with a black label on a
 * white shadow. When deselected, the cached sprite set is restored with the colours inverted.
 */
using System;

using UnityEngine;

public class MainMenuSectionButton : MonoBehaviour
{
    public UILabel label;
    public UIImageButton button;

    public MainMenu mainMenu;
    public MainMenuParser.Section section;

    /// <summary>
    /// Static and shared by every section button; cached from whichever button calls SaveSprites
    /// first.
    /// </summary>
    private static String disabledSprite = null;
    private static String hoverSprite;
    private static String normalSprite;
    private static String pressedSprite;
    private static Boolean spriteSaved = false;

    private bool isSelect = false;

    #region MonoBehaviour API

    void Start()
    {
        if (!spriteSaved)
            SaveSprites(button);
    }

    void Update()
    {
    }
    #endregion

    #region button API

    public void SetText(string text)
    {
        label.text = text;
    }

    public void SetSelect(bool select)
    {
        // CreateSectionList selects a button in the same frame it is instantiated, before Start,
        // so the cache is filled here if needed.
        if (!spriteSaved)
            SaveSprites(button);

        if (select == true)
        {
            label.color = Color.black;
            label.effectColor = Color.white;
            button.disabledSprite = pressedSprite;
            button.hoverSprite = pressedSprite;
            button.normalSprite = pressedSprite;
            button.pressedSprite = pressedSprite;
            button.target.spriteName = pressedSprite;
        }
        else
        {
            label.effectColor = Color.black;
            label.color = Color.white;
            button.disabledSprite = disabledSprite;
            button.hoverSprite = hoverSprite;
            button.normalSprite = normalSprite;
            button.pressedSprite = pressedSprite;
            button.target.spriteName = normalSprite;
        }

        button.target.Update();
    }

    private static void SaveSprites(UIImageButton button)
    {
        disabledSprite = button.disabledSprite;
        hoverSprite = button.hoverSprite;
        normalSprite = button.normalSprite;
        pressedSprite = button.pressedSprite;

        spriteSaved = true;
    }
    #endregion

    #region button listeners

    public void OnClick()
    {
        mainMenu.ClickOnSectionButton(this);
    }
    #endregion
}
