/*
 * Ползунок окна настроек: значение от Min до Max. Дочерний спрайт fillLine (опорная точка слева)
 * показывает значение долей своей полной ширины. Нажатие на ползунок ставит значение под указателем,
 * перетаскивание ведёт его за указателем; каждое изменение пользователем вызывает changeEvent.
 */
using System;
using UnityEngine;

public class CustomSlider : MonoBehaviour
{
    public UISprite fillLine;

    public float Min = 0f;
    public float Max = 1f;
    public float currentValue = 0f;

    //Событие смены значения пользователем
    public Action changeEvent = () => { };

    //Ширина полосы при значении Max
    private int fullWidth = 0;
    //Положение указателя на экране, пока ползунок нажат
    private Vector2 pointer;

    private int FullWidth
    {
        get
        {
            if (fullWidth == 0)
                fullWidth = fillLine.width;
            return fullWidth;
        }
    }

    public void SetValue(float value)
    {
        currentValue = Mathf.Clamp(value, Min, Max);
        float part = Max > Min ? (currentValue - Min) / (Max - Min) : 0f;
        fillLine.width = Mathf.RoundToInt(FullWidth * part);
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            pointer = Input.mousePosition;
            MoveTo(pointer);
        }
    }

    void OnDrag(Vector2 delta)
    {
        pointer += delta;
        MoveTo(pointer);
    }

    //Ставит значение по точке экрана: где луч из неё пересекает плоскость полосы
    private void MoveTo(Vector2 screenPoint)
    {
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        if (cam == null)
            return;

        Transform line = fillLine.transform;
        Ray ray = cam.ScreenPointToRay(screenPoint);
        Plane plane = new Plane(line.rotation * Vector3.back, line.position);
        float distance;
        if (!plane.Raycast(ray, out distance))
            return;

        float x = line.InverseTransformPoint(ray.GetPoint(distance)).x;
        float value = Min + (Max - Min) * Mathf.Clamp01(x / FullWidth);
        if (value == currentValue)
            return;

        SetValue(value);
        changeEvent();
    }
}
