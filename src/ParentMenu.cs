/*
 * Основа всплывающих меню: кнопка меню, которая каждым нажатием (сообщение OnClick от NGUI)
 * переключает своё состояние нажатости и сообщает об этом через onPressChange.
 */
using System;
using UnityEngine;

public class ParentMenu : MonoBehaviour
{
    //Событие смены состояния кнопки
    public Action onPressChange = () => { };

    private bool isPressed = false;

    public bool IsPressed
    {
        get { return isPressed; }
    }

    void Start()
    {
        CustomStart();
    }

    //Настройка наследника при старте
    protected virtual void CustomStart()
    {
    }

    public void OnClick()
    {
        isPressed = !isPressed;
        onPressChange();
    }
}
