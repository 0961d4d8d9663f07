/*
 * Выключатель опыта Эрстеда: при нажатии переключается (рычаг поворачивается)
 * и сообщает новое состояние через onSwitch.
 */
using UnityEngine;
using System;

public class OerstedMachine2Switcher : MonoBehaviour {

    //Угол поворота рычага при включении
    private float SWITCH_ANGLE = 30f;

    public Action<bool> onSwitch = (state) => { };

    private bool isSwitched = false;
    public bool IsSwitched
    {
        get { return isSwitched; }
    }

    /// <summary>
    /// При нажатии переключаем выключатель
    /// </summary>
    void OnMouseUp()
    {
        isSwitched = !isSwitched;
        transform.Rotate(isSwitched ? -SWITCH_ANGLE : SWITCH_ANGLE, 0, 0);
        onSwitch(isSwitched);
    }
}
