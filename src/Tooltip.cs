/*
 * Всплывающая подсказка. Объект под указателем (ITooltipable) становится текущим и запускает
 * TooltipHandle: когда указатель пробыл на нём GetNeedTimeToFixed() секунд (реального времени),
 * подсказка показывает его текст у указателя; она скрывается, когда указатель уходит.
 */
using System.Collections;
using UnityEngine;

public class Tooltip : MonoBehaviour, GUIManager.IGUIComponent
{
    public UILabel label;

    private ITooltipable current;
    //Момент, когда указатель пришёл на текущий объект
    private float overSince = 0;
    //Номер последнего запущенного обработчика: предыдущие уступают ему
    private int handleNumber = 0;

    public void SetCurrentTooltipableObject(ITooltipable tooltipable)
    {
        if (current == tooltipable)
            return;

        current = tooltipable;
        overSince = Time.realtimeSinceStartup;
        SetVisible(false);
    }

    public IEnumerator TooltipHandle()
    {
        int number = ++handleNumber;
        ITooltipable target = current;

        while (number == handleNumber && target != null && target == current && target.IsMouseOver())
        {
            if (Time.realtimeSinceStartup - overSince >= target.GetNeedTimeToFixed())
            {
                Show(target);
                yield break;
            }
            yield return null;
        }

        //Указатель ушёл раньше срока: следующее наведение начнёт отсчёт заново
        if (number == handleNumber && target == current)
            current = null;
    }

    //Пока подсказка видна, следим, что указатель ещё на объекте
    void Update()
    {
        if (current == null || !current.IsMouseOver()
            || current.GetTooltipableGameObject() == null || !current.GetTooltipableGameObject().activeInHierarchy)
        {
            current = null;
            SetVisible(false);
        }
    }

    private void Show(ITooltipable target)
    {
        string hint = target.GetHintText();
        if (string.IsNullOrEmpty(hint))
            return;

        label.text = hint;

        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        if (cam != null)
        {
            Vector3 position = cam.ScreenToWorldPoint(Input.mousePosition);
            position.z = transform.position.z;
            transform.position = position;
        }

        SetVisible(true);
    }

    private void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void Default()
    {
        current = null;
        handleNumber++;
        SetVisible(false);
    }
}
