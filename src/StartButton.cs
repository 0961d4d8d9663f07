/*
 * Кнопка "Начать заново" лабораторной работы или демонстрации: нажатие (OnClick от NGUI или
 * клавиша Backspace через KeyHandler) перезагружает текущую сцену. Скрытая кнопка не действует.
 */
using UnityEngine;

public class StartButton : MonoBehaviour, GUIManager.IGUIComponent
{
    void OnClick()
    {
        ClickHandle();
    }

    public void ClickHandle(bool fromKey = false)
    {
        if (!gameObject.activeInHierarchy)
            return;

        GUIManager.Instance.SceneLoaderGui.LoadLevel(Application.loadedLevel);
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
