/*
 * Объект интерфейса, над которым всплывает подсказка (Tooltip), когда указатель задержался на нём
 * дольше GetNeedTimeToFixed() секунд.
 */
using UnityEngine;

public interface ITooltipable
{
    bool IsMouseOver();
    float GetNeedTimeToFixed();
    string GetHintText();
    GameObject GetTooltipableGameObject();
}
