/*
 * Информационная зона интерфейса: текст, иконка и всплывающая подсказка (через GUIMonoBehaviour).
 * На GUI их три; ReInit выбирает одну из них по имени (TEXT_INFO_ONE, TEXT_INFO_TWO, TEXT_INFO_THREE),
 * и статические SetVisible, SetText, SetHint, SetIcon действуют на выбранную.
 */
using UnityEngine;

public class TextInfo : GUIMonoBehaviour, GUIManager.IGUIComponent
{
    public UILabel textLabel;
    public UITexture icon;

    //Выбранная зона
    private static TextInfo current;

    //Иконка из префаба, к ней возвращаемся при сбросе
    private Texture defaultIcon;
    private bool defaultIconSaved = false;

    public static void ReInit(string name)
    {
        GUIManager gui = GUIManager.Instance;
        switch (name)
        {
            case "TEXT_INFO_ONE":
                current = gui.TextInfoOne;
                break;
            case "TEXT_INFO_TWO":
                current = gui.TextInfoSecond;
                break;
            case "TEXT_INFO_THREE":
                current = gui.TextInfoThird;
                break;
            default:
                current = null;
                Debug.LogError("TextInfo: unknown name " + name);
                break;
        }
    }

    public static void SetVisible(bool visible)
    {
        if (current != null)
            current.gameObject.SetActive(visible);
    }

    public static void SetText(string text)
    {
        if (current != null)
            current.textLabel.text = text;
    }

    public static void SetHint(string hint)
    {
        if (current != null)
            current.hintText = hint;
    }

    //Пустая текстура возвращает иконку по умолчанию
    public static void SetIcon(Texture texture)
    {
        if (current != null)
        {
            current.SaveDefaultIcon();
            current.icon.mainTexture = texture != null ? texture : current.defaultIcon;
        }
    }

    private void SaveDefaultIcon()
    {
        if (!defaultIconSaved)
        {
            defaultIcon = icon.mainTexture;
            defaultIconSaved = true;
        }
    }

    public void Default()
    {
        SaveDefaultIcon();
        icon.mainTexture = defaultIcon;
        textLabel.text = string.Empty;
        hintText = string.Empty;
        gameObject.SetActive(false);
    }
}
