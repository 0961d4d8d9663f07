/*
 * Кнопка "Наверх": нажатие (OnClick от NGUI) возвращает из работы на главную сцену с меню.
 */
using UnityEngine;

public class UpButton : MonoBehaviour, GUIManager.IGUIComponent
{
    void OnClick()
    {
        if (Application.loadedLevelName != "MainScene")
        {
            GUIManager.Instance.SceneLoaderGui.LoadLevel("MainScene");
        }
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void Default()
    {
        SetVisible(false);
    }
}
