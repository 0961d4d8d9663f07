/*
 * Row in the work list that asks the scene loader to load its scene when clicked, but only if the
 * row is available and has a non-empty scene name. The first row to run caches its UIImageButton's
 * four sprite names in static fields. SetAvailable either restores those names or sets all four to
 * the pressed sprite and greys the label. SetText defers rebuilding the collider to the next
 * Update.
 */
using System;

using UnityEngine;

public class MainMenuListButton : MonoBehaviour
{
    public UILabel label;
    public UISprite back;
    public UIImageButton button;


    private string sceneToLoad;
    private bool available = false;
    private bool coliderNeedToUpdate = false;
    public Single colliderZ = -83.0f;

    /// <summary>
    /// Shared by every row and filled once from whichever row calls SaveSprites first, so all rows
    /// take that row's sprite set.
    /// </summary>
    private static String disabledSprite = null;
    private static String hoverSprite;
    private static String normalSprite;
    private static String pressedSprite;
    private static Boolean spriteSaved = false;


    #region MonoBehaviour API

    void Start()
    {
        if (!spriteSaved)
            SaveSprites(button);
    }

    void Update()
    {
        // Rebuilds the collider around the widget, then moves its centre depth to colliderZ; this
        // runs once after each SetText.
        if (coliderNeedToUpdate)
        {
            NGUITools.AddWidgetCollider(gameObject);
            BoxCollider coll = GetComponent<BoxCollider>();
            coll.center = new Vector3(coll.center.x, coll.center.y, colliderZ);
            coliderNeedToUpdate = false;
        }
    }
    #endregion

    #region button API

    public void SetText(string text)
    {
        label.text = text;
        coliderNeedToUpdate = true;
    }

    public void SetAvailable(bool available)
    {
        // CreateWorkList calls this right after instantiation, before Start, so the sprite cache
        // may still be empty here.
        if (!spriteSaved)
            SaveSprites(button);
        this.available = available;

        if (available == true)
        {
            label.color = Color.black;
            button.disabledSprite = disabledSprite;
            button.hoverSprite = hoverSprite;
            button.normalSprite = normalSprite;
            button.pressedSprite = pressedSprite;
            button.target.spriteName = normalSprite;
        }
        else
        {
            label.color = Color.grey;
            // All four states use the pressed sprite, so an unavailable row looks the same on
            // hover and press.
            button.disabledSprite = pressedSprite;
            button.hoverSprite = pressedSprite;
            button.normalSprite = pressedSprite;
            button.pressedSprite = pressedSprite;
            button.target.spriteName = pressedSprite;
        }

        // Refreshes the sprite immediately instead of waiting for its own update.
        button.target.Update();
    }

    public void SetSceneToLoad(string sceneName)
    {
        this.sceneToLoad = sceneName;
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

    public void OnClick()
    {
        if (!String.IsNullOrEmpty(sceneToLoad) && available == true)
        {
            GUIManager.Instance.SceneLoaderGui.LoadLevel(sceneToLoad);
        }
    }
}
